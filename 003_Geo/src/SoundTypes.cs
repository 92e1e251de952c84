/*
 * Declares sound enums: common player SE ids, play states for SE and voice, SE attributes, system
 * voice ids and SE and voice kinds. Most small enums end with a count member equal to the number
 * of members above it.
 */
using UnityEngine;

// プレイヤー共通SE
public enum PlayerCommonSEType {
	/// <summary>
	/// Values are hand-set SE ids and are not in member order; the spear hits at 10514 and 10515
	/// sit among ids near 10030, so nothing can rely on member order matching id order.
	/// </summary>
	WEAPON_CHANGE = 10027,
	HIT_SHED = 10030,
	HIT_EX_LARGE_SHORT = 10037,
	HIT_MIDDLE_SHORT = 10040,
	HIT_LARGE_SHORT = 10041,
	HIT_MIDDLE_BUSTERT = 10044,
	HIT_LARGE_BUSTER = 10045,
	HIT_MIDDLE_LONG = 10048,
	HIT_LARGE_LONG = 10049,
	HIT_MIDDLE_HAMMER = 10052,
	HIT_LARGE_HAMMER = 10054,
	HIT_EX_LARGE_HAMMER = 10055,
	HIT_MIDDLE_SPEAR = 10514,
	HIT_LARGE_SPEAR = 10515,
	DAMAGE_LIGHT_AND_MIDIUM = 10065,
	DAMAGE_HEAVY = 10066,
	DAMAGE_ULTRA_HEAVY = 10067,
	DAMAGE_DOWN = 10068,
	BURST = 10070,
	RISE = 10071,
	DRINK = 10072,
	LOCK_ON = 10077,
	LOCK_OFF = 10078,
	AIM_ON = 10079,
	AIM_OFF = 10080,
	HEAL = 10130,
	NOZZLE_ERROR = 10505,
	GUNSHOT_ASSAULT = 10061,
	GUNSHOT_SNIPER = 10062,
	GUNSHOT_BLAST = 10063,
	GUNSHOT_SHOTGUN = 10064,
	GUNSHOT_OUT = 10083,
	PASSSHOT_CHARGE = 10084,
	PASSSHOT_READY = 10245,
	GUARD = 10032,
	EAT_CHARGE_READY = 10517,
}

// SE再生状態
public enum STATE_SE_PLAY_OPERATION {
	/// <summary>
	/// Error is 0, so a default-initialized state reads as Error.
	/// </summary>
	Error = 0,
	Playing = 1,
	Loop = 2,
	PausePlaying = 3,
	PauseLoop = 4,
	Finish = 5,
}

// ボイス再生状態
public enum STATE_VOICE_PLAY_OPERATION {
	Error = 0,
	Playing = 1,
	Loop = 2,
	Finish = 3,
}

// SE属性
public enum SeAttribute {
	Invalid = 0,
	Player = 1,
	Enemy = 2,
	System = 3,
	Environment = 4,
	/// <summary>
	/// Blank_05 to Blank_08 fill values 5 to 8, keeping StoryPartSe at 9 and Menu at 10.
	/// </summary>
	Blank_05 = 5,
	Blank_06 = 6,
	Blank_07 = 7,
	Blank_08 = 8,
	StoryPartSe = 9,
	Menu = 10,
	/// <summary>
	/// MAX_COUNT is 11 and counts every attribute, Invalid and the blanks included.
	/// </summary>
	MAX_COUNT = 11,
}

// システムボイスID
public enum SystemVoiceId {
	Bullet_Shot = 0,
	StartChargeEat = 1,
	GuardSuccess = 2,
	Damege_Light = 3,
	Damege_Midium = 4,
	Damege_Heavy = 5,
	Damege_UltraHeavy = 6,
	StaminaRunsOut = 7,
	Dead = 8,
	MissionRecover = 9,
	Recover = 10,
	Bullet_Empty = 11,
	MissionRetire = 12,
	MissionFaile = 13,
	NickOfTime = 14,
	LevelUp = 15,
	/// <summary>
	/// MAX is 16, the number of voice ids from 0 to 15.
	/// </summary>
	MAX = 16,
}

// SEタイプ
public enum TYPE_SE {
	System = 0,
	Environment = 1,
	Voice = 2,
	Max = 3,
}

// ボイスタイプ
public enum TYPE_VOICE {
	PlayerBattle = 0,
	PlayerTalk = 1,
	NpcBattle = 2,
	NpcTalk = 3,
	Menu = 4,
	/// <summary>
	/// MAX_COUNT is 5, the number of voice kinds above it.
	/// </summary>
	MAX_COUNT = 5,
}
