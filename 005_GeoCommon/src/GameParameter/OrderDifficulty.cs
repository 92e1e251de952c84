/*
 * Gives order difficulty as a byte: None is 0, and Level_1 to Level_6 are 1 to 6.
 */
namespace Geo.Common.GameParameter
{
	/// <summary>
	/// オーダー難易度
	/// </summary>
	public enum OrderDifficulty : byte
	{
		None,
		Level_1,
		Level_2,
		Level_3,
		Level_4,
		Level_5,
		Level_6,
	}
}
