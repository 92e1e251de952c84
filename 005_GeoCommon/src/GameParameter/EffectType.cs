/*
 * Enumerates effect kinds as default int values: None is zero, and the falter grades run from
 * micro to large.
 */
namespace Geo.Common.GameParameter {
	public enum EffectType {
		None,

		SuperArmor,

		Guard,

		FalterMicro,
		FalterSmall,
		FalterMedium,
		FalterLarge,

		Dizzy,
		Down,
	}
}
