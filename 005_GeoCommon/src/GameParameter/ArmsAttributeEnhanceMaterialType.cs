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
		// The same values under the names the client uses.
		E = Material_E,
		D = Material_D,
		C = Material_C,
		B = Material_B,
		A = Material_A,
		S = Material_S,
	}
}
