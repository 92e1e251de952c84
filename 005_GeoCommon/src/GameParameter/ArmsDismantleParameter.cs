/*
 * The dismantle percentage scale: 10000 means 100%, so 2500 means 25%.
 */
namespace Geo.Common.GameParameter
{
	public class ArmsDismantleParameter
	{
		/// <summary>
		/// 解体に関するパーセンテージ表記はすべて万分率
		/// </summary>
		public const ushort MaxPercentage = 10000;
	}
}
