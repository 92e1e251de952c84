internal enum AnchorHoriz
{
	Left = 0,
	Center = 1,
	Right = 2,
}

internal enum AnchorVert
{
	Top = 0,
	Center = 1,
	Bottom = 2,
}

public enum ArmsSkillType
{
	Invalid = 0,
	Normal = 1,
	Inherit = 2,
	Unique = 3,
}

public enum AttributeType
{
	Fire = 0,
	Ice = 1,
	Thunder = 2,
	God = 3,
	/// <summary>
	/// Max counts the four real attributes; Invalid lies above it, so range loops up to Max skip
	/// it.
	/// </summary>
	Max = 4,
	Invalid = 5,
}

public enum BLADE_TYPE
{
	Short = 0,
	Long = 1,
	Buster = 2,
	Hammer = 3,
	Spear = 4,
	Scythe = 5,
	/// <summary>
	/// None is -1, so zero is Short and a default value is not None.
	/// </summary>
	None = -1,
}

/// <summary>
/// Stored as a byte, so values must stay within 0 to 255.
/// </summary>
public enum BallisticType : byte
{
	Invalid = 0,
	Straight = 1,
	Homing_20Per = 2,
	Homing_40Per = 3,
	Homing_60Per = 4,
	Homing_80Per = 5,
	Homing_100Per = 6,
	HomingHasVisibility_20Per = 7,
	HomingHasVisibility_40Per = 8,
	HomingHasVisibility_60Per = 9,
	HomingHasVisibility_80Per = 10,
	HomingHasVisibility_100Per = 11,
	LaunchHoming = 12,
	Parabola = 13,
	Slave = 14,
	Curve_Low = 15,
	Curve_Middle = 16,
	Curve_High = 17,
	LookTarget = 18,
	Curvature_Near = 19,
	Curvature_Center = 20,
	Curvature_Far = 21,
	LookHorizon = 22,
	Homing_200Per = 23,
	HomingHasVisibility_200Per = 24,
	WarpTarget = 25,
	Curve_VeryLow = 26,
}

public enum BriefingState
{
	ShowWorldMap = 0,
	ShowAreaMap = 1,
	MissionMenu = 2,
	InfoMenu = 3,
	GatyaMenu = 4,
}

public enum BulletElementType
{
	None = 0,
	Fire = 1,
	Ice = 2,
	Thunder = 3,
	God = 4,
	Venom = 5,
	Hold = 6,
	Bind = 7,
	Heal = 8,
}

public enum BulletIconType
{
	None = 0,
	Shot = 1,
	Laser = 2,
	Orb = 3,
	Control = 4,
	Radial = 5,
	Bomb = 6,
	Sniper = 7,
	Rapid = 8,
	ShotGun = 9,
}

public enum BulletSize
{
	NONE = 0,
	S = 1,
	M = 2,
	L = 3,
	LL = 4,
	MAX = 5,
}

public enum CallbackButtonType
{
	Select = 0,
	LongPress = 1,
	Play = 2,
	Stop = 3,
}

public enum CameraLockonState
{
	None = 0,
	Target = 1,
	Lockon = 2,
}

public enum CameraState
{
	Normal = 0,
	Aim = 1,
	Zoom1 = 2,
	Zoom2 = 3,
}

/// <summary>
/// Both is 3, the bitwise OR of Move 1 and Lockon 2, so the values work as flags.
/// </summary>
public enum CameraSuppressionType : byte
{
	Move = 1,
	Lockon = 2,
	Both = 3,
}

public enum CanvasType
{
	DefaultCanvas = 0,
	SwitchingCameraCanvas = 1,
	ErrorDialogCanvas = 2,
}

#if false // stands also in CollisionTimelineEditorComponents.cs, beside its caller; that copy is built
public enum CollisionTimelineEnable
{
	Active = 0,
	Deactive = 1,
}
#endif

public enum CommunityChildMenuType
{
	FriendList = 0,
	PlayedTogatherList = 1,
	BlackList = 2,
	ReceivedMailList = 3,
	SentMailList = 4,
	AdminMailList = 5,
}

public enum CountDownType
{
	MissionFinish = 0,
	MissionFinishTutorial = 1,
	OrderFinish = 2,
	Max = 3,
}

public enum CreateEnemyState
{
	Pop = 0,
	Alive = 1,
	Dead = 2,
}

public enum DeadStateMenuType
{
	MMO = 0,
	Mission = 1,
	Order = 2,
}

public enum DebugValueModifierTypes
{
	Enum = 0,
	Float = 1,
	Int = 2,
}

public enum EFFECT_TYPE
{
	ShurikenAnim = 0,
	Xffect = 1,
	BetterTrail = 2,
}

