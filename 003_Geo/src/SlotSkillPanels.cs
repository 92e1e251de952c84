/*
 * Drives the six skill slot buttons of the slot configuration screen for one page (blade, gun or
 * city) at a time. SetSlotIcon(page, state) loads that page's saved layout from PlayerPrefsManager
 * into a per-page dictionary and pushes each entry through SetSlotIcon(skill, parameter), which
 * draws the icon and panel name. It then clears isChangedSlot. Edits made through ChangeSlotIcon
 * update both the icons and that same dictionary, which Save writes back and Reset replaces with
 * reset data. Pressing a slot disables every slot and hands its index to
 * SlotConfigMenuManager.SelectSkillPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

using Geo.Common;

/// <summary>
/// スキルスロット画面のスキルパネルを管理
/// </summary>
public class SlotSkillPanels
{
	//========================================================================================
	//定数
	//========================================================================================
	/// <summary>
	/// オブジェクトへのパス
	/// </summary>
	private const string PATH_ROOT = "Panel/SkillPanels";
	/// <summary>
	/// スキルボタンの名前
	/// </summary>
	private const string NAME_BUTTON = "slot_";
	/// <summary>
	/// ページボタンの名前
	/// </summary>
	private const string NAME_SPRITE_PAGE = "skill_page_btn_0";
	/// <summary>
	/// 最大のボタン数
	/// </summary>
	private const int MAX_SKILL_BUTTON = 6;



	//========================================================================================
	//メンバ
	//========================================================================================
	/// <summary>
	/// オブジェクト
	/// </summary>
	private GameObject game_object = null;
	/// <summary>
	/// スキルアイコンの配列
	/// </summary>
	private SlotIcon[] array_slot_icons = null;
	/// <summary>
	/// スロットの配列
	/// </summary>
	private CommonButton[] array_buttons = null;
	/// <summary>
	/// スキルボタン集合（刃）
	/// </summary>
	private Dictionary<UIBtlSpritesManager.Skill, ActionButtons.ACTION_BUTTONS> 
		dic_blades_skill = null;
	/// <summary>
	/// スキルボタン集合（機関銃）
	/// </summary>
	private Dictionary<UIBtlSpritesManager.Skill, ActionButtons.ACTION_BUTTONS> 
		dic_guns_skill = null;
	/// <summary>
	/// スキルボタン集合（街エモート）
	/// </summary>
	private Dictionary<ActionButtons.ACTION_BUTTONS, int>
		dic_emotion_panel = null;
	/// <summary>
	/// カレントページタイプ
	/// </summary>
	private UIBtlSpritesManager.PageType current_page_type =
		UIBtlSpritesManager.PageType.MAX;
	/// <summary>
	/// スキルパネル名
	/// </summary>
	private SlotPanelName slot_panel_name = null;
	/// <summary>
	/// 数値を見せるか
	/// </summary>
	private bool is_show_number = false;



	//========================================================================================
	//プロパティ
	//========================================================================================
	/// <summary>
	/// スロットに変更があるか
	/// </summary>
	public bool isChangedSlot { get; private set; }



	//========================================================================================
	//メソッド
	//========================================================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SlotSkillPanels()
	{
		//親オブジェクト
		game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject(
			PATH_ROOT);

		//スロットパネル
		array_slot_icons = new SlotIcon[MAX_SKILL_BUTTON];
		// Both arrays have MAX_SKILL_BUTTON entries. Slot i is the child named NAME_BUTTON plus i
		// and stands for the Skill value i, so later loops index either array with the same i.
		array_buttons = new CommonButton[MAX_SKILL_BUTTON];
		for(int i = 0; i < MAX_SKILL_BUTTON; ++i)
		{
			GameObject target_button = find_child_object(NAME_BUTTON + i);

			//スキルアイコン
			SlotIcon target_slot_icon = new SlotIcon(target_button, 
				(UIBtlSpritesManager.Skill)i);
			array_slot_icons[i] = target_slot_icon;

			//ボタン
			CommonButton target_common_button = target_button.GetComponent<CommonButton>();
			array_buttons[i] = target_common_button;
		}

		//スキルパネル名
		slot_panel_name = new SlotPanelName();
	}

	/// <summary>
	/// 指定した子供を返す
	/// </summary>
	private GameObject find_child_object(string _path)
	{
		// Transform.Find takes a path relative to the panel root; a missing child yields null
		// instead of throwing.
		Transform target_object = game_object.transform.Find(_path);
		if(null == target_object)
		{
			return null;
		}
		return target_object.gameObject;
	}

	/// <summary>
	/// スキルをスロットに設定する
	/// </summary>
	public void SetSlotIcon(UIBtlSpritesManager.Skill _skill, SlotIconParameter _parameter)
	{
		// A null parameter is ignored entirely, so the slot's icon and saved data stay unchanged.
		if(null == _parameter)
		{
			return;
		}

		// Skill values map directly to slot indexes; any value outside 0 to 5 is dropped before
		// either array is touched.
		int index = (int)_skill;
		if(index < 0 || index >= array_slot_icons.Length)
		{
			return;
		}
		
		//アイコン
		array_slot_icons[index].SetIcon(_parameter);
		
		//スキルパネル名
		slot_panel_name.SetSkillPanel(_skill, _parameter);

		//セーブ用情報
		switch(_parameter.pageType)
		{
		// Saved data is routed by the parameter's own page type, not by current_page_type. Each
		// page's dictionary is only assigned by that page's loader, so a parameter of a page can
		// be stored only after that page has been loaded.
		case UIBtlSpritesManager.PageType.BLADE:
		{
			// Only skills already present in the loaded dictionary are updated. An unknown skill
			// returns after the icon has been drawn, but the slot is not marked as changed.
			if(dic_blades_skill.ContainsKey(_skill) == false)
			{
				return;
			}
			dic_blades_skill[_skill] = _parameter.actionButtons;
			break;
		}
		case UIBtlSpritesManager.PageType.GUN:
		{
			if(dic_guns_skill.ContainsKey(_skill) == false)
			{
				return;
			}
			dic_guns_skill[_skill] = _parameter.actionButtons;
			break;
		}
		case UIBtlSpritesManager.PageType.CITY:
		{
			// City slots are keyed by the action button that the button config assigns to this
			// skill, and they store the emotion id rather than the action.
			ActionButtons.ACTION_BUTTONS action_button = SingletonMonoBehaviour<GameManager>.
				Instance.buttonConfig.actionButtons.GetActionButton(
				_skill, UIBtlSpritesManager.PageType.CITY);
			if(dic_emotion_panel.ContainsKey(action_button) == false)
			{
				return;
			}
			dic_emotion_panel[action_button] = _parameter.emotionId;
			break;
		}
		// Parameters of any other page type change only the display, not the saved data or
		// isChangedSlot.
		default:
			return;
		}

		//変更あり
		isChangedSlot = true;
	}

	/// <summary>
	/// アイコンを変更する
	/// </summary>
	public UIBtlSpritesManager.Skill ChangeSlotIcon
		(UIBtlSpritesManager.Skill _skill, SlotIconParameter _parameter)
	{
		// Swaps slot contents. The slot already holding an equal parameter receives the parameter
		// currently at _skill, and _skill receives _parameter. Example: slot 1 shows A and slot 4
		// shows B; ChangeSlotIcon(slot 1, B) finds B at 4, sets slot 4 to A and slot 1 to B, and
		// returns slot 4.
		int index = (int)_skill;
		if(index < 0 || index >= array_slot_icons.Length)
		{
			return UIBtlSpritesManager.Skill.INVALID;
		}

		//_parameterと一致するスキルを探す
		UIBtlSpritesManager.Skill dest_skill = UIBtlSpritesManager.Skill.INVALID;
		// Scans from slot 0 and stops at the first slot whose parameter IsEqual to _parameter;
		// empty slots are skipped.
		for(int i = 0; i < array_buttons.Length; ++i)
		{
			SlotIcon slot_icon = array_slot_icons[i];
			if(null == slot_icon.slotIconParameter)
			{
				continue;
			}

			if(slot_icon.slotIconParameter.IsEqual(_parameter) == false)
			{
				continue;
			}

			dest_skill = (UIBtlSpritesManager.Skill)i;
			break;
		}

		//素材が見つからなかった
		if(dest_skill == UIBtlSpritesManager.Skill.INVALID)
		{
			// If no slot holds _parameter, nothing changes, and INVALID tells the caller that no
			// swap happened.
			return UIBtlSpritesManager.Skill.INVALID;
		}

		//素材を移行
		SetSlotIcon(dest_skill, array_slot_icons[index].slotIconParameter);
		// Runs after the destination has already taken the old parameter of this slot, which was
		// read before this call replaces it.
		SetSlotIcon(_skill, _parameter);

		//変更あり
		isChangedSlot = true;

		//移行先
		return dest_skill;
	}

	/// <summary>
	/// ページ情報を反映
	/// </summary>
	public void SetSlotIcon(UIBtlSpritesManager.PageType _page_type,
		SlotConfigMenuManager.State _state)
	{
		// Recorded before loading so that Save, Reset and set_number_visible act on this page. An
		// unsupported type is still recorded, but it loads nothing and leaves isChangedSlot as it
		// was.
		current_page_type = _page_type;
		switch(_page_type)
		{
		case UIBtlSpritesManager.PageType.BLADE:
		{
			// Each loader re-reads the saved data for the controlling player, replacing the page
			// dictionary and redrawing the slots. Its SetSlotIcon calls set isChangedSlot, and the
			// end of this method clears it, so a freshly loaded page counts as unchanged.
			set_blades_icon();
			break;
		}	
		case UIBtlSpritesManager.PageType.GUN:
		{
			set_guns_icon();
			break;
		}	
		case UIBtlSpritesManager.PageType.CITY:
		{
			set_city_icon();
			break;
		}
		default:
			return;
		}

		//位置と数値表示
		RefreshPos(_state);

		//変更なしに切り替え
		isChangedSlot = false;
	}

	/// <summary>
	/// フレーム修正
	/// </summary>
	public void RefreshPos(SlotConfigMenuManager.State _state)
	{
		// Passes each button's current local position, together with the state, to the name panel
		// for that skill.
		for(int i = 0; i < MAX_SKILL_BUTTON; ++i)
		{
			CommonButton button = array_buttons[i];
			slot_panel_name.SetPos((UIBtlSpritesManager.Skill)i, 
				button.transform.localPosition, _state);
		}

		//数値表示
		set_number_visible();
	}

	/// <summary>
	/// 刃アイコンを設定
	/// </summary>
	private void set_blades_icon()
	{
		//スロットの中身を更新
		Singleton<PlayerPrefsManager>.Instance.InitArmsSlot
			(GameParameter.ArmsModeType.Blades,
			SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId, out dic_blades_skill);
		for(int i = 0; i < MAX_SKILL_BUTTON; ++i)
		{
			UIBtlSpritesManager.Skill skill = (UIBtlSpritesManager.Skill)i;
			ActionButtons.ACTION_BUTTONS action_button;
			// Slots with no saved entry are skipped and keep whatever icon they showed before.
			if(false == dic_blades_skill.TryGetValue(skill, out action_button))
			{
				continue;
			}
			// Blade icons take their icon type from the action button itself, through
			// ACTION_BUTTONS2ActionType.
			SlotIconParameter parameter = SlotIconParameter.CreateForAction
				(action_button, UIBtlSpritesManager.ACTION_BUTTONS2ActionType(action_button),
				UIBtlSpritesManager.PageType.BLADE);
			SetSlotIcon(skill, parameter);
		}
	}

	/// <summary>
	/// 機関銃アイコンを設定
	/// </summary>
	private void set_guns_icon()
	{
		//データを更新
		Singleton<PlayerPrefsManager>.Instance.InitArmsSlot
			(GameParameter.ArmsModeType.Guns, 
			SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId, out dic_guns_skill);
		for(int i = 0; i < MAX_SKILL_BUTTON; ++i)
		{
			UIBtlSpritesManager.Skill skill = (UIBtlSpritesManager.Skill)i;
			ActionButtons.ACTION_BUTTONS action_button;
			if(false == dic_guns_skill.TryGetValue(skill, out action_button))
			{
				continue;
			}
			set_guns_icon(skill, action_button);
		}
	}

	/// <summary>
	/// Chooses between a plain action icon and a bullet icon. GunUnique, Dodge and Jump get an
	/// action type. Aim gets a new GunParam marked AIM, and the two shot buttons get the currently
	/// equipped main (true) or sub (false) bullet.
	/// </summary>
	private void set_guns_icon(UIBtlSpritesManager.Skill _skill, ActionButtons.ACTION_BUTTONS _action)
	{
		//弾情報
		GunParam gun_param = null;

		//アイコンの種類を割り当てる
		UIBtlSpritesManager.ActionType action_type = UIBtlSpritesManager.ActionType.MAX;
		switch(_action)
		{
		case ActionButtons.ACTION_BUTTONS.GunUnique:
			action_type = UIBtlSpritesManager.ActionType.SPECIAL;
			break;
		case ActionButtons.ACTION_BUTTONS.Dodge:
			action_type = UIBtlSpritesManager.ActionType.DASH;
			break;
		case ActionButtons.ACTION_BUTTONS.Jump:
			action_type = UIBtlSpritesManager.ActionType.JUMP;
			break;
		case ActionButtons.ACTION_BUTTONS.Aim:
			gun_param = new GunParam();
			gun_param.Bullet = UIBtlSpritesManager.BulletType.AIM;
			break;
		case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
			gun_param = SingletonMonoBehaviour<GameManager>.
				Instance.GetCurrentEquipBulletUIParam(true);
			break;
		case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
			gun_param = SingletonMonoBehaviour<GameManager>.
				Instance.GetCurrentEquipBulletUIParam(false);
			break;
		// Any other action draws nothing, so that slot keeps its previous icon.
		default:
			//ありえないパターン
			return;
		}

		//パラメータを追加する
		SlotIconParameter parameter = null;
		// A GunParam takes priority. If the equipped-bullet lookup yields null, the action path is
		// taken with action_type still MAX.
		if(null != gun_param)
		{
			parameter = SlotIconParameter.CreateForGun(_action, gun_param);
		}
		else
		{
			parameter = SlotIconParameter.CreateForAction(
				_action, action_type, UIBtlSpritesManager.PageType.GUN);
		}
		SetSlotIcon(_skill, parameter);
	}

	/// <summary>
	/// 街エモートアイコンを設定
	/// </summary>
	private void set_city_icon()
	{
		//街エモートアイコンを更新
		Singleton<PlayerPrefsManager>.Instance.InitEmotionSlot(
			SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId, out dic_emotion_panel);

		// City slots are driven by the button config rather than by the saved dictionary, so each
		// slot gets its action button first.
		for(int i = 0; i < MAX_SKILL_BUTTON; ++i)
		{
			UIBtlSpritesManager.Skill skill = (UIBtlSpritesManager.Skill)i;
			ActionButtons.ACTION_BUTTONS action_button = SingletonMonoBehaviour<GameManager>.
				Instance.buttonConfig.actionButtons.GetActionButton(
				skill, UIBtlSpritesManager.PageType.CITY);

			//ページ情報作成
			int player_emotion_id = 0;
			SlotIconParameter parameter = null;
			switch(action_button)
			{
			// Jump and the talk buttons get fixed icons and need no saved entry; both talk states
			// are drawn with TALK_OFF.
			case ActionButtons.ACTION_BUTTONS.Jump:
				//ジャンプアイコン
				parameter = SlotIconParameter.CreateForAction
					(action_button, UIBtlSpritesManager.ACTION_BUTTONS2ActionType(action_button),
					UIBtlSpritesManager.PageType.CITY);
				break;
			case ActionButtons.ACTION_BUTTONS.TalkOff:
			case ActionButtons.ACTION_BUTTONS.TalkOn:
				//吹き出しアイコン
				parameter = SlotIconParameter.CreateForTalk
					(action_button, UIBtlSpritesManager.TalkType.TALK_OFF);
				break;
			// Other buttons show the saved emotion id; a button with no entry is skipped and keeps
			// its previous icon.
			default:
				//エモートアイコン
				if(false == dic_emotion_panel.TryGetValue(action_button, out player_emotion_id))
				{
					continue;
				}
				parameter = SlotIconParameter.CreateForEmotion
					(action_button, player_emotion_id);
				break;
			}

			//アイコン反映
			SetSlotIcon(skill, parameter);
		}
	}

	/// <summary>
	/// 「数値」を見せるか
	/// </summary>
	private void set_number_visible()
	{
		// Acts only on the city page, and only once SetVisibleNumberAll has been called. It then
		// hides the number on Jump and talk slots and leaves the other slots as
		// SetVisibleNumberAll set them.
		if(current_page_type != UIBtlSpritesManager.PageType.CITY)
		{
			return;
		}

		if(is_show_number == false)
		{
			return;
		}

		for(int i = 0; i < MAX_SKILL_BUTTON; ++i)
		{
			UIBtlSpritesManager.Skill skill = (UIBtlSpritesManager.Skill)i;

			ActionButtons.ACTION_BUTTONS action_button = SingletonMonoBehaviour<GameManager>.
				Instance.buttonConfig.actionButtons.GetActionButton(
				skill, UIBtlSpritesManager.PageType.CITY);
			switch(action_button)
			{
			case ActionButtons.ACTION_BUTTONS.TalkOff:
			case ActionButtons.ACTION_BUTTONS.TalkOn:
			case ActionButtons.ACTION_BUTTONS.Jump:
				//吹き出し、ジャンプなら「数値」表示をけす
				slot_panel_name.SetVisibleNumber(skill, false);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// ボタンの応答を設定する
	/// </summary>
	public void SetButtonResponseAll(bool _enable)
	{
		// When enabling, slots whose icons are transparent stay unresponsive. Each slot's
		// transparency is reapplied unchanged.
		for(int i = 0; i < array_buttons.Length; ++i)
		{
			bool is_transparent = array_slot_icons[i].isTransparent;
			set_button_active((UIBtlSpritesManager.Skill)i, _enable, is_transparent);
		}
	}

	/// <summary>
	/// ボタンの応答をセットする
	/// </summary>
	private void set_button_active(UIBtlSpritesManager.Skill _skill, bool _active, bool _is_transparent)
	{
		int index = (int)_skill;
		if(index < 0 || index >= array_buttons.Length)
		{
			return;
		}

		CommonButton target_button = array_buttons[index];
		// A transparent slot never gets a response, even when _active is true.
		if(_active && _is_transparent)
		{
			//透過している時点では無効にしておく
			_active = false;
		}
		if(_active)
		{
			// The slot index is passed through so on_button_response knows which slot was pressed.
			target_button.SetResponse(on_button_response, index);
		}
		else
		{
			target_button.SetNonResponse();
		}
		array_slot_icons[index].SetTransparent(_is_transparent);
	}

	/// <summary>
	/// ボタンコールバック
	/// </summary>
	private void on_button_response(int _index)
	{
		// All slots are disabled before the index is handed over, so further presses are ignored
		// until something re-enables them.
		if(_index < 0 || _index >= array_buttons.Length)
		{
			return;
		}

		//反応を切る
		SetButtonResponseAll(false);

		//パネル選択励起
		SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SelectSkillPanel(_index);

		//SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset(SlotConfigMenuManager.State _state)
	{
		// Overwrites the saved layout of the current page with its reset data, then reloads it so
		// that the icons and dictionary match and isChangedSlot is cleared. Before any page has
		// been loaded, the method does nothing.
		int control_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
		switch(current_page_type)
		{
		case UIBtlSpritesManager.PageType.BLADE:
		{
			Singleton<PlayerPrefsManager>.Instance.SaveResetArmsSlot(
				GameParameter.ArmsModeType.Blades, control_player_id);
			break;
		}
		case UIBtlSpritesManager.PageType.GUN:
		{
			Singleton<PlayerPrefsManager>.Instance.SaveResetArmsSlot(
				GameParameter.ArmsModeType.Guns, control_player_id);
			break;
		}		
		case UIBtlSpritesManager.PageType.CITY:
		{
			Singleton<PlayerPrefsManager>.Instance.SaveResetEmotionSlot(control_player_id);
			break;
		}
		default:
			return;
		}

		SetSlotIcon(current_page_type, _state);
	}

	/// <summary>
	/// 変更を保存をする
	/// </summary>
	public void Save()
	{
		// Writes only the dictionary of the page currently shown; dictionaries of other pages are
		// not written here.
		int control_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
		switch(current_page_type)
		{
		case UIBtlSpritesManager.PageType.BLADE:
		{
			Singleton<PlayerPrefsManager>.Instance.SaveArmsSlot(
				GameParameter.ArmsModeType.Blades, control_player_id, dic_blades_skill);
			break;	
		}
		case UIBtlSpritesManager.PageType.GUN:
		{
			Singleton<PlayerPrefsManager>.Instance.SaveArmsSlot(
				GameParameter.ArmsModeType.Guns, control_player_id, dic_guns_skill);			
			break;
		}
		case UIBtlSpritesManager.PageType.CITY:
		{
			Singleton<PlayerPrefsManager>.Instance.SaveEmotionSlot(
				control_player_id, dic_emotion_panel);					
			break;
		}
		default:
			return;
		}

		//変更なしに戻す
		isChangedSlot = false;
	}

	/// <summary>
	/// スキルパネル情報の「数値」表示
	/// </summary>
	public void SetVisibleNumberAll(bool _visible)
	{
		// From here on, set_number_visible hides the number on Jump and talk slots of the city
		// page at each refresh.
		slot_panel_name.SetVisibleNumberAll(_visible);
		is_show_number = true;
	}
}
