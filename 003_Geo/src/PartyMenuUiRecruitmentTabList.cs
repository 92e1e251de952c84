/*
 * Shows the tab strip with two buttons, one for recruiting and one for the recruitment list, whose
 * labels come from text data at construction. Showing and hiding only pass through to the base
 * class.
 */
using UnityEngine;

/// <summary>
/// マルチ募集メニュー 参加募集と参加募集リスト
/// </summary>
public class PartyMenuUiRecruitmentTabList : PartyMenuUiBase
{
	public const string NAME_BUTTON_RECRUIT = "ButtonRecruit";   // 参加募集
	public const string NAME_BUTTON_DISP_LIST = "ButtonDispList";   // 参加募集リスト

	public PartyMenuUiRecruitmentTabList(GameObject _parent_gameobject) : base(_parent_gameobject)
	{
		string recruitment = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuRecruitment);
		string recruitment_list = TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuRecruitPartyList);
		make_button(NAME_BUTTON_RECRUIT, recruitment, "Text");
		make_button(NAME_BUTTON_DISP_LIST, recruitment_list, "Text");
	}

	public override string PATH { get { return("Recruitment/TabListRecruitment"); } }

	/// <summary>
	/// Adds nothing to the base behaviour; the two buttons were already created in the constructor.
	/// </summary>
	public override void AllShow()
	{
		base.AllShow();
	}

	public override void AllHide()
	{
		base.AllHide();
	}
}
