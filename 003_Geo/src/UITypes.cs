using UnityEngine;

// ミニマップエリアアイコン位置
public enum MinimapAreaIconPosId {
	BOTTOM = 0,
	TOP = 1,
	LEFT = 2,
	RIGHT = 3,
}

// ミニマップリソースタイプ
public enum MinimapResourceType {
	PlayerIcon = 0,
	EnemyIcon = 1,
	AreaIcon = 2,
}

// NPCテキストカテゴリ
public enum NpcTextCategory {
	/// <summary>
	/// Categories start at 1, so zero is no category. Max is 4.
	/// </summary>
	Name = 1,
	Talk = 2,
	Choice = 3,
	Max = 4,
}

// スクロール更新コールバック
public delegate void OnScrollUpdateEventIndex( int _data_number, int _array_index );

// スクロール使用コールバック
public delegate void OnScrollUsedEvent( int _data_number, string _obj_name );

// スクロールタッチ終了コールバック
public delegate void ScrollOnTouchUp( int _id );

// オプションデータタイプ
public enum OptionDataType {
	Sound = 0,
	Camera = 1,
	VisibleRestriction = 2,
	Max = 3,
}

// オプションメニュータイプ
public enum OptionMenuType {
	/// <summary>
	/// Cameras take two entries here but only one in OptionDataType, so values from 2 up do not
	/// match between the two enums.
	/// </summary>
	SOUND = 0,
	CAMERA_1 = 1,
	CAMERA_2 = 2,
	VISIBLE_RESRICTION = 3,
	MAX = 4,
}

// プレイヤーアイコンタイプ
public enum PlayerIconType {
	/// <summary>
	/// Invalid is zero, so an unset icon type is invalid.
	/// </summary>
	Invalid = 0,
	OwnPlayer = 1,
	PartyPlayer1 = 2,
	PartyPlayer2 = 3,
	PartyPlayer3 = 4,
	OtherPlayer = 5,
	NPC = 6,
	Engineer = 7,
	Terminal = 8,
	Shop = 9,
	Order = 10,
}

// 操作説明UIタイプ
public enum TypeUiInstruction {
	VirtualStick = 0,
	AttackNormal = 1,
	Jump = 2,
	AttackHeavy = 3,
	Predator = 4,
	ComboPredator = 5,
}

// UIインデックス
enum UIIndex {
	FieldText = 0,
	LinkAidBar = 1,
	BattleUI = 2,
	Briefing = 3,
	CharaSelect = 4,
	CharaCreate = 5,
	DeadMenu = 6,
	ChatWindow = 7,
	SubMenu = 8,
	LoginBonus = 9,
	OrderResult = 10,
	CollisionMask = 11,
	Result = 12,
	FullScreenMenu = 13,
	OrderApprovedAnnounceUI = 14,
	UIOrbShopMenu = 15,
	OtherPlayerInfo = 16,
	GenericMenu = 17,
	TalkUI = 18,
	OrderReceiveMenu = 19,
	ResourceDownloadUI = 20,
	StoryPart = 21,
	Title = 22,
	Check = 23,
	DeadFadeUI = 24,
	MessageBox = 25,
	MessageBoxUserPolicy = 26,
	MessageBoxAccountLinking = 27,
	MessageBoxImage = 28,
	MessageBoxScroll = 29,
	Explanation = 30,
	VirtualMoneyReduceDialogBox = 31,
	ToastMessage = 32,
	FadeUI = 33,
	LoadingUI = 34,
	TouchEffect = 35,
	EffectGlow = 36,
	WebView = 37,
	/// <summary>
	/// Total equals 38, the number of UI entries. Add new entries above it.
	/// </summary>
	Total = 38,
}
