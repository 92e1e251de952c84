using System;

namespace Geo.Common.Player
{
	/// <summary>
	/// 死亡ペナルティ経験値の算出.
	/// </summary>
	public static class DeathPenaltyCalculator
	{
		/// <summary>
		/// The experience a death costs: the level's whole experience (_max_exp) less the luck
		/// reduction. StatusCalculator gives that reduction in hundredths of a percent (luck 10 gives
		/// 50, that is 0.5%), so luck 10 on 1000 experience costs 995. Never below 0.
		/// </summary>
		public static int Total(int _max_exp, int _luck)
		{
			long reduce = StatusCalculator.CalcIncreaseDeathPenaltyReduceRate(_luck);
			long penalty = (long)_max_exp * Math.Max(0L, 10000L - reduce) / 10000L;
			return (int)Math.Max(0L, penalty);
		}
	}
}
