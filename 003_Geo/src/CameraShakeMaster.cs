/*
 * Immutable view of one camera shake row, with the horizontal and vertical powers packed into a
 * vector and the effective range stored squared.
 */
using UnityEngine;
using Geo.MasterData;

/// <summary>
/// カメラシェイクのマスターデータ
/// </summary>
public class CameraShakeMaster
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_convert_data">マスターデータ</param>
    public CameraShakeMaster(CameraShakeData _convert_data)
    {
        // A null row leaves every property at its default: 0, Vector2.zero and 0.
        if ( _convert_data == null ) { return; }

        shakeId = _convert_data.shakeId;
        // x holds the horizontal power and y the vertical power.
        shakeTarget = new Vector2(_convert_data.horizontalAnglePower, _convert_data.virticalAnglePower);
        lifeTimeSec = _convert_data.lifeTimeSec;

        // Stored squared so it can be compared with squared distances without a square root; a
        // range of 3 gives 9.
        sqrEffectRange = _convert_data.effectiveRange * _convert_data.effectiveRange;
    }

    /// <summary>シェイクID</summary>
    public int shakeId { get; private set; }

    /// <summary>シェイク対象力</summary>
    public Vector2 shakeTarget { get; private set; }

    /// <summary>持続時間</summary>
    public float lifeTimeSec { get; private set; }

    /// <summary>効果範囲の二乗値</summary>
    public float sqrEffectRange { get; private set; }
}
