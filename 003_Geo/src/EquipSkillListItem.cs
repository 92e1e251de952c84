/*
 * One row of the equipped-skill list: it passes the skill data to its UIArmsSkill, and also to its
 * status icon when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;


public class EquipSkillListItem : MonoBehaviour
{


	//============================================================
	// メンバー変数.
	//============================================================
	[SerializeField]
	private UIArmsSkill ui_skill;
	[SerializeField]
	private EquipSkillStatusIcon status_icon;


	//============================================================
	// 変更処理.
	//============================================================
	public void SetData( IEquipSkillData _skill_data )
	{
		ui_skill.ChangeSkill( _skill_data );

		if (null != status_icon)
		{
			status_icon.Change( _skill_data );
		}
	}
}
