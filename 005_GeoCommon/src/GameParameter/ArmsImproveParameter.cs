/*
 * Correction factors shared by arms improvement prices. The rarity rate adds 0.1 per rarity step,
 * so rarity 3 gives 1.3.
 */
namespace Geo.Common.GameParameter
{
	public static class ArmsImproveParameter
	{
		/// <summary>
		/// 加工決算ボーナスの補正値
		/// </summary>
		public const float ACCOUNTING_CORRECT_RATE = 0.8f;

		public static float CalcItemRarityCorrectRate(int _item_rarity)
		{
			return 1f + (_item_rarity * 0.1f);
		}
	}
}
