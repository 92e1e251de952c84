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
		// The trail-gradation and terminator weapon slots: the blade, then gun and shield.
		B = Blades,
		weapon = Blades,
		sub_weapon = Guns,
		effect = Shields,
		// The category whose text is the predator units'.
		HOVER_ENGINE = PredatorUnits,
		// The icons after blade, gun and shield: bullet (bu), predator unit, upgrade unit (un).
		JAKET = Bullets,
		PANTS = PredatorUnits,
		GLOVE = Upgrades,
		// No category above means a head gear, so it is a value of the client's own (the status
		// icon's first frame).
		HeadGear = 7,
	}
}
