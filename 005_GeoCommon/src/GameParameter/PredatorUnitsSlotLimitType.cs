namespace Geo.Common.GameParameter
{
	public enum PredatorUnitsSlotLimitType : int
	{
		/// <summary>
		/// None is 0; Main and Sub are 1 and 2.
		/// </summary>
		None,
		Main,
		Sub,
		// The same values under the names the client uses.
		// No limit above means refusing units equipped elsewhere, so it is a value of the client's own.
		EXCLUDE_EQUIPPRED_ITEMS = 3,
	}
}
