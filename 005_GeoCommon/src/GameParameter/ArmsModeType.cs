namespace Geo.Common.GameParameter {
	/// <summary>
	/// Blades is 0 and Guns is 1.
	/// </summary>
	public enum ArmsModeType : byte{
		Blades,
		Guns,
		// The same values under the names the client uses.
		Blade = Blades,
		BLADE = Blades,
		BLADE_ARMS = Blades,
		ArmsModeType_Blade = Blades,
		Melee = Blades,
		Gun = Guns,
		GUN = Guns,
		GUN_ARMS = Guns,
		ArmsModeType_Gun = Guns,
		Buki = 2,
		NormalArms = 3,
		Main = 4,
		Bottom = 5,
		SingleShot = 6,
		BOTH = 7,
		ROD = 8,
		AimEnable = 9,
		AimNone = 10,
	}
}
