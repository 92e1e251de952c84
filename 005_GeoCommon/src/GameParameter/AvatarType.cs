namespace Geo.Common.GameParameter
{
	/// <summary>
	/// None is 0; the four accessory slots follow Bottoms as 4 to 7.
	/// </summary>
	public enum AvatarType : byte
	{
		None,

		Head,	// 帽子

		Tops,	// 上
		Bottoms,// 下

		//***** アクセサリ *****
		// メガネ
		// インカム
		// 懐中時計
		// ベルト
		// リストバンド

		Accessory1,
		Accessory2,
		Accessory3,
		Accessory4,
	}
}
