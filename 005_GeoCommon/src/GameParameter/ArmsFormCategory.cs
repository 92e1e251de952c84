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
	}
}
