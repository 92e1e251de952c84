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
		Light_Nodamage = 10,
		Midium_Nodamage = 11,
		Heavy_Nodamage = 12,
		UltraHeavy_Nodamage = 13,
		LargeEnhance = 14,
		LargeEnhanceLevel2 = 15,
		SpecialEnhanceLevel1 = 16,
		SpecialEnhanceLevel2 = 17,
		SpecialEnhanceLevel3 = 18,
		StaLv0 = 19,
		StaLv1 = 20,
		StaLv2 = 21,
		StaLv3 = 22,
		StaLv4 = 23,
		PierceAndStaLv1 = 24,
		PierceAndStaLv2 = 25,
		PierceAndStaLv3 = 26,
		PierceAndStaLv4 = 27,
		PierceAndStaLv5 = 28,
		Level_0_HarfBodyReaction = 29,
		Level_Air_NoReaction = 30,
		Count = 31,
		Total = Count,
		SYSTEM_MAX = Count,
	}
}
