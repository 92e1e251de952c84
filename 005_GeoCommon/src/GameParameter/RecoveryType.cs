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
	}
}
