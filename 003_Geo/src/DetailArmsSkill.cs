/*
 * Drives the skill section of an item detail window: it fills the skill buttons and the inherit
 * skill button from an item's skill data, and opens a skill detail window built from a prefab when
 * a button is clicked. The constructor must run first; in EquipChange mode it disables every
 * button and creates no detail window. Clicking a skill shows the window, fires the select
 * callback and disables all buttons; closing it fires the close callback and enables them again.
 * The inherit skill and item type from the last SetArmsSkill call are kept so OverwriteArmsSkill
 * can swap only the arms skills.
 */
using UnityEngine;
using WordsAndText;
using Geo.Common.GameParameter;

/// <summary>
/// 詳細アイテムウィンドウ > スキル要素
/// </summary>
public class DetailArmsSkill
{
	// スキル設定用ゲームオブジェクト
	private AttachDetailArmsSkill attach_skill = null;
	// 固有スキル
	private EquipSkill inherit_skill = null;
	// スキルを選択した時に発生するコールバック
	private System.Action select_action = null;
	// スキル詳細ウィンドウを閉じた時に発生するコールバック
	private System.Action close_action = null;
	// スキル詳細ウィンドウ
	private EquipSkillDetail skill_detail_window = null;
	// 表示種別
	private ItemDetailShowType show_type;

	// アイテム種別
	private ItemType item_type;

