/*
 * Holds one row of the player projectile table from "PlayerProjectileData.txt". It covers collider
 * shape and size, travel settings, and hit and disappear flags. It also holds redistribution
 * rates, a power value for each damage kind, two buff slots and a heal power.
 */
using System;
using Geo.Common;
/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
	[System.Serializable]
	public class PlayerProjectileData
	{
		public PlayerProjectileData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "PlayerProjectileData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int ProjectileId { get ; set ; }
		public string EffectName { get ; set ; }
		public int SeId { get ; set ; }
		public int ColliderType { get ; set ; }
		public float Width { get ; set ; }
		public float Height { get ; set ; }
		public float Depth { get ; set ; }
		/// <summary>
		/// These names state their units: seconds for hit duration and alive time, centimetres per
		/// second for speed.
		/// </summary>
		public float HitDurationTimeSec { get ; set ; }
		public int BallisticType { get ; set ; }
		public float SpeedCentimeterPerSec { get ; set ; }
		public float AliveTimeSec { get ; set ; }
		/// <summary>
		/// Hit flags and disappear flags are separate booleans, one of each for player and enemy
		/// targets, plus a disappear flag for the field.
		/// </summary>
		public bool EnableHitPlayer { get ; set ; }
		public bool EnableHitEnemy { get ; set ; }
		public bool IsDisappearHitPlayer { get ; set ; }
		public bool IsDisappearHitEnemy { get ; set ; }
		public bool IsDisappearHitField { get ; set ; }
		public bool IsRedistributionParameter { get ; set ; }
		/// <summary>
		/// The three rates line up by name with the sunder, break and pierce powers below.
		/// </summary>
		public float RedistributionRateSunder { get ; set ; }
		public float RedistributionRateBreak { get ; set ; }
		public float RedistributionRatePierce { get ; set ; }
		public float MotionMagnification { get ; set ; }
		public int SunderPower { get ; set ; }
		public int BreakPower { get ; set ; }
		public int PiercePower { get ; set ; }
		public int FirePower { get ; set ; }
		public int IcePower { get ; set ; }
		public int ThunderPower { get ; set ; }
		public int GodPower { get ; set ; }
		/// <summary>
		/// Two buff slots, each pairing a type with a power.
		/// </summary>
		public int BuffType1 { get ; set ; }
		public int BuffPower1 { get ; set ; }
		public int BuffType2 { get ; set ; }
		public int BuffPower2 { get ; set ; }
		public int HealPower { get ; set ; }
	}
}
