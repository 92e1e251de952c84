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

// ボタンイベント状態
// ButtonListManager.Element.Run がボタンごと、フレームごとに一つ作る: 押した最初のフレームに Touch、
// 押している間は毎フレーム Press_In か Press_Out（指がボタンの内か外か）、最後に Select（内で離した）
// か Cancel（外で離した）。
// 呼び出し側が別の名前で呼ぶ状態は、下に別名として並ぶ。
public enum ButtonEventState {
	/// <summary>No event for the button this frame.</summary>
	None = 0,
	/// <summary>A press started on the button.</summary>
	Touch = 1,
	/// <summary>The press is held with the finger inside the button.</summary>
	Press_In = 2,
	/// <summary>The press is held with the finger outside the button.</summary>
	Press_Out = 3,
	/// <summary>The press ended inside the button: a click.</summary>
	Select = 4,
	/// <summary>The press ended outside the button.</summary>
	Cancel = 5,
	/// <summary>The first frame of a press, as the action inputs name it.</summary>
	JustDown = 6,

	NONE = None,
	Free = None,
	Idel = None,
	RELEASE = None,
	Down = Touch,
	DOWN = Touch,
	PUSH = Touch,
	IsPressStarted = Touch,
	IsPressDown = Touch,
	COMMAND_BEGIN = Touch,
	Press = Press_In,
	Hold = Press_In,
	IsPressed = Press_In,
	PRESSING = Press_In,
	PressWhile = Press_Out,
	Interrupt = Press_Out,
	Up = Select,
	UP = Select,
	TAP = Select,
	PRESSED = Select,
	PressUp = Select,
	TaskCompletion = Select,
	RELEASING = Select,
	Cansel = Cancel,
	UP_OUTSIDE = Cancel,
	IsPressCanceled = Cancel,
	TaskInterruption = Cancel,
}

// ボタンイベントコールバック( UIManager.AddButtonEvent で登録 )
public delegate void OnButtonEvent( ButtonEventState _state, GameObject _game_object, int _id );

// 表示切替の対象となるUIの種類
// All はすべてのハンドラに一致し、その他は同じ種類で登録されたハンドラにだけ一致する。
public enum UI_VIEW_TYPES {
	All = 0,
	VirtualStick = 1,
	SkillPanels = 2,
	ItemBelt = 3,
	MissionTime = 4,
	StatusBar = 5,
	BuffIcon = 6,
	BurstGauge = 7,
	MiniMap = 8,
	BigMap = 9,
	BuffList = 10,
	MemberInfo = 11,
	LockOnTarget = 12,
	AimCursor = 13,
	NavigationWindow = 14,
	SubMenu = 15,
	ChatWindow = 16,
	ToastMessage = 17,
}

// ウインドウの優先度
// WindowFocusManager は、開いているウインドウのうち値が最も大きいものにフォーカスとエスケープキーを渡す。
public enum WindowPriority {
	None = 0,
	// シーン
	Title = 10,
	ResourceDownload,
	CharacterSelect,
	CharacterCreate,
	CharacterCreatePopup,
	CharacterCreatePopupSex,
	CharacterCreatePopupVoice,
	Briefing,
	Field3D,
	// ワールド
	AreaMap = 100,
	MissionChapter,
	MissionStory,
	StoryPart,
	InfoMenu,
	GarageMenu,
	ShopMenuRoot,
	LoginBonusBaseWindow,
	// サブメニュー
	SubMenu = 200,
	SubMenuOrder,
	SubMenuParty,
	SubMenuPartyPurposeSelect,
	SubMenuPartyFindRecruitMenuUI,
	SubMenuPartyRecruitment,
	SubMenuPartyRecruitmentWindow,
	OrderReceiveCategory,
	OrderReceiveDifficultyList,
	OrderReceiveOrderList,
	OrderReceiveTeamEdit,
	OrderInfoWindow,
	ItemMenuRoot,
	ItemCategory,
	ItemCategoryAndFilter,
	ItemMenuEquipPartsSelect,
	EquipMenuRoot,
	EquipMenuSelectList,
	EquipChange,
	EquipDetail,
	StatusMenu,
	StatusMenuUpgrade,
	FactorMenuRoot,
	FactorMenuCategorySelector,
	FactorMenuTreeWindow,
	SlotConfigMenu,
	SlotConfigMessage,
	CommunityMenuRoot,
	CommunityMenuPlayedHistory,
	FriendWindow,
	FriendListWindow,
	MailWindow,
	OtherPlayerInfo,
	// 工房
	ForgeWindow = 300,
	ArmsCraftMenu,
	ArmsDismantleMenu,
	ArmsGradeupMenu,
	ArmsImproveMenu,
	ArmsSortWindow,
	GashaResult,
	// ポップアップ
	ItemAmountSelect = 400,
	Explanation,
	// システム
	MessageBoxScroll = 500,
	MessageBoxImage,
	MessageBox,
	AccountLinking,
	UserPolicy,
	ErrorDialog,
	Loading,
	CommonFade,
}
