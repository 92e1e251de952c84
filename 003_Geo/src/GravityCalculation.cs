/*********************************
 * v = v0 + gt
 * h = v0t + 1/2gt^2
 *********************************/

using UnityEngine;

/// <summary>
/// 重力を計算する為のクラス。ボールが跳ねた時に使用する為のクラスです。
/// </summary>
public class GravityCalculation
{
    /// <summary>
    /// 初速を考慮した経過時間に対する高さを算出する
    /// </summary>
    /// <param name="_initial_velocity">初速</param>
    /// <param name="_time">時間</param>
    /// <param name="_gravity">重力</param>
    public static float CalcHeight( float _initial_velocity, float _time, float _gravity )
    {
        float height = 0.0f;

        // h = v0*t + g*t²/2; gravity must carry its own sign (negative for downward) for the
        // height to fall back.
        height =_initial_velocity * _time + 0.5f * _gravity * _time * _time;

        return height;
    }

    /// <summary>
    /// 目的の地点の高さから初速を計算する
    /// ※一番高い地点を指定すること
    /// </summary>
    /// <param name="_max_hight">目的地点の高さ</param>
    /// <param name="_gravity">重力</param>
    public static float CalcInitialVelocity( float _max_hight, float _gravity )
    {
        float initial_velocity = 0.0f;

        // From v² = 2gh at the apex; Abs lets gravity be passed as either sign, and the result is
        // always non-negative.
        float calc_result = 2.0f * _gravity * _max_hight;

        // 計算上参考になる物はWikiPでいうと「自由落下」や「斜方投射」の落下速度
        initial_velocity = Mathf.Sqrt( Mathf.Abs( calc_result ) );

        return initial_velocity;
    }

    /// <summary>
    /// 縦に投げた時の着地時間を求める
    /// ※縦に速度を０にした時の着地時間を求める
    /// </summary>
    /// <param name="_initial_velocity">初速れ結果</param>
    /// <param name="_gravity">重力</param>
    public static float CalcLandingTimeThrowVirtically( float _initial_velocity, float _gravity )
    {
        float landing_time = 0.0f;

        // Zero gravity returns 0 instead of dividing by zero.
        if ( _gravity != 0.0f )
        {
            // Time to return to launch height is 2*v0/g; with negative gravity and positive v0
            // this comes out negative, so the signs must agree.
            landing_time = 2.0f * _initial_velocity / _gravity;
        }

        return landing_time;
    }
}
