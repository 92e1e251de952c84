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
	}
}
