/*
 * Wraps one loaded player projectile data row as both an IProjectileMaster and an
 * IPlayerProjectileDataMaster. It carries the same shape, timing, speed and hit flags as the enemy
 * variant, plus redistribution rates, a motion magnification and per-element power values. The
 * constructor copies everything once. Arms damage, venom, seal, hold and defense-reduction values
 * are not read from the row and always return 0.
 */
using UnityEngine;
using Geo.Common.MasterData;
using Geo.Common.BattleData;
using Geo.MasterData;

public class PlayerProjectileMaster : IProjectileMaster, IPlayerProjectileDataMaster
{
	public PlayerProjectileMaster( PlayerProjectileData _load_data )
	{
		// With a null row the constructor exits before any assignment, so the object still exists
		// but holds 0, false and a null EffectName.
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
		// Narrowed to byte before becoming the enum; for a wider integer source only the low eight
		// bits survive.
		this.BallisticType			= (BallisticType)(byte)_load_data.BallisticType;
		this.SpeedCmPerSec			= _load_data.SpeedCentimeterPerSec;
		this.IsEnableHitPlayer		= _load_data.EnableHitPlayer;
		this.IsEnableHitEnemy		= _load_data.EnableHitEnemy;
		this.IsDissapearHitPlayer	= _load_data.IsDisappearHitPlayer;
		this.IsDissapearHitEnemy	= _load_data.IsDisappearHitEnemy;
		this.IsDissapearHitField	= _load_data.IsDisappearHitField;
		// The redistribution flag and its three rates are copied side by side; this class neither
		// combines nor checks them.
		this.IsRedistributionParameter = _load_data.IsRedistributionParameter;
		this.RedistributionRateSunder = _load_data.RedistributionRateSunder;
		this.RedistributionRateBreak = _load_data.RedistributionRateBreak;
		this.RedistributionRatePierce = _load_data.RedistributionRatePierce;
		// Magnification and RecoveryPower come from row fields with different names,
		// MotionMagnification and HealPower.
		Magnification				= _load_data.MotionMagnification;
		SunderPower					= _load_data.SunderPower;
		BreakPower					= _load_data.BreakPower;
		PiercePower					= _load_data.PiercePower;
		FirePower					= _load_data.FirePower;
		IcePower					= _load_data.IcePower;
		ThunderPower				= _load_data.ThunderPower;
		GodPower					= _load_data.GodPower;
		RecoveryPower				= _load_data.HealPower;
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
	public bool IsRedistributionParameter { get; private set; }
	public float RedistributionRateSunder { get; private set; }
	public float RedistributionRateBreak { get; private set; }
	public float RedistributionRatePierce { get; private set; }
	public float Magnification { get; private set; }
	public int SunderPower { get; private set; }
	public int BreakPower { get; private set; }
	public int PiercePower { get; private set; }
	public int FirePower { get; private set; }
	public int IcePower { get; private set; }
	public int ThunderPower { get; private set; }
	public int GodPower { get; private set; }
	public int RecoveryPower { get; private set; }
	/// <summary>
	/// Constant zero: these members have no backing field in PlayerProjectileData and no setter.
	/// </summary>
	public int ArmsDamage { get { return 0; } }
	public int VenomPower { get { return 0; } }
	public int SealPower { get { return 0; } }
	public int HoldPower { get { return 0; } }
	public int RedecuDefensePower { get { return 0; } }
}
