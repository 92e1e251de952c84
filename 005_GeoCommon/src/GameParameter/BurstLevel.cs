namespace Geo.Common.GameParameter
{
	// カルビ
	public enum BurstLevel : byte
	{
		/// <summary>
		/// None is 0; levels 1 to 3 map to the values 1 to 3.
		/// </summary>
		None,
		Level1,
		Level2,
		Level3,
		// The same values under the names the client uses.
		NONE = None,
		LEVEL_NULL = None,
		Level0 = None,
		LV1 = Level1,
		LEVEL_1 = Level1,
		BURST_ONE = Level1,
		LV2 = Level2,
		LEVEL_2 = Level2,
		BURST_TWO = Level2,
		LV3 = Level3,
		LEVEL_3 = Level3,
		BURST_THREE = Level3,
	}
}
