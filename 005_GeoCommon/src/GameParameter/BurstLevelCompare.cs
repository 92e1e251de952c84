/*
 * Reports a burst level as enabled only for Level1, Level2 and Level3; any other value returns
 * false.
 */
namespace Geo.Common.GameParameter
{
	public static class BurstLevelCompare
	{
		public static bool IsEnable(BurstLevel _burst_level)
		{
			switch (_burst_level)
			{
			case BurstLevel.Level1:
			case BurstLevel.Level2:
			case BurstLevel.Level3:
				return true;
			}
			return false;
		}
	}
}
