using UnityEngine;
using Geo;

/// <summary>
/// プレイヤーのパラメーター
/// </summary>
public class PlayerParameter
{
    /// <summary>
    /// スタミナ
    /// </summary>
	public int stamina;

    /// <summary>
    /// 走行速度
    /// </summary>
    public float run_speed;

    /// <summary>
    /// ダッシュ速度
    /// </summary>
    public float dash_speed;


}
