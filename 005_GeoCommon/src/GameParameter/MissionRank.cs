using System;

namespace Geo.Common.GameParameter
{
	/// <summary>
	/// ミッションランク
	/// </summary>
	public enum MissionRank : Byte
	{
		/// <summary>
		/// SSS is 1 and F is 9, so a smaller value means a higher rank.
		/// </summary>
		None,
		SSS,
		SS,
		S,
		A,
		B,
		C,
		D,
		E,
		F,
	}
}
