namespace Geo.Common.GameParameter
{
	public enum ItemType : int
	{
		/// <summary>
		/// None is 0; the members are numbered implicitly.
		/// </summary>
		None,
		Expendables, // 消耗品
		Trap, // トラップ
		Material, // 売り物、素材
		ForTurnMoney, // 換金アイテム

		Tresures, // 	強化、帰還石
		BOX, // ガチャ、宝箱
		Arms, // 武器
		Avatar,
		OrderTicket,

		EnchantScroll,
	}
}