	// ======================================================================
	// プロパティ
	// ======================================================================
	// ボタン選択が無効になる表示種別が
	private bool is_disable_button_mode_type
	{
		// EquipChange is the only show type that blocks button input; both the constructor and
		// SetArmsSkill check it.
		get { return show_type == ItemDetailShowType.EquipChange; }
	}
	// ======================================================================
	// private 関数
	// ======================================================================
	/// <summary>
	/// 固有スキルのラベルテキストを設定する
	/// </summary>
	/// <param name="_item_type"></param>
	private void set_inherit_label_text(ItemType _item_type)
	{
		// With no label object there is nothing to update, so the method returns without reading
		// any text.
		if (attach_skill.InheritSkillLabel == null)
		{
			return;
		}
		string text ;
		if (_item_type == ItemType.AvatarUnique)
		{
			// アバターユニークの場合は別名
			text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.AvatarUniqueArmsSkill);
		}
		else
		{
			text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.InheritSkill);
		}
		attach_skill.InheritSkillLabel.text = text;
	}

	// ======================================================================
	// public 関数
	// ======================================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_attach_arms_skill"></param>
	/// <param name="_show_type"></param>
	public DetailArmsSkill(AttachDetailArmsSkill _attach_arms_skill
		, ItemDetailShowType _show_type)
	{
		// 現在の表示種別を設定
		show_type = _show_type;

		attach_skill = _attach_arms_skill;
		// In this mode the constructor returns before the detail window is created, so
		// skill_detail_window stays null and every method that checks it does nothing.
		if (is_disable_button_mode_type)
		{
			// 変更の場合ボタンは選択不可+表示
			for (int index = 0; index < attach_skill.SkillButton.Length; index++)
			{
				attach_skill.SkillButton[index].SetButtonUIType(EquipSkillButton.UIButtonType.Disable);
				attach_skill.SkillButton[index].SetEnable(false);
			}
			attach_skill.InheritSkillButton.SetButtonUIType(EquipSkillButton.UIButtonType.Disable);
			attach_skill.InheritSkillButton.SetEnable(false);
			return;
		}

		// The detail window is built only when both the prefab and its parent are assigned;
		// otherwise a click still fires select_action and disables the buttons, but no window
		// appears.
		if(attach_skill.PrefabEquipSkillDetail != null && attach_skill.SkillDetailHierarchy != null)
		{
			// スキルボタンをクリアする
			for (int index = 0; index < attach_skill.SkillButton.Length; index++)
			{
				// Clearing here leaves every button empty until SetArmsSkill fills it.
				attach_skill.SkillButton[index].ChangeSkill(null, null);
			}
			attach_skill.InheritSkillButton.ChangeSkill(null, null);

			// スキル詳細ウィンドウのロードで説明テキスト表示が遅いのが起動時に分かった為直接に変更
			GameObject instantiate_object = (GameObject)MonoBehaviour.Instantiate(attach_skill.PrefabEquipSkillDetail);
			// Passing false keeps the prefab's local layout under the new parent instead of
			// preserving its world position.
			instantiate_object.transform.SetParent(attach_skill.SkillDetailHierarchy, false);
			instantiate_object.transform.localPosition = Vector2.zero;

			// スキル詳細ウィンドウ
			skill_detail_window = instantiate_object.GetComponent<EquipSkillDetail>();

			// スキル詳細ウィンドウ初期化
			skill_detail_window.InitalizeCreated();

			// コールバック
			skill_detail_window.SetCallbackClose(callback_close_skill_detail);
		}
	}

	/// <summary>
	/// 装備スキルを一色に設定
	/// </summary>
	/// <param name="_item_param"></param>
	public void SetArmsSkill(InventoryItemParameter _item_param)
	{
		// A missing item or skill collection leaves the buttons as they were rather than clearing
		// them.
		if (_item_param == null) return;
		// アイテムパラメータからスキル配列を取得する
		ArmsSkillCollection armsSkillCollection = _item_param.armsSkillCollection;
		if (armsSkillCollection == null) return;

		SetArmsSkill(armsSkillCollection.armsSkills,
			armsSkillCollection.specialSkill,
			_item_param.itemType);
	}

	public void SetArmsSkill(EquipSkill[] _array_skill
	, EquipSkill _inherit_skill
	, ItemType _item_type)
	{
		// Buttons past the skill count are cleared and get no click callback; skills past the
		// button count are never shown. Example: four buttons and two skills fill buttons 0 and 1
		// and clear buttons 2 and 3.
		int localArmsSkillButtonsSize= attach_skill.SkillButton.Length;
		int localArrayArmsSkillSize = _array_skill.Length;

		// スキル緒設定
		for (var index = 0; index < localArmsSkillButtonsSize; index++)
		{
			if (index >= localArrayArmsSkillSize)
			{
				attach_skill.SkillButton[index].ChangeSkill(null, null);
				continue;
			}

			attach_skill.SkillButton[index].ChangeSkill(_array_skill[index] ,_array_skill[index].skillData, null);
			attach_skill.SkillButton[index].SetCallbackEvent(callback_show_skill_detail, null, null);
		}

		// 固有武器スキル
		inherit_skill = _inherit_skill;
		// A null inherit skill clears the button, so a later click on it registers nothing new.
		if (null != attach_skill.InheritSkillButton)
		{
			if (_inherit_skill == null) {
				attach_skill.InheritSkillButton.ChangeSkill(null, null);
			}
			else {
				attach_skill.InheritSkillButton.ChangeSkill(_inherit_skill
		, _inherit_skill.skillData
		, null);
				attach_skill.InheritSkillButton.SetCallbackEvent(callback_show_skill_detail, null, null);
			}
		}

		// メッセージ表示はスキルを一つも持たない場合のみ表示する
		// スロット数が０出ない場合またはユニークスキルが存在する場合はメッセージを表示させない
		if (null != attach_skill.MessageText)
		{
			// The message needs both conditions. Example: zero arms skills but an inherit skill
			// gives false, so the message is hidden.
			bool visible = (_inherit_skill == null && localArrayArmsSkillSize == 0);
			if (visible)
			{
				attach_skill.MessageText.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.HasNotArmsSkill);
			}
			attach_skill.MessageText.gameObject.SetActive(visible);
		}


		// 武器ユニークの場合は別名
		set_inherit_label_text(_item_type);

		// 現在の装備品種別記憶用
		item_type = _item_type;

		// 値変更時は裏側になる為表示しない
		if (null != skill_detail_window) {
			// This reset also runs in EquipChange mode, but there the window is null and the check
			// skips it.
			skill_detail_window.Init ();
		}

		// Returning here keeps the buttons disabled as the constructor left them.
		if (is_disable_button_mode_type)
		{
			return;
		}
		// ボタンを有効にする
		SetButtonEnable(true);
	}
	/// <summary>
	/// 装備スキルの上書き
	/// </summary>
	/// <param name="_array_skill">上書きする武装スキル配列</param>
	public void OverwriteArmsSkill (EquipSkill[] _array_skill) {
		// 固有スキルはそのままで武装スキル配列のみ変更する
		SetArmsSkill (_array_skill
			, inherit_skill
			, item_type);
	}

	/// <summary>
	/// スキルを選択した（クリック時）と詳細ウィンドウを閉じた時のコールバックを設定
	/// </summary>
	/// <param name="_select_action"></param>
	/// <param name="_close_action"></param>
	public void SetCallback(System.Action _select_action, System.Action _close_action)
	{
		select_action = _select_action;
		close_action = _close_action;
	}

	/// <summary>
	/// Moves the existing detail window under another parent at its local origin; it does nothing
	/// before the window exists or when the parent is null.
	/// </summary>
	public void SetArmsSkillWindowHierarchy(Transform _parent)
	{
		if(null == skill_detail_window || null == _parent)
		{
			return;
		}
		
		skill_detail_window.transform.SetParent(_parent, false);
		skill_detail_window.transform.localPosition = Vector2.zero;
	}

	/// <summary>
	/// スキル概要をクリックした時のコールバック
	/// </summary>
	/// <param name="_skill"></param>
	/// <param name="_skill_data"></param>
	private void callback_show_skill_detail(EquipSkill _skill , IEquipSkillData _skill_data)
	{
		if (null != skill_detail_window) {
			// Shows the clicked skill in the shared window; the window's own data comes from
			// _skill only, not from _skill_data.
			skill_detail_window.Show(_skill);
		}
		if (null != select_action) {
			select_action();
		}
		// Disabling every button stops a second skill from opening until
		// callback_close_skill_detail enables them again.
		SetButtonEnable(false);
	}
	/// <summary>
	/// スキル詳細ウィンドウを閉じた時のコールバック
	/// </summary>
	private void callback_close_skill_detail()
	{
		if(null != close_action)
		{
			close_action();
		}
		// This runs whenever the window reports a close, even in a show type that otherwise keeps
		// buttons disabled.
		SetButtonEnable(true);
	}



	// ======================================================================
	// UI操作
	// ======================================================================
	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="_visible"></param>
	public void SetVisible(bool _visible)
	{
		// Showing the section also clears any button selection left from an earlier display.
		attach_skill.RootTransform.gameObject.SetActive(_visible);
		if(_visible)
		{
			// 表示した時に選択状態を解除する
			SetDeselectImmediate();
		}
	}
	/// <summary>
	/// 固有スキル表示設定
	/// </summary>
	/// <param name="_visible"></param>
	public void SetInheritSkillVisible(bool _visible)
	{
		// The button's parent object is toggled, not the button itself, so everything grouped
		// under that parent hides with it.
		attach_skill.InheritSkillButton.transform.parent.gameObject.SetActive(_visible);
	}
	/// <summary>
	/// 選択解除
	/// </summary>
	public void SetDeselectImmediate()
	{
		int trans_size = attach_skill.SkillButton.Length;
		for (int index = 0; index < trans_size; index++)
		{
			EquipSkillButton button = attach_skill.SkillButton[index];
			button.DeselectImmediate();
		}
		attach_skill.InheritSkillButton.DeselectImmediate();
	}

	/// <summary>
	/// ボタン操作のフラグ
	/// </summary>
	/// <param name="_enable"></param>
	public void SetButtonEnable(bool _enable)
	{
		int trans_size = attach_skill.SkillButton.Length;
		for (int index = 0; index < trans_size; index++)
		{
			EquipSkillButton button = attach_skill.SkillButton[index];
			button.SetEnable(_enable);
		}
		attach_skill.InheritSkillButton.SetEnable(_enable);
	}

	/// <summary>
	/// スキル詳細表示ウィンドウの即時表示時に初期化
	/// </summary>
	public void HideImmediateSkillWindow()
	{
		if (null != skill_detail_window)
		{
			// This is the same reset SetArmsSkill performs after a data change, exposed for
			// callers that need the window hidden at once.
			skill_detail_window.Init();
		}
	}
}
