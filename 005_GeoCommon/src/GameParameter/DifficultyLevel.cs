/*
 * Gives difficulty levels None to Level_6; the type is marked obsolete, and OrderDifficulty
 * repeats the same values.
 */
using System;

namespace Geo.Common.GameParameter
{
	// 難易度
	[Obsolete("OrderDifficultyを使用してください")]
	public enum DifficultyLevel : byte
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
