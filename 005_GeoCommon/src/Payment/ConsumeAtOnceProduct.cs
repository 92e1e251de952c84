/*
 * Maps a system product id to the shop's numeric product id, and to the situation code passed at
 * purchase.
 */
namespace Geo.Common.Payment
{
	/// <summary>
	/// 即時消費商品（買ってすぐ適用するシステム商品）とショップ側の識別子の対応.
	/// </summary>
	public static class ConsumeAtOnceProduct
	{
		/// <summary>
		/// ショップの商品ID. システム商品IDはショップ側と共有の固定値なので、どのプラットフォームでも同じ値.
		/// </summary>
		public static int ToProductId(SystemProductId _product_id, ApplicationSetting.PlatformType _platform_type)
		{
			// The platform argument is not read, so every platform gets the enum's integer value.
			return (int)_product_id;
		}

		/// <summary>
		/// 購入時にショップへ渡すシチュエーションコード（商品名）.
		/// </summary>
		public static string ToSituationCode(SystemProductId _product_id)
		{
			// Enum.ToString gives the member name, so renaming a member changes the code sent to
			// the shop.
			return _product_id.ToString();
		}
	}
}
