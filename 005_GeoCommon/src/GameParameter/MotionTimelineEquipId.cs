/*
 * Gives blade motion timeline Ids as Int32, numbered 11 to 16; no member is zero, so a default
 * value has no name.
 */
using System;

namespace Geo.Common.GameParameter
{
	public enum MotionTimelineEquipId : Int32
	{
		Buster = 11,
		Short = 12,	//	ディヴァイン　ミッション3章で登場する。
		Long = 13,
		Hammer = 14,
		Spear = 15,
		Scythe = 16,
	}
}
