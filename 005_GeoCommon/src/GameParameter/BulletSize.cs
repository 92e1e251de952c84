using System;

namespace Geo.Common.GameParameter
{
	/// <summary>
	/// Sizes ascend from SS (0) to LL (4).
	/// </summary>
	public enum BulletSize : Int32
	{
		SS,	// Super Small
		S,
		M,	// Middle
		L,
		LL,	// Large
	}
}
