/*
 * Represents one gathering point. The constructor stores the id and position, then immediately
 * generates and plays an effect through EffectManager, keeping its id so RemoveEffect can remove
 * that effect later. IsHit tests whether a position is strictly within 100 units, using squared
 * distances.
 */
using UnityEngine;
using System.Collections.Generic;

/** @file   GatherPointObject.cs
 *  @brief  採取地点の情報をもつオブジェクト
 */

/// <summary> 採取地点のオブジェクト </summary>
public class GatherPointObject
{
	/// エフェクト名
	const string EFFECT_NAME = "ef_m_item";

	/// 当たり判定の長さ
	const float HIT_LENGTH = 100.0f;

	/// 当たり判定の長さの二乗(平方根の計算を省くため)
	const float HIT_LENGTH_SQR = HIT_LENGTH * HIT_LENGTH;

	/// エフェクトの管理id
	private int effect_id;

	/// 採取地点id
	public int gatherPointId { get; private set; }
	public Vector3 Position { get; private set; }

	/// 採取地点のEFFECT作成
	public GatherPointObject(int _gather_point_id, Vector3 _position)
	{
		this.gatherPointId = _gather_point_id;
		this.Position = _position;

        // The effect is created in world space with no parent, at the point's position.
        create_effect(_position);
	}
    
    private void create_effect(Vector3 _position)
    {
        // 採取エフェクトを生成
	    effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(EFFECT_NAME, (Transform)null, _position, false, 1.0f);
	    SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(effect_id);
    }

	/// エフェクト削除
	public void RemoveEffect()
	{
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(effect_id);
	}

	/// 当たり判定
	/// 
	/// @param Vector3 _position
	/// 判定を行うプレイヤーのワールド座標
	public bool IsHit(Vector3 _position)
	{
		// The comparison is strict: an offset of (60, 0, 80) gives a squared length of exactly
		// 10000, which is not below HIT_LENGTH_SQR, so it misses.
		if((_position - Position).sqrMagnitude < HIT_LENGTH_SQR)
		{
			return true;
		}

		return false;
	}
};
