/*
 * Reduce passes a damage level through only when its byte value strictly exceeds the reducer's; an
 * equal or lower level yields None.
 */
namespace Geo.Common.GameParameter
{
	public static class DamageLevelExpansion
	{
		/// <summary>
		/// ダメージレベルを減衰します。
		/// </summary>
		public static DamageLevel Reduce(this DamageLevel _reducer, DamageLevel _damageLevel)
		{
			if((byte)_damageLevel > (byte)_reducer)
			{
				return _damageLevel;
			}
			return DamageLevel.None;
		}
	}
}
