/*
 * Names bullet buff codes as Int32 values counted from Name zero in declaration order.
 */
using System;

namespace Geo.Common.GameParameter
{
	public enum BulletBuffCode : Int32
	{
		Name,
		PlayerAttackVenom,
		Sealgod,
		Hold,
		DefenseDec,
		Venom,
		DeadlyVenom,
		Leak,
		FatalLeak,
		Jamming,
		Stun,
	}
}
