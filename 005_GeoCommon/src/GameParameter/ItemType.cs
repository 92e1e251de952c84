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
		// The recovery and cure items are expendables; accessories and avatar-unique skills belong
		// to avatars; the limited (paid, expiring) kinds are arms and avatars.
		HealthItem = Expendables,
		BulletRecoveryItem = Expendables,
		VehicleRecoveryItem = Expendables,
		AbnormalityItem = Expendables,
		BlueBarrelItem = Expendables,
		AvatarUnique = Avatar,
		Accessory = Avatar,
		LimitedArms = Arms,
		LimitedAccessory = Avatar,
		arms_type = Arms,
	}
}
