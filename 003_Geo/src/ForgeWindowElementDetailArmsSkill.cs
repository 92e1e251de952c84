/*
 * Inspector-wired panel with one skill slot and a message text; ForgeWindow fills both for
 * ShowDetailArmsSkill and toggles the root with SetVisible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeWindowElementDetailArmsSkill : MonoBehaviour {

	[SerializeField]
	private GameObject root_object;

	[SerializeField]
	private UIArmsSkill arms_skill;

	[SerializeField]
	private Text text_message;

	public void SetVisible (bool _is_visible)
	{
		root_object.SetActive (_is_visible);
	}


	public void SetArmsSkill (IEquipSkillData _skill_data)
	{
		arms_skill.ChangeSkill (_skill_data, null);
	}

	public void SetText (string _message)
	{
		text_message.text = _message;
	}
}
