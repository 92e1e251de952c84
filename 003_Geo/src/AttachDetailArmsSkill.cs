/*
 * Serializable set of inspector references for an arms skill detail view: a detail prefab and
 * where it is placed, a root rect, an inherit skill button and label, a message text and four
 * skill buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class AttachDetailArmsSkill{

	private const int MAX_SKILL_BUTTON = 4;		// スキルボタンの最大数

	public GameObject PrefabEquipSkillDetail;	// スキル詳細プレファブ

	public Transform SkillDetailHierarchy;		// スキル詳細配置位置

	public RectTransform RootTransform;			// スキルトランスフォーム

	public EquipSkillButton InheritSkillButton;	// 特殊スキルボタンクラス

	public Text InheritSkillLabel;				// 特殊スキル表記

	public Text MessageText;					// スキル習得条件表記

	public EquipSkillButton[] SkillButton = new EquipSkillButton[MAX_SKILL_BUTTON];	// スキルボタンクラス配列
}
