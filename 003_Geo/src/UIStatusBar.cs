/*
 * Shows the player's name, level and credit in the status bar under the main menu and slides the
 * bar down into place. Awake pins the bar to the top-center anchor, builds one reusable slide
 * animation that ends at that spot, and fills the texts. StartCutIn refreshes the values and
 * replays the animation. If the bar object is missing, Awake stops early and later calls leave the
 * display alone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニュー画面上部のステータスバー（名前・レベル・クレジット）.
/// メインメニューが作り、画面上端から滑り込む演出で表示する.
/// </summary>
public class UIStatusBar : SingletonDeletableMonoBehaviour<UIStatusBar>
{
	const string path_root_obj = "MainMenu/StatusBar";
	const string path_name = "Name/Text";
	const string path_level = "Level/Text";
	const string path_credit = "Credit/Text";

	/// <summary> 演出時間 </summary>
	const float animation_time = 0.14f;
	/// <summary> 演出開始位置（上にずらす量） </summary>
	const float animation_start_vertical_pos = 160.0f;

	GameObject obj_root;
	Text text_name;
	Text text_level;
	Text text_credit;

	ParamUIAnimation param_anim = new ParamUIAnimation();
	UIAnimationController ctr_anim;

	void Awake()
	{
		SetParent("MainMenuManager");

		obj_root = UIManager.FindChildObject(path_root_obj);
		if (null == obj_root)
		{
			return;
		}

		// Set before base_pos is read below, so the animation ends at the top-center anchor
		// position.
		obj_root.GetComponent<RectTransform>().anchoredPosition =
			UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Top);

		ctr_anim = obj_root.GetComponentWithAdd<UIAnimationController>();
		param_anim.SetAnimationTime(animation_time);
		var base_pos = obj_root.GetComponent<RectTransform>().anchoredPosition;
		var start_pos = base_pos;
		// Example: if the anchor position is y = 0, the slide starts at y = 160, above the final
		// place, and decelerates down to 0 over 0.14 seconds.
		start_pos.y += animation_start_vertical_pos;
		param_anim.SetTranslateAnimation(start_pos, base_pos, InterpolationType.Decelerate);

		text_name = get_text(path_name);
		text_level = get_text(path_level);
		text_credit = get_text(path_credit);

		refresh();
	}

	/// <summary> 演出開始 </summary>
	public void StartCutIn()
	{
		if (null == ctr_anim)
		{
			return;
		}
		// Values are read again on every cut-in, so changes made while the bar was hidden show
		// when it slides in.
		refresh();
		ctr_anim.RunAnimation(param_anim);
	}

	/// <summary> 表示を今の値にする </summary>
	void refresh()
	{
		if (null != text_name)
		{
			text_name.text = SingletonMonoBehaviour<GameManager>.Instance.charaParam.Name;
		}
		if (null != text_level)
		{
			text_level.text = SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentLevel.ToString();
		}
		// Credit goes through the public method, which can also be called on its own to refresh
		// only the credit.
		UIRefreshTaldavexCredit();
	}

	/// <summary> クレジット表示の更新 </summary>
	public void UIRefreshTaldavexCredit()
	{
		if (null != text_credit)
		{
			text_credit.text = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit.ToString();
		}
	}

	Text get_text(string _path_child)
	{
		// Paths are relative to the bar root, not the UI root.
		Transform child = obj_root.transform.Find(_path_child);
		return (null != child) ? child.GetComponent<Text>() : null;
	}
}
