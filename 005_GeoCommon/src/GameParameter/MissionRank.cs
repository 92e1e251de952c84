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
		// The same values under the names the client uses.
		Rank_None = None,
		NotClear = None,
		Brilliant_X2 = SSS,
		Brilliant_X1 = SS,
		Brilliant = S,
		Emerald = 10,
		Diamond = A,
		Platinum = B,
		Gold = C,
		Silver = D,
		Bronze = E,
		GUEST = 11,
		A_PLUS = 12,
	}
}
