/*
 * Gives field kinds as Int32; Invalid is zero, so a default value reads as invalid.
 */
using System;

namespace Geo.Common.GameParameter
{
	public enum FieldType : Int32
	{
		Invalid,
		Mmo,
		Mission,
		Order,
	}
}
