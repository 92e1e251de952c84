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
		// The same values under the names the client uses.
		A_HEAD = Head,
		A_BODY = Tops,
		A_LEG = Bottoms,
		A_HEAD_INNER = 8,
		A_FACE = 9,
		A_BACK = 10,
		A_HIP = 11,
		COLOR_01 = 12,
		COLOR_02 = 13,
		COLOR_03 = 14,
		AVATAR_01 = Accessory1,
		AVATAR_02 = Accessory2,
		AVATAR_03 = Accessory3,
		AVATAR_04 = Accessory4,
	}
}
