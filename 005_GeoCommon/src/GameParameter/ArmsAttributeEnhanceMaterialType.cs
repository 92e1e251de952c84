namespace Geo.Common.GameParameter
{
	/// <summary>
	/// Ordered from lowest grade E (0) to highest S (5); code that compares grades numerically
	/// relies on this order.
	/// </summary>
	public enum ArmsAttributeEnhanceMaterialType : byte
	{
		Material_E,
		Material_D,
		Material_C,
		Material_B,
		Material_A,
		Material_S,
	}
}
