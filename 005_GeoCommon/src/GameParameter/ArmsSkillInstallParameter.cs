/*
 * Computes the funds for a skill install as master price × rarity rate × level rate, then × 0.8
 * when accounting applies, rounded to the nearest int. Example: price 1000, rarity 0, current
 * level 2 and max level 5 give 1000 × 1.0 × 2.1 = 2100, or 1680 with accounting.
 */
using System;

namespace Geo.Common.GameParameter
{
	public static class ArmsSkillInstallParameter
	{
		/// <summary>
		/// 必要な営業利益（≒スキルインストール資金）計算する
		/// </summary>
		/// <param name="_master_price"></param>
		/// <param name="_current_arms_skill_level">0配列</param>
		/// <param name="_max_arms_skill_level"></param>
		/// <returns></returns>
		public static int CalcPrice(int _master_price, int _current_arms_skill_level, int _max_arms_skill_level, int _target_item_rarity, bool _is_target_item_accounting)
		{
			float rarity_correct_rate = ArmsImproveParameter.CalcItemRarityCorrectRate(_target_item_rarity);
			float level_correct_rate = calc_arms_skill_level_correct_rate(_current_arms_skill_level, _max_arms_skill_level);
			float price = _master_price * rarity_correct_rate * level_correct_rate;
			if (_is_target_item_accounting)
			{
				price *= ArmsImproveParameter.ACCOUNTING_CORRECT_RATE;
			}
			return Convert.ToInt32(price);
		}

		/// <summary>
		/// Multiplies (current + 1) × (current + max) in int before scaling by 0.1. Current level 0
		/// with max 5 gives 0.5, and the rate grows quadratically with the current level.
		/// </summary>
		private static float calc_arms_skill_level_correct_rate(int _current_arms_skill_level, int _max_arms_skill_level)
		{
			return ((_current_arms_skill_level + 1) * (_current_arms_skill_level + _max_arms_skill_level)) * 0.1f;
		}
	}
}
