/*
 * Declares the player-side enums and callback types: collider and projectile shapes, looks and
 * color categories, location and motion states, stamina use, status effects and the numbered kinds
 * of player operation units. Values are written out by hand, so each member keeps its number if
 * the list is reordered.
 */
using UnityEngine;

// 位置コライダータイプ
public enum LocationColliderType {
	Sphere = 0,
	Line = 1,
	Capsule = 2,
	Pillar = 3,
}

// 見た目アバタータイプ
public enum LooksAvatarType {
	Face = 0,
	Hair = 1,
}

// 見た目パラメータタイプ
public enum LooksParameterType {
	/// <summary>
	/// Invalid is 0, so a default-initialized field of this type reads as Invalid.
	/// </summary>
	Invalid = 0,
	SkinColor = 1,
	HairStyle = 2,
	HairColor = 3,
	Face = 4,
	EyeColor = 5,
	Voice = 6,
}

// ループモーションイベント
public enum LoopMotionEvent {
	None = 0,
	Tired = 1,
	Stun = 2,
	/// <summary>
	/// Max is 3, one past the last real event, Stun.
	/// </summary>
	Max = 3,
}

// 弾丸ヒット時コールバック
public delegate void OnHitProjectile( int _projectile_id, HitVolumeInfo _hit_info, Vector3 _hit_pos, bool _is_abyss_drive, short _unique_id, PlayerProjectileAttackDamageCalculator _calculator, Vector3 _direction );

// 操作ユニットタイプ
public enum OperationUnitType {
	/// <summary>
	/// Values run without gaps from 0 to 29, one per unit kind, thirty kinds in all.
	/// </summary>
	BasicOperation = 0,
	UniqueOperation = 1,
	PlayerMove = 2,
	PlayerButtonEvent = 3,
	Puppeteer = 4,
	PushOutOnHit = 5,
	HangingController = 6,
	PlayerBurst = 7,
	PlayerBullet = 8,
	PlayerItemUse = 9,
	StealthFieldController = 10,
	MovingStuckChecker = 11,
	PlayerStamina = 12,
	PlayerFieldAction = 13,
	EmotionalActionManager = 14,
	ArmsController = 15,
	ActCtrlsManager = 16,
	DamageManager = 17,
	PlayerHitCollisionController = 18,
	PlayerModelController = 19,
	ProjectileController = 20,
	LinkAidController = 21,
	PushBackController = 22,
	BuffController = 23,
	TargetController = 24,
	SkillEffectController = 25,
	VoiceController = 26,
	LoopMotionEvent = 27,
	PassBulletController = 28,
	DeadStateController = 29,
}

// 設置型フィールドオブジェクト生成コールバック
public delegate void PlaceableFieldObjectCreateCallback( int _id, PlaceableFieldObjectController _controller );

// プレイヤー弾丸タイプ
public enum PlayerBulletType {
	Main = 0,
	Sub = 1,
	Aragami = 2,
}

// プレイヤーカラーカテゴリ
public enum PlayerColorCategory {
	INVALID = 0,
	SKIN_COLOR = 1,
	HAIR_COLOR = 2,
	EYE_COLOR = 3,
}

// プレイヤー制御タイプ
public enum PlayerControlType {
	Own = 0,
	Others = 1,
}

// プレイヤー汎用モーション状態
public enum PlayerGeneralMotionState {
	ActionSuccess = 0,
	MotionEnd = 1,
}

// プレイヤー位置状態
public enum PlayerLocationState {
	Grounded = 0,
	Aerial = 1,
	Hanging = 2,
}

// 弾丸コライダー形状
public enum ProjectileColliderShape {
	/// <summary>
	/// Invalid is 0, so an unset shape field reads as Invalid, and real shapes start at 1.
	/// </summary>
	Invalid = 0,
	Sphere = 1,
	BoxZ = 2,
	Sylinder = 3,
	CapsuleZ = 4,
	Box = 5,
	Octagram = 6,
}

// 盾タイプ
public enum SHIELD_TYPE {
	Buckler = 0,
	Shield = 1,
	TowerShield = 2,
	/// <summary>
	/// None is -1, outside the 0 to 2 range of real shields, so it cannot index a three-entry
	/// per-type table.
	/// </summary>
	None = -1,
}

// スタミナ消費タイプ
public enum StaminaReduceType {
	Common = 0,
	Charge = 1,
	Step = 2,
	Jump = 3,
	ArmsChangeStep = 4,
}

// 状態異常タイプ
public enum StatusEffectType {
	Venom = 0,
	Hold = 1,
	Bind = 2,
	Heal = 3,
	Stan = 4,
	Leak = 5,
	Jamming = 6,
	/// <summary>
	/// Max is 7, the count of effects from Venom to Jamming; Invalid is 8, past Max, so a loop up
	/// to Max skips it.
	/// </summary>
	Max = 7,
	Invalid = 8,
}

// トラップ対象タイプ
public enum TrapTargetType {
	INVALID = 0,
	Player = 1,
	Enemy = 2,
}
