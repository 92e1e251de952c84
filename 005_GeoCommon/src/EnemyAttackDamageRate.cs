/*
 * Turns an enemy level into a damage multiplier of 1.1 plus 0.05 per level, so level 10 gives 1.6.
 */
namespace Geo.Common
{
	public class EnemyAttackDamageRate
	{
		/// <summary>
		/// 基礎攻撃
		/// </summary>
		public const double BaseRate = 1.1;

		/// <summary>
		/// レベル加算量
		/// </summary>
		public const double LevelRate = 0.05;

		public readonly double Value;

		public EnemyAttackDamageRate(int _enemy_level)
		{
			Value = BaseRate + _enemy_level * LevelRate;
		}
	}
}
