namespace Geo.Common.GameParameter
{
	public enum InventoryType : byte
	{
		/// <summary>
		/// Money is 0, Bag is 1 and Garage is 2.
		/// </summary>
		Money,
		Bag,
		Garage,
		// The same values under the names the client uses.
		Item = Bag,
	}
}
