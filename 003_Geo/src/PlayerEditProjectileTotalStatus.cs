/*
 * Accumulates per-element attack totals for one player edit by looking up each projectile id in
 * the player projectile master and adding its power values to running sums.
 */
using UnityEngine;

using Geo.MasterData;

public class PlayerEditProjectileTotalStatus
{
	public PlayerEditProjectileTotalStatus()
	{
	}

	//! 尖攻撃力
	public int TotalSunderPower { get; private set; }
	//! 殴攻撃力
	public int TotalBreakPower { get; private set; }
	//! 突攻撃力
	public int TotalPiercePower { get; private set; }
	//! 炎攻撃力
	public int TotalFirePower { get; private set; }
	//! 氷攻撃力
	public int TotalIcePower { get; private set; }
	//! 雷攻撃力
	public int TotalThunderPower { get; private set; }
	//! 神攻撃力
	public int TotalGodPower { get; private set; }
	//! 回復力
	public int TotalRecoveryPower { get; private set; }
	
	/// <summary>
	/// Adds one projectile's powers to the running totals; calling it twice with the same id counts
	/// that projectile twice.
	/// </summary>
	public void AddData(int _projectile_id)
	{
		PlayerProjectileMaster master = MasterDataManager.projectileData.GetPlayerProjectileData(_projectile_id);

		// When the master lookup returns null for an id, that id adds nothing and the totals stay
		// as they were.
		if (master == null)
		{
			return;
		}

		TotalSunderPower += master.SunderPower;
		TotalBreakPower += master.BreakPower;
		TotalPiercePower += master.PiercePower;
		TotalFirePower += master.FirePower;
		TotalIcePower += master.IcePower;
		TotalThunderPower += master.ThunderPower;
		TotalGodPower += master.GodPower;
	}
}
