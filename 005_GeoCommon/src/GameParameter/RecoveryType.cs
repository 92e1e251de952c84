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
		LinkAidRescue = 15,
		NoCost = NoCostRecovery,
		AfterDeath = ConfirmedDead,
		None = 7,
		LastCheckpoint = 8,
		NotYieldedPosi = 9,
		AbandonPassedCasualty = 10,
		LinkAidNoFall = 11,
		Resurrection = 12,
		Crown = 13,
		gf_Percent = 14,
	}
}
