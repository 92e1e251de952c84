namespace Geo.Common.GameParameter {
	/// <summary>
	/// The trailing comments record each numeric value; keep them in step if members are reordered.
	/// </summary>
	public enum ArmsCategory : byte {
		None,	//	0
		Blades,	//	1
		Guns,	//	2
		Shields,//	3
		PredatorUnits,//	4
		Upgrades,//	5
		Bullets,//	6
		// The same values under the names the client uses.
		Blade = Blades,
		BLADE = Blades,
		BLADES = Blades,
		Melee = Blades,
		Gun = Guns,
		GUN = Guns,
		GUNS = Guns,
		Shield = Shields,
		SHIELD = Shields,
		SHIELDS = Shields,
		Bullet = Bullets,
		BULLET = Bullets,
		UPGRADES = Upgrades,
		LargeGuns = 7,
		B = 8,
		weapon = 9,
		sub_weapon = 10,
		effect = 11,
		HeadGear = 12,
		HOVER_ENGINE = 13,
		JAKET = 14,
		PANTS = 15,
		GLOVE = 16,
	}
}
