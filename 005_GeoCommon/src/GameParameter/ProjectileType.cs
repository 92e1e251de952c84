using System;

namespace Geo.Common.GameParameter
{
	public enum ProjectileType : Int32
	{
		/// <summary>
		/// Invalid is 0.
		/// </summary>
		Invalid,
		Melee,
		Bullet,
		// The same values under the names the client uses.
		Blade = Melee,
		// The blade effect of another player's hit.
		Animation = Melee,
	}
}
