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
		// The arms mode an arms-mode action carries: aiming is the gun's mode.
		AimEnable = Guns,
		AimNone = Blades,
		// Outside a battle field a player carries both arms; no mode above means that, so it is a
		// value of the client's own.
		BOTH = 2,
	}
}
