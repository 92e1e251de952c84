/*
 * Static helpers for compact angles and for geometry on the XZ plane. Euler angles are packed into
 * a byte in 3-degree steps, with 0 reserved as an invalid marker. Unpacking maps that marker to
 * -360. The other members derive a yaw-only forward vector, test circle overlap on the XZ plane,
 * turn a direction into a yaw angle, and expose a random float.
 */
using UnityEngine;
using System;

/// <summary>
/// c++のNeumannクローンをつくるのが目的
/// </summary>
public class Neumann
{
    /// <summary>
    /// 定数群
    /// </summary>
    const float euler2byte_mul = 0.33333334f;
    /// <summary>
    /// Reciprocal of euler2byte_mul: each byte step is 3 degrees, so bytes 1 to 121 cover 0 to 360.
    /// </summary>
    const float byte2euler_mul = 3f;

    const Byte BYTE_ANGLE_MAX = 121;
    public const Byte NULL_ANGLE_BYTE = 0;
    public const float INVALID_BYTE2EULER_ANGLE = -360.0f;

    public static T Clamp<T>(T _value, T _min, T _max) where T : System.IComparable
    {
        if (_value.CompareTo(_min) < 0) return _min;
        else if (_value.CompareTo(_max) > 0) return _max;
        else return _value;
    }

    // 角度をbyte値へ変換する
    public static Byte EulerAngleToByte(float _euler_angle)
    {
        // The remainder keeps the sign of the angle, so negative angles fall to 0 here. For 90 the
        // result is byte 1 + 30 = 31, and 359 truncates to 120.
        _euler_angle %= 360.0f;
        if (0.0f > _euler_angle) { _euler_angle = 0.0f; }
        return (Byte)(1.0f + ((float)_euler_angle) * euler2byte_mul);
    }

    // byte値を角度へ変換する
    public static float ByteToEulerAngle(Byte _byte_angle)
    {
        if (NULL_ANGLE_BYTE == _byte_angle)
        {
            return INVALID_BYTE2EULER_ANGLE;
        }
        // Clamping holds bytes above 121 at 360 degrees. Byte 31 gives (31 - 1) * 3 = 90.
        Int32 _work_angle = Clamp<Byte>(_byte_angle, 1, BYTE_ANGLE_MAX) - 1;
        return ((float)_work_angle) * byte2euler_mul;
    }

    // byte値が不正かチェックする
    public static bool IsInvalidByteAngle(Byte _byte_angle)
    {
        return (0 == _byte_angle) ? true : false;
    }

    /// <summary>
    /// Transformから前ベクトルを求める
    /// </summary>
    /// <param name="_transform">求めるTransform</param>
    /// <param name="_out_v_forward">出力する前ベクトル</param>
    public static bool FrontVectorFromTransform(Transform _transform, out Vector3 _out_v_forward)
    {
        //既定値の設定
        _out_v_forward = Vector3.forward;

        // nullチェック
        if (null == _transform)
        {
            return false;
        }

        //回転だけ考慮してForwardを見る
        Vector3 v_temp = _transform.rotation.eulerAngles;

        //y軸以外は考慮しない
        v_temp.x = 0.0f;
        v_temp.z = 0.0f;

        // Only the yaw survives, so a pitched or rolled transform still yields a horizontal
        // forward vector.
        _out_v_forward = Quaternion.Euler(v_temp) * Vector3.forward;

        return true;
    }

    /// <summary>
    /// ２つの球が当たったかチェック
    /// </summary>
    /// <param name="_p0">球０の座標</param>
    /// <param name="_r0">球０の半径</param>
    /// <param name="_p1">球１の座標</param>
    /// <param name="_r1">球１の半径</param>
    public static bool HitCheckSphereToSphere_OnXZ(Vector3 _p0, float _r0, Vector3 _p1, float _r1)
    {
        // Heights are dropped. Spheres at (0,5,0) with radius 2 and (3,0,4) with radius 3 are 5
        // apart against a radius sum of 5, and they count as hitting because touching passes the
        // <= test.
        _p0.Set(_p0.x, 0.0f, _p0.z);
        _p1.Set(_p1.x, 0.0f, _p1.z);

        //距離が半径の合計以下かどうか判定
        float r_sum = _r0 + _r1;
        float r_sum_sq = r_sum * r_sum;

        if ((_p0 - _p1).sqrMagnitude <= r_sum_sq)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// XZ平面のベクトルからその方向を向くY回転軸のオイラー角（０～３６０度表記）を返却する
    /// </summary>
    public static float XZVectorToRotateYAngle(Vector3 _direction)
    {
        _direction.y = 0.0f;
        _direction.Normalize();

        Vector3 v_temp = Quaternion.LookRotation(_direction).eulerAngles;
        return v_temp.y;
    }

    /// <summary>
    /// ０～１の小数値で値を返す
    /// </summary>
    public static float RandomAsFloat
    {
        get { return UnityEngine.Random.value; }
    }
}
