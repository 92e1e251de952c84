namespace Geo.Common.GameParameter
{
	public enum RecoveryType : byte
	{
		/// <summary>
		/// ConfirmedDead is 0; the values follow declaration order.
		/// </summary>
		ConfirmedDead,		//	死亡確認画面より生還
		RespawnRecovery,	//	リスポン生還
		PointRecovery,
		CouseRecovery,		//	失敗時のオーディン生還
		CointRecovery,		//	フレンリルクレジットで生還
		LinkAid,			//	フレンリルエイドで生還
		NoCostRecovery,		//	無償生還
		// The same values under the names the client uses.
		RESPAWN = RespawnRecovery,
		Point = PointRecovery,
		Course = CouseRecovery,
		Coin = CointRecovery,
		// The rescue a link aid ends in: revive effect and voice (DeadStateController.Recovery).
		LinkAidRescue = LinkAid,
		NoCost = NoCostRecovery,
		AfterDeath = ConfirmedDead,
		// Respawns: DeadStateManager's respawn handler, and on_recover's case that puts the player at
		// the position sent.
		Crown = RespawnRecovery,
		NotYieldedPosi = RespawnRecovery,
		Resurrection = PointRecovery,
		AbandonPassedCasualty = ConfirmedDead,
		// The free full recovery OrderManager asks for after an order.
		gf_Percent = NoCostRecovery,
		// No member above means these, so they are values of the client's own and never sent: no
		// recovery chosen yet, the offline return to the last checkpoint, LinkAidNoFall.
		None = 7,
		LastCheckpoint = 8,
		LinkAidNoFall = 9,
	}
}
