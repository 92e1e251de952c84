namespace Geo.Common.GameParameter
{
	/// <summary>
	/// オーダータイプ
	/// </summary>
	public enum OrderType : byte
	{
		/// <summary>
		/// None is 0; Target to Raid are 1 to 5.
		/// </summary>
		None,

		Target,		// 討伐	特定目標を倒せ
		Repossess,	// 奪還	重要な物資を確保せよ
		Survive,	// 生存	一定時間生き残れ
		Defense,	// 防衛	特定目標を守れ！
		Raid,		// 討滅	指定された目標を全滅しろ
		// The same values under the names the client uses.
		Assault = Raid,
	}
}
