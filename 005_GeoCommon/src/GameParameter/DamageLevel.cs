namespace Geo.Common.GameParameter
{
	/// <summary>
	/// The continuous variants sit four values above their single-hit counterparts, for example
	/// Light is 1 and LightContinuous is 5.
	/// </summary>
	public enum DamageLevel : byte
	{
		None,
		
		Light,
		Midium,
		Heavy,
		UltraHeavy,

		LightContinuous,
		MidiumContinuous,
		HeavyContinuous,
		UltraHeavyContinuous,

		SuperArmor,
		LV0 = None,
		// The same values under the names the client uses.
		Small = Light,
		Medium = Midium,
		Large = Heavy,
		L = Heavy,
		Special = UltraHeavy,
		// The four reactions without the invincible time a hit gives: the continuous ones.
		Light_Nodamage = LightContinuous,
		Midium_Nodamage = MidiumContinuous,
		Heavy_Nodamage = HeavyContinuous,
		UltraHeavy_Nodamage = UltraHeavyContinuous,
		// Stagger levels 0 to 4, ranked as the levels above.
		StaLv0 = None,
		StaLv1 = Light,
		StaLv2 = Midium,
		StaLv3 = Heavy,
		StaLv4 = UltraHeavy,
		Level_0_HarfBodyReaction = None,
		// What super armour turns a hit into, shown as the dodge effect and never reduced.
		Level_Air_NoReaction = SuperArmor,
		Count = SuperArmor,
		// No level above means the guard knock-back grades or the piercing stagger levels, so they
		// are values of the client's own.
		LargeEnhance = 10,
		LargeEnhanceLevel2 = 11,
		SpecialEnhanceLevel1 = 12,
		SpecialEnhanceLevel2 = 13,
		SpecialEnhanceLevel3 = 14,
		PierceAndStaLv1 = 15,
		PierceAndStaLv2 = 16,
		PierceAndStaLv3 = 17,
		PierceAndStaLv4 = 18,
		PierceAndStaLv5 = 19,
		Total = Count,
		SYSTEM_MAX = Count,
	}
}
