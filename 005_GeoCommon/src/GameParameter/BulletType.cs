/*
 * Numbers bullet kinds from zero in declaration order, Normal 0 through ExtraBomb 12.
 */
using System;

namespace Geo.Common.GameParameter
{
	public enum BulletType : Int32
	{
		Normal,
		Laser,
		Orb,
		Control,
		Radial,
		Bomb,
		Sniper,
		RapidFire,
		Spread,
		ExtraNormal,
		ExtraLaser,
		ExtraRadial,
		ExtraBomb,
	}
}
