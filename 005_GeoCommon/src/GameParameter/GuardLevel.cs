namespace Geo.Common.GameParameter
{
	public enum GuardLevel : byte
	{
		/// <summary>
		/// None is 0; the levels follow declaration order.
		/// </summary>
		None,
		Normal,
		Just,
		Parry,
		LV0 = None,
		NONE = None,
		Nothing = None,
		NoGuard = None,
		Parrying = Parry,
	}
}
