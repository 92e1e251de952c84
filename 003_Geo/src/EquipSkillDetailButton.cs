/*
 * Sub-skill button used by the detail popup. Show passes the skill data, with null as the first
 * argument, to the base ChangeSkill and updates the status icon; Hide clears the button with
 * ChangeSkill(null, null).
 */
using UnityEngine;
using UnityEngine.UI;


public class EquipSkillDetailButton : EquipSkillButton
{


	//================================================================================
	// メンバ.
	//================================================================================
	[SerializeField]
	private EquipSkillStatusIcon status_icon;


	//================================================================================
	// 初期化処理.
	//================================================================================
	public void Show(IEquipSkillData _skill_data)
	{
		ChangeSkill(null, _skill_data);
		status_icon.Change( _skill_data );
	}


	public void Hide()
	{
		ChangeSkill(null, null);
	}
}