public enum EditDeriveCondition
{
	None = 0,
	HitEnemy = 1,
	HitPlayer = 2,
	HitField = 3,
	HitSomething = 4,
	LifeOver = 5,
	Sametime = 6,
	After0p2 = 7,
	After0p5 = 8,
	After1p0 = 9,
	After2p0 = 10,
	After3p0 = 11,
	After5p0 = 12,
	After10p0 = 13,
	HitFieldOrEnemy = 14,
	HitFieldOrPlayer = 15,
	HitEnemyOrPlayer = 16,
}

public enum EditProjectilePriority
{
	Invalid = 0,
	Root = 1,
	Derive1 = 2,
	Derive2 = 3,
	Derive3 = 4,
	Derive4 = 5,
	Derive5 = 6,
	Derive6 = 7,
	Derive7 = 8,
}

public enum EditProjectileTarget
{
	Enemy = 0,
	Player = 1,
}

public enum EnemyActRequestCmd
{
	Invalid = 0,
	Death_Vanish = 1,
	Loop_End = 2,
	Force_Death_Loop = 3,
	MAX = 4,
}

public enum EnemyActionCategory
{
	NON_FIGHT = 0,
	CAUTION = 1,
	FIGHT = 2,
}

public enum EnemyAngerVoltage
{
	None = 0,
	Low = 1,
	Middle = 2,
	High = 3,
	Keep = 4,
}

public enum EnemyShotType
{
	Invalid = 0,
	UseServerPosition = 1,
	UseTargetTransformPosition = 2,
}

public enum EnemyState
{
	Invalid = -1,
	Idle = 0,
	Move = 1,
	MAX = 2,
}

public enum FactorMainCategory
{
	Invalid = 0,
	Drive = 1,
	Trriger = 2,
	Gear = 3,
}

public enum FieldChangePointID
{
	Invalid = 0,
}

public enum FieldEventAreaID
{
	Invalid = 0,
	AREA_VIRTUAL_STICK = 1,				// チュートリアル1：移動
	TUTORIAL_01_JUMP_BEFORE = 2,		// チュートリアル1：ジャンプ前
	AREA_JUMP = 3,						// チュートリアル1：ジャンプ
	AREA_BATTLE_TUTORIAL_BEFORE = 4,	// チュートリアル1：戦闘前
	TUTORIAL_01_BATTLE_AFTER = 5,		// チュートリアル1：戦闘後
	TUTORIAL_01_PREDATOR = 6,			// チュートリアル1：捕喰
	fa_7 = 7,
	fa_8 = 8,
}

public enum FieldModelAttribute
{
	Invalid = 0,
	CityField = 1,
	BattleField = 2,
	/// <summary>
	/// These look like bit values, but ErrorOver is 5, which equals CityField 1 plus BossField 4,
	/// so combining them with OR does not give unique results.
	/// </summary>
	BossField = 4,
	ErrorOver = 5,
}

public enum FieldModelId
{
	Invalid = 0,
	/// <summary>
	/// The ids are explicit and not in order, so members must be matched by name or value, never by
	/// position.
	/// </summary>
	HimalayanBranch_Lobby = 10001,
	HImalayanBranch_Business = 10002,
	OldCity = 20001,
	Highway = 20004,
	DevastationBranch = 20005,
	LakeLaboratory = 20006,
	SlumArea = 20002,
	Trial_001 = 20008,
	Sewer = 20003,
	ForestRuin = 20007,
	DesertRuin = 20009,
	CityAnother = 20010,
	Bord = 20011,
	Volcano = 20012,
	Tutorial = 20015,
	EuropeanTown = 20013,
	WeaponsFactory = 20014,
}

public enum FieldPlayerSpawnID
{
	Invalid = 0,
	NONE = Invalid,
	ID_10 = 10,				// MMO 市街
	MMOEreaPre = ID_10,
	ID_102 = 102,			// ヒマラヤ ロビー
	TutorialAreaPre = ID_102,
	sp_2002 = 2002,
}

public enum GUN_TYPE
{
	Sniper = 0,
	Bluster = 1,
	Assault = 2,
	ShotGun = 3,
	/// <summary>
	/// None is -1, so zero is Sniper and a default value is not None.
	/// </summary>
	None = -1,
}

public enum GarageType
{
	None = 0,
	PickUp = 1,
	Deposit = 2,
}

public enum HitStopLevel
{
	None = 0,
	SuperLight = 1,
	Light = 2,
	Middle = 3,
	Heavy = 4,
	/// <summary>
	/// Total counts the four levels above None.
	/// </summary>
	Total = 5,
}
