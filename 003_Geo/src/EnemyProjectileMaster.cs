/*
 * Wraps one loaded enemy projectile data row as an IProjectileMaster. It copies collider shape,
 * size, lifetime, hit duration, ballistic type, speed, hit and disappear flags and the attack
 * parameter id into properties. The constructor sets them once, and their private setters keep
 * outside code from changing them.
 */
using UnityEngine;
using Geo.Common.MasterData;
using Geo.Common.BattleData;
using Geo.MasterData;

public class EnemyProjectileMaster : IProjectileMaster
{
	public EnemyProjectileMaster( EnemyProjectileData _load_data )
	{
		// A null row returns before any assignment, leaving every property at its default: numbers
		// 0, flags false and EffectName null.
		if ( _load_data == null )
		{
			return;
		}

		this.ID						= _load_data.ProjectileId;
		this.EffectName				= _load_data.EffectName;
		this.SeId					= _load_data.SeId;
		this.ColliderShape			= (ProjectileColliderShape)_load_data.ColliderType;
		this.Width					= _load_data.Width;
		this.Height					= _load_data.Height;
		this.Depth					= _load_data.Depth;
		this.LifeTimeSec			= _load_data.AliveTimeSec;
		this.HitDurantionTime		= _load_data.HitDurationTimeSec;
		// The value passes through byte before the enum cast, so a wider integer source keeps only
		// its low eight bits, e.g. 257 becomes 1.
		this.BallisticType			= (BallisticType)(byte)_load_data.BallisticType;
		// The speed is copied unchanged; no unit conversion happens here.
		this.SpeedCmPerSec			= _load_data.SpeedCentimeterPerSec;
		this.IsEnableHitPlayer		= _load_data.EnableHitPlayer;
		this.IsEnableHitEnemy		= _load_data.EnableHitEnemy;
		this.IsDissapearHitPlayer	= _load_data.IsDisappearHitPlayer;
		this.IsDissapearHitEnemy	= _load_data.IsDisappearHitEnemy;
		this.IsDissapearHitField	= _load_data.IsDisappearHitField;
		this.AttackParameterId		= _load_data.AttackParamId;
	}

	public int ID { get; private set; }
	public string EffectName { get; private set; }
	public int SeId { get; private set; }
	public ProjectileColliderShape ColliderShape { get; private set; }
	public float Width { get; private set; }
	public float Height { get; private set; }
	public float Depth { get; private set; }
	public float LifeTimeSec { get; private set; }
	public float HitDurantionTime { get; private set; }
	public BallisticType BallisticType { get; private set; }
	public float SpeedCmPerSec { get; private set; }
	public bool IsEnableHitPlayer { get; private set; }
	public bool IsEnableHitEnemy { get; private set; }
	public bool IsDissapearHitPlayer { get; private set; }
	public bool IsDissapearHitEnemy { get; private set; }
	public bool IsDissapearHitField { get; private set; }

	public bool IsDeriveHitToPlayer { get; private set; }
	public bool IsDeriveHitToEnemy { get; private set; }
	public bool IsDeriveHitToField { get; private set; }
	public bool IsDeriveOverLife { get; private set; }
	public int DeriveProjectileId { get; private set; }
	public Vector3 DerivePosition { get; private set; }
	public Quaternion DeriveRotation { get; private set; }
	public int AttackParameterId { get; private set; }
}
