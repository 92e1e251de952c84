/*
 * Sets the player capsule size: length 100 and radius 50, so the diameter of 100 equals the
 * length.
 */
using System;

namespace Geo.Common.GameParameter {
	public static class PlayersConstantParameter {
		public const Single CAPSULE_LENGTH = 100f;
		public const Single CAPSULE_RADIUS = 50f;
	}
}
