/*
 * Inspector-wired panel showing one skill slot between a top and a bottom text; ForgeWindow sets
 * both texts and the skill for ShowBonusArmsName, passing a null skill straight to the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeWindowElementBonusArmsSkill : MonoBehaviour {

	[SerializeField]
	private GameObject root_object;

	[SerializeField]
	private UIArmsSkill arms_skill;

	[SerializeField]
	private Text text_top;

	[SerializeField]
	private Text text_bottom;

	public void SetVisible (bool _is_visible)
	{
		root_object.SetActive (_is_visible);
	}


	public void SetArmsSkill (IEquipSkillData _skill_data)
	{
		arms_skill.ChangeSkill (_skill_data, null);
	}

	public void SetText (string _top, string _bottom)
	{
		text_top.text = _top;
		text_bottom.text = _bottom;
	}
}
