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
	}
}
