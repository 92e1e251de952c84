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
		// ClearRankColor's tiers below Brilliant, one per rank from A down to F.
		Emerald = A,
		Diamond = B,
		Platinum = C,
		Gold = D,
		Silver = E,
		Bronze = F,
		// No rank above means a guest's clear or an A+, so they are values of the client's own.
		GUEST = 10,
		A_PLUS = 11,
	}
}
