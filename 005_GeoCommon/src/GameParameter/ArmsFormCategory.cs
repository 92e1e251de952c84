namespace Geo.Common.GameParameter {
	/// <summary>
	/// Blade forms come first (1 to 6), then gun forms (7 to 10), then shield forms (11 to 13). The
	/// grid comments mark each form's column.
	/// </summary>
	public enum ArmsFormCategory : byte {
		None,
		// 剣種   S    L    B    H    C    V
		ShortBlade,		// 短 O 
		LongBlade,		// 長   O
		BusterBlade,	// 大      O
		BoostHammer,	// 大           O
		ChargeSpear,	// 大                O
		VariantScythe,	// 変則                 O
		// 銃種               S    A    B    C    Sh   T
		Sniper,			// 狙撃 O
		Assault,		// 連射      O
		Blast,			// 榴弾           O
		Shotgun,		// 散弾                O
		BucklerShield,
		Shield,
		TowerShield,
		AugmentationArm,
		Main,
		// The same values under the names the client uses.
		INVALID = None,
		SHORT = ShortBlade,
		SHORT_BLADE = ShortBlade,
		LONG = LongBlade,
		LONG_BLADE = LongBlade,
		BUSTER = BusterBlade,
		BUSTER_BLADE = BusterBlade,
		HAMMER = BoostHammer,
		BOOST_HAMMER = BoostHammer,
		SPEAR = ChargeSpear,
		CHARGE_SPEAR = ChargeSpear,
		SCYTHE = VariantScythe,
		VARIANT_SCYTHE = VariantScythe,
		SNIPER = Sniper,
		ASSAULT = Assault,
		BLAST = Blast,
		SHOTGUN = Shotgun,
		BUCLER_SHIELD = BucklerShield,
		SHIELD = Shield,
		TOWER_SHIELD = TowerShield,
		Sword = 16,
		KinativeBlade = 17,
		BrokenSword = 18,
		Halberd = 19,
		Mace = 20,
		LongMace = 21,
		Shield_Anchor = 22,
		BL_KATANA = 23,
		BL_BRADE = 24,
		BL_CLAYMORE = 25,
		BL_TONFA = 26,
		BL_HAMMER = 27,
		BL_SCYTHE = 28,
		GU_PISTOL = 29,
		GU_RIFLE = 30,
		GU_SHOTGUN = 31,
		GU_CANNON = 32,
		SH_ROUNDSHIELD = 33,
		SH_HEAVYSHIELD = 34,
		SH_TOWERSHIELD = 35,
	}
}
