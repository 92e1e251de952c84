/*
 * Sorts a final damage efficiency into one of four EfficiencyType bands, checking three rising
 * thresholds in order.
 */
namespace Geo.Common
{
	public static class EfficiencyTypeCalculator
	{

		#region 効果倍率カテゴリー定数
		// この値以下が軽度のダメージ
		private const float RATE_LIGHT = 0.15f;

		// この値以下が中度のダメージ
		private const float RATE_MIDDLE = 0.40f;

		// この値以下が重度、
		// それを超えた場合は激しいダメージ
		private const float RATE_HEAVY = 0.70f;
		#endregion



		/// <summary>
		/// ダメージに対しての効果量の判定を変換
		/// </summary>
		/// <param name="_efficiency">算出された最終的なダメージ効率</param>
		/// <returns></returns>
		public static EfficiencyType CalcEfficiency(float _efficiency)
		{
			// 小
			if (_efficiency < RATE_LIGHT)
			{
				// The thresholds are strict, so 0.15 itself gives Middle, 0.40 gives Large and
				// 0.70 gives ExtraLarge, while negative values give Small.
				return EfficiencyType.Small;
			}

			// 中
			else if (_efficiency < RATE_MIDDLE)
			{
				return EfficiencyType.Middle;
			}

			// 大
			else if (_efficiency < RATE_HEAVY)
			{
				return EfficiencyType.Large;
			}

			// 特大
			// その他はこCASE
			else
			{
				// Reached for 0.70 and above, and also for NaN, because every comparison with NaN
				// is false.
				return EfficiencyType.ExtraLarge;
			}
		}
	}
}
