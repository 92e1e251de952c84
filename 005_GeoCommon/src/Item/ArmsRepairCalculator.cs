/*
 * Computes a weapon repair cost from missing durability, rounding up and tripling the cost at zero
 * durability.
 */
using System;

namespace Geo.Common.Item
{
	[Obsolete]
	public static class ArmsRepairCalculator
	{
		/// <summary>
		///  Current == 0 の場合は修理費 * 3
		/// </summary>
		public const int CostRateAtCurrentZero = 3;


		public static int Cost(int _master_repair_price, int _current, int _max)
		{
			int slip    = (_max - _current);
			double fraction = slip * ArmsDurabilityMasterData.HitPointRate * _master_repair_price;
			// Example: price 500 with 1 point missing gives 0.5, which rounds up to 1.
			int cost  = Convert.ToInt32(System.Math.Ceiling(fraction));

			if (_current == 0) {
				cost *= CostRateAtCurrentZero;
			}

			return cost;
		}
	}

}
