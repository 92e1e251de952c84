/*
 * Builds the party menu's column of tab buttons and moves a blinking highlight onto whichever tab
 * button is pressed. The constructor labels the buttons, hiding the leader skill button when
 * PARTY_TGS_2016 is set, and starts the highlight blinking while it is hidden. Each press
 * reparents the highlight under the pressed button.
 */
using UnityEngine;

/// <summary>
/// タブパネル表示.
/// </summary>
public class PartyMenuUiTabList : PartyMenuUiBase
{
	public const string NAME_BUTTON_MAKE = "ButtonMake";
	public const string NAME_BUTTON_SEARCH = "ButtonSearch";
	public const string NAME_BUTTON_LEADER_SKILL = "ButtonLeaderSkill";
	public const string NAME_BUTTON_SETTING = "ButtonSetting";

	public const string NAME_SELECT_EFFECT_IMAGE = "SelectEffect/Image";

	private GameObject select_effect_image;

	/// <summary>
	/// Blink settings passed to SimpleBlinkUIAnimation.StartBlink: the scale swings between 1.1 and
	/// 0.7 and the colour between white and yellow, with ANIMATION_TIME as the time argument.
	/// </summary>
	private const float ANIMATION_TIME = 0.8f;
	private readonly Vector2 animation_scale_1 = new Vector2(1.1f, 1.1f);
	private readonly Vector2 animation_scale_2 = new Vector2(0.7f, 0.7f);
	private readonly Color animation_color_1 = Color.white;
	private readonly Color animation_color_2 = Color.yellow;
	/// <summary>
	/// Offset applied after reparenting, which places the highlight 200 units to the left of the
	/// pressed button's anchor.
	/// </summary>
	private readonly Vector2 effect_position = new Vector2(-200f, 0f);

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_parent_gameobject">親ゲームオブジェクト</param>
	public PartyMenuUiTabList(GameObject _parent_gameobject)
		: base(_parent_gameobject)
	{
		make_button(NAME_BUTTON_MAKE, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartyFormation), "Text");
		make_button(NAME_BUTTON_SEARCH, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartyRecruit), "Text");
		//SoM実装.
		if (PartyOption.PARTY_TGS_2016)
		{
			Hide(NAME_BUTTON_LEADER_SKILL);
		}
		else
		{
			make_button(NAME_BUTTON_LEADER_SKILL, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuLeaderSkill), "Text");
		}
		
		make_button(NAME_BUTTON_SETTING, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartySetting), "Text");

		select_effect_image = get_gameobject(NAME_SELECT_EFFECT_IMAGE);
		// The highlight is optional; if the object is missing, the blink is never started and
		// set_cursor does nothing.
		if (null != select_effect_image)
		{
			SimpleBlinkUIAnimation sbuia = select_effect_image.gameObject.GetComponentWithAdd<SimpleBlinkUIAnimation>();
			sbuia.StartBlink(animation_scale_1, animation_scale_2, animation_color_1, animation_color_2, ANIMATION_TIME);
			// The blink component is started first and the object is then deactivated, so the
			// highlight stays hidden until a tab is pressed.
			select_effect_image.SetActive(false);
		}
	}

	/// <summary>
	/// パス取得.
	/// </summary>
	public override string PATH { get { return "TabList"; } }

	/// <summary>
	/// ボタンレスポンスオーバーライド.
	/// </summary>
	/// <param name="_common_button">参照ボタン</param>
	protected override void button_response(CommonButton _common_button)
	{
		// Every button press routed through the base class moves the highlight, and this class
		// adds no other reaction.
		set_cursor(_common_button);
	}

	/// <summary>
	/// カーソルセット.
	/// </summary>
	/// <param name="_common_button">参照ボタン</param>
	private void set_cursor(CommonButton _common_button)
	{
		if (null != select_effect_image)
		{
			// Reparenting makes the highlight follow the pressed button, so anchoredPosition is
			// measured from that button.
			select_effect_image.transform.SetParent(_common_button.transform);
			RectTransform rt = select_effect_image.GetComponent<RectTransform>();
			rt.anchoredPosition = effect_position;
			select_effect_image.SetActive(true);
		}
	}

	public override void AllShow()
	{
		base.AllShow();
		// Each show hides the highlight again, so no tab looks selected until one is pressed.
		select_effect_image.SetActive(false);
	}
}
