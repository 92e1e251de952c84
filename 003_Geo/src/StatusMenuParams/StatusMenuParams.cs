using UnityEngine;

public enum MissionType {
	/// <summary>
	/// STORY is zero, the default of an unset field.
	/// </summary>
	STORY ,
	FREE
}

public enum MenuHierarchyType {
	None = 0,
	SubMenu,
	SubMenuChild,
	MessageBox,
	ErrorDialogBox,
}

public enum MessageBoxType {
	Selections1,
	Selections2,
	Selections3,
	Selections4,

	Skit1,
	Skit2,
	Skit3,
	Skit4,

	UserPolicy,
}

public enum SideMenu {
	AbyssDrive,		// アビスドライブ
	AbyssTrigger,	// アビストリガー
	AbyssGear,		// アビスギア
	LearnedList,	// 既習一覧
	/// <summary>
	/// Max equals 4, the number of side menus. NonInitialized comes after it, outside the counted
	/// range.
	/// </summary>
	Max,
	NonInitialized,
}

namespace StatusMenuParams {
	public enum BaseParamType {
		Power,		 // 力
		Technic,	 // 技
		Mind,		 // 心
		Vitality,    // 活力
		Intelligence,// 知性
		Luck, 		 // 運
		/// <summary>
		/// Max equals 6, the number of base parameters, so it can size an array indexed by this
		/// enum.
		/// </summary>
		Max,
	}

	public enum ParamType {
		Level,	// レベル
		Exp,	// EXP
		MissionRecoverTime,	// ミッション変換時間
		MissionPoint,	// ミッションポイント

		Hp,		// HP
		Op,		// OP

		RecoveryPoint,  // 回復力
		MeleeAttack,    // 刀剣攻撃力
		GunAttack,      // 銃器攻撃力
		Critical,       // ガード値・防護力

		Venom,			// 猛毒
		DeadlyVenom,    // 即死猛毒
		Leak,           // 流血
		FatalLeak,      // 致命的流血
		Jamming,        // 妨害電波
		Stun,           // スタン
		Pap,			// ピジョンパップ
	}

	public enum NameType {
		Character,	// 名前
		Guild,	    // 所属ギルド
		Class,	    // 名声
	}
}
