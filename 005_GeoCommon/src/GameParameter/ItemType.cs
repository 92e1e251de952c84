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
		// The same values under the names the client uses.
		ARMS = Arms,
		WEAPON = Arms,
		AVATAR = Avatar,
		MaterialItem = Material,
		ConsumptionItem = Expendables,
		HealthItem = 11,
		BulletRecoveryItem = 12,
		VehicleRecoveryItem = 13,
		AbnormalityItem = 14,
		BlueBarrelItem = 15,
		AvatarUnique = 16,
		Accessory = 17,
		LimitedArms = 18,
		LimitedAccessory = 19,
		arms_type = 20,
	}
}
