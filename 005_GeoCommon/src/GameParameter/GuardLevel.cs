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
		// The same values under the names the client uses.
		Full_Successful = Just,
		// The guard that shows the just-guard effect with no guard motion: the parry.
		Super = Parry,
	}
}
