/*
 * Holds the craft percentage scale, whose top is 10000, so 5000 is half of it.
 */
namespace Geo.Common.GameParameter
{
	public static class ArmsCraftParameter
	{
		 /// <summary>
		 /// パーセンテージ表記の最大値
		 /// </summary>
		 public const ushort MaxPercentage = 10000;
	 }
}
