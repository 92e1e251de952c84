/*
 * Declares skill base categories, skill categories, skill effect kinds and learning states.
 */
using UnityEngine;

// スキル基本カテゴリ
public enum SkillBaseCategoryID {
	Invalid = 0,
	Blades = 1,
	Guns = 2,
	Passive = 3,
}

// スキルカテゴリ
public enum SkillCategoryID {
	Invalid = 0,
	ShortBlade = 1,
	BusterBlade = 2,
	BoostHammar = 3,
	Offense = 4,
	Defense = 5,
	Assist = 6,
	LongBlade = 7,
	/// <summary>
	/// Max is 8, one past LongBlade, so it counts every category including Invalid.
	/// </summary>
	Max = 8,
}

// スキルエフェクトタイプ
public enum SkillEffectType {
	AbyssDrive = 0,
	AbyssGear = 1,
}

// スキル習得状態
public enum SkillLearnState {
	Learnable = 0,
	Learned = 1,
	Equipped = 2,
	Impossible = 3,
}
