/*
 * Gives resistance kinds as Int32: Invalid is 0, then Venom 1 through Anger 10.
 */
using System;

namespace Geo.Common.GameParameter {
	public enum ResistanceType : Int32 {
		Invalid,
		Venom,
		DeadlyVenom,
		Leak,
		FatalLeak,
		Jamming,
		Stun,
		Hold,
		Silence,
		DefenseDown,
		Anger,
	}
}
