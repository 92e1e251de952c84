/*
 * Holds one area-of-effect row. The active span is converted from milliseconds to seconds. A
 * collision parameter is built from the collider type and a comma-separated scale string; parts
 * that are missing or fail to parse become 0.
 */
using Geo.MasterData;
using UnityEngine;

/// <summary>
/// 範囲Dot Master
/// </summary>
public class AreaOfEffectMaster
{
	public readonly int MasterId;
	public readonly int AttackParameterId;
	public readonly int MSecToActivate;
	public readonly string ActivateEffectName;
	public readonly float ActiveSpanSec;
	public readonly int NumOfActive;
	public readonly string EffectName;

	readonly char[] SYMBOL_SEPARATOR = new char[]{','};

	public readonly LocationCollisionParameter collisionParameter;

	/// <summary>
	/// マスタから生成
	/// </summary>
	/// <param name="_data">マスタデータ指定</param>
	public AreaOfEffectMaster( AreaOfEffectData _data )
	{
		MasterId = _data.MasterId;
		AttackParameterId = _data.AttackParameterId;
		MSecToActivate = _data.MSecToActivate;
		ActivateEffectName = _data.ActivateEffectName;
		// Divides by 1000f to get float seconds, e.g. 1500 ms becomes 1.5.
		ActiveSpanSec = _data.ActiveSpanMSec / 1000f;
		NumOfActive = _data.NumOfActive;
		EffectName = _data.EffectName;

		var type = (LocationColliderType)_data.ColliderType;

		// スケール
		var scales = _data.Scale.Split( SYMBOL_SEPARATOR, 3);
		var part_count = scales.Length;

		float x = 0f;
		if(0<part_count && !float.TryParse(scales[0], out x) ){ x=0f; }

		float y = 0f;
		if(1<part_count && !float.TryParse(scales[1], out y) ){ y=0f; }

		float z = 0f;
		if(2<part_count && !float.TryParse(scales[2], out z) ){ z=0f; }

		this.collisionParameter = new LocationCollisionParameter( type, x, y, z );
	}

	/// <summary>
	/// 出現までにかかる時間(秒) 
	/// </summary>
	public float SecToActivate { get { return this.MSecToActivate / 1000.0f; } }
}
