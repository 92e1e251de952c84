/*
 * Declares mission success kinds, mission text kinds, the game's scene ids and the staying-field
 * kinds, each with fixed numeric values.
 */
using UnityEngine;

// ミッション成功タイプ
public enum MissionSuccessType {
	None = 0,
	EnemySubjugation = 1,
	Tutorial = 2,
	NPC = 3,
}

// ミッションテキストタイプ
public enum MissionTextType {
	Start = 0,
	Success = 1,
	Failure = 2,
	OrderClear = 3,
	OrderFailure = 4,
	/// <summary>
	/// Max is 5, the count of text kinds from Start to OrderFailure.
	/// </summary>
	Max = 5,
}

// シーン
public enum Scenes {
	Invalid = 0,
	Startup = 1,
	Movie = 2,
	WebLogin = 3,
	Title = 4,
	ResourceDownload = 5,
	Briefing = 6,
	Field3D = 7,
	CharaSelect = 8,
	CharaSelect2 = 9,
	Result = 10,
	Empty = 11,
	/// <summary>
	/// MAX is 12, one past Empty, so it counts every scene including Invalid.
	/// </summary>
	MAX = 12,
}

// 滞在フィールドタイプ
public enum StayingFieldType {
	City = 0,
	BattleField = 1,
	NotStaying = 2,
}
