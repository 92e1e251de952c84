/*
 * Computes the funds for attribute enhancement: the master price is scaled by the rarity rate,
 * then by 0.8 when accounting applies, and rounded to the nearest int (halves to even). Example: a
 * price of 1000 at rarity 3 gives 1300, or 1040 with accounting.
 */
using System;

namespace Geo.Common.GameParameter
{
	public static class ArmsAttributeParameter
	{
		/// <summary>
		/// 必要な営業利益（≒属性強化資金）を計算する
		/// </summary>
		/// <param name="_master_price"></param>
		/// <param name="_rarity"></param>
		/// <returns></returns>
		public static int CalcPrice(int _master_price, int _rarity, bool _is_accounting)
		{
			float price = _master_price * ArmsImproveParameter.CalcItemRarityCorrectRate(_rarity);
			if (_is_accounting)
			{
				price *= ArmsImproveParameter.ACCOUNTING_CORRECT_RATE;
			}
			return Convert.ToInt32(price);
		}

		/// <summary>
		/// A null or empty array costs 0. Each price is rounded before it is added, so the total
		/// can differ from rounding the unrounded sum.
		/// </summary>
		public static int CalcPrice(int[] _master_prices, int _rarity, bool _is_accounting)
		{
			if (null == _master_prices)
			{
				return 0;
			}
			
			int price = 0;
			for (int i = 0; i < _master_prices.Length; i++)
			{
				price += ArmsAttributeParameter.CalcPrice(_master_prices[i], _rarity, _is_accounting);
			}
			return price;
		}
	}
}
