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
		// The blade forms by the mannequin's idle motion and hold (short, spear, long, scythe, buster,
		// hammer) and by the icon names.
		Sword = ShortBlade,
		KinativeBlade = ChargeSpear,
		BrokenSword = LongBlade,
		Halberd = VariantScythe,
		Mace = BusterBlade,
		LongMace = BoostHammer,
		BL_KATANA = ShortBlade,
		BL_BRADE = LongBlade,
		BL_CLAYMORE = BusterBlade,
		BL_TONFA = ChargeSpear,
		BL_HAMMER = BoostHammer,
		BL_SCYTHE = VariantScythe,
		GU_PISTOL = Assault,
		GU_RIFLE = Sniper,
		GU_SHOTGUN = Shotgun,
		GU_CANNON = Blast,
		SH_ROUNDSHIELD = BucklerShield,
		SH_HEAVYSHIELD = Shield,
		SH_TOWERSHIELD = TowerShield,
		// No shield form above is named for the anchor shield whose equipping shows the reserve
		// gauge, so it is a value of the client's own.
		Shield_Anchor = 16,
	}
}
