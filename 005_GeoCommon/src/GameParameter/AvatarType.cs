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
		// The four accessories in the order of their equip slots (head, face, back, hip).
		A_HEAD_INNER = Accessory1,
		A_FACE = Accessory2,
		A_BACK = Accessory3,
		A_HIP = Accessory4,
		// The costume icons (cs_01 to cs_03) beside the accessory ones: cap, tops, bottoms.
		COLOR_01 = Head,
		COLOR_02 = Tops,
		COLOR_03 = Bottoms,
		AVATAR_01 = Accessory1,
		AVATAR_02 = Accessory2,
		AVATAR_03 = Accessory3,
		AVATAR_04 = Accessory4,
	}
}
