/*
 * Shows the skills that will be installed on a chosen arms item and lets the player tick which
 * slots to keep, at most MAX_ARMS_SKILL_NUM at a time. Initalize wires each slot's check button
 * and registers the New and Up markers with one blink animation, which Update drives only while
 * the root object is active. SetArmsSkill fills the slot rows from a SkillParameter, marks each
 * skill against a comparison collection and pre-ticks low-index slots. The ticked slot indices
 * live in list_selected_slot_number, which OnSelectCheckBox, ResetCheck and SetArmsSkill rewrite
 * and arraySelectedSlotNumber hands out.
 */
using System;
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;
using WordsAndText;

/// <summary>達人技追加：運命選択：砲スキル設置</summary>
public class DetailSelectSkillInstall : MonoBehaviour
{
	#region Class - SelectArmsSkillUI
	/// <summary>砲スキルUI</summary>
	[Serializable]
	class SelectArmsSkillUI
	{
		[SerializeField] public GameObject rootObject;//!ルートオブジェクト
		[SerializeField] public UnityEngine.UI.Text textName;//砲名称テキスト
		[SerializeField] public UnityEngine.UI.Text textLvLabel;//レベル
		[SerializeField] public UnityEngine.UI.Text textLvValue;//砲スキルレベル数値
		[SerializeField] public UnityEngine.UI.Image imageLvBack;//背景色の変更用に（新しくなったやつで茶色<->白色に変更）
		[SerializeField] public CommonButton buttonCheck;//!< チェックボタン
		[SerializeField] public UnityEngine.UI.Image imageCheck;//!< チェック画像
		[SerializeField] public UnityEngine.UI.Text textIconNew;//!< Newアイコンテキスト
		[SerializeField] public CanvasGroup iconNewCanvasGroup;//new到達をつけたい時に用いる。
		[SerializeField] public CanvasGroup iconUpCanvasGroup;// UP到達をつけたい時に用いる
	}
    #endregion//Class - SelectArmsSkillUI
    /// <summary>
    /// Chooses the colouring of a slot row in SetArmsSkill: AlreadySkill keeps the normal colours,
    /// while InheritSkill uses the inherit text and background colours.
    /// </summary>
    public enum SkillInstallParameterState
    {
        AlreadySkill = 0,   ///<すでにある
        InheritSkill = 1,   ///<ないので引き継ぎ
    }
    #region Class - SkillParameter
    /// <summary>砲に設置するスキル一覧のパラメーター</summary>
    public class SkillParameter
    {
        /// <summary>
        /// Entries are kept in insertion order, and that order is the slot order SetArmsSkill maps
        /// onto the UI rows.
        /// </summary>
        List<SkillAndState> list_skill_and_state = new List<SkillAndState>();

        /// <summary>取り出し用</summary>
        public SkillAndState[] arraySkillAndState { get { return list_skill_and_state.ToArray(); } }
        /// <summary>
        /// Compared in SetArmsSkill: a needMoney above currentMoney turns the cost text red.
        /// </summary>
        public long needMoney { get; private set; }
        public long currentMoney { get; private set; }
        /// <summary>スキルデータとスキルの取得状態を持つ</summary>
        public struct SkillAndState
        {
            public SkillInstallParameterState installState { get; private set; }
            public EquipSkill armsSkill { get; private set; }
            public SkillAndState(SkillInstallParameterState _state, EquipSkill _skill)
            {
                installState = _state;
                armsSkill = _skill;
            }
        }

        /// <summary>
        /// Call in slot order; the position of each call becomes the row the skill appears on.
        /// </summary>
        public void AddData(SkillInstallParameterState _state, EquipSkill _skill)
        {
            list_skill_and_state.Add(new SkillAndState(_state, _skill));
        }

        /// <summary>
        /// Both amounts are set together, so the red or normal check in SetArmsSkill sees a
        /// matching pair.
        /// </summary>
        public void SetNeedMoney(long _need_money, long _current_money)
        {
            this.needMoney = _need_money;
            this.currentMoney = _current_money;
        }
    }
    #endregion//Class//SkillParameter


    /// <summary>
    /// Upper bound on ticked slots, used both for the pre-ticking in SetArmsSkill and for the
    /// toggle limit in OnSelectCheckBox.
    /// </summary>
    const int MAX_ARMS_SKILL_NUM = 4;
	const float ANIMATION_TIME = 0.5f;
	const float START_ALPHA = 0.0f;
	const float GOAL_ALPHA = 1.0f;

    [SerializeField] GameObject root_object;
	[SerializeField] ItemIcon icon_select_arms;//!< 選択された砲アイコン
	[SerializeField] UnityEngine.UI.Text text_select_arms;//!< 選択された砲テキスト
	[SerializeField] SelectArmsSkillUI[] a_arms_skill_ui  = new SelectArmsSkillUI[0];//!< 砲スキルUI
	[SerializeField] UnityEngine.UI.Text text_fc_label;
	[SerializeField] UnityEngine.UI.Text text_fc_value;

	/// <summary>
	/// Holds UI slot indices, which equal indices into the SkillParameter array because rows map
	/// one-to-one.
	/// </summary>
	List<int> list_selected_slot_number = new List<int>();//!< 選択スロット番号リスト
    /// <summary>通知アニメーション管理</summary>
	BlinkAlphaAnimation alpha_animation_new_object;

    /// <summary>取り出し用：選択スロット番号配列</summary>
    public int[] arraySelectedSlotNumber{get { return list_selected_slot_number.ToArray(); }}

    #region color
    readonly static Color COLOR_NORMAL_TEXT = new Color32(255, 245, 210, 255);
    readonly static Color COLOR_INHERIT_SKILL_TEXT = new Color32(255, 165, 125, 225);
    readonly static Color COLOR_INHERIT_SKILL_BACK = new Color32(255, 185, 160, 225);
    readonly static Color COLOR_RED = new Color32(240, 0, 0, 255);
    #endregion//color
    /// <summary>初期化</summary>
    public void Initalize()
	{
		// With no slot array the method returns before creating the animation, so Update then
		// skips the blink.
		if(a_arms_skill_ui == null){return;}
			//! 通知用アルファアニメーション
		alpha_animation_new_object = new BlinkAlphaAnimation( ANIMATION_TIME );
		//! 砲スキルリストの設定
		for(int i = 0; i < a_arms_skill_ui.Length; i++)
		{
			SelectArmsSkillUI ui_object = a_arms_skill_ui[i];
			ui_object.textLvLabel.text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.StatusLV );
			ui_object.imageCheck.enabled = false;
			// Each button passes its own index i back to OnSelectCheckBox, which is how a press
			// identifies its slot.
			ui_object.buttonCheck.SetResponse( OnSelectCheckBox, i  );
	
			if(null != ui_object.textIconNew){ ui_object.textIconNew.text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.NEW_Large ); }
			// Markers that are not assigned are skipped and not animated.
			if( null != ui_object.iconNewCanvasGroup ){
                var animationParam_object = new BlinkAlphaAnimationParam<CanvasGroup>(ui_object.iconNewCanvasGroup, START_ALPHA, GOAL_ALPHA);
				alpha_animation_new_object.AddAnimationParam( animationParam_object );
			}
			if( null != ui_object.iconUpCanvasGroup ){
				var animation_param_object = new BlinkAlphaAnimationParam<CanvasGroup>(ui_object.iconUpCanvasGroup, START_ALPHA, GOAL_ALPHA);
				alpha_animation_new_object.AddAnimationParam( animation_param_object );
			}
		}
		
		
		text_fc_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MoneyCost );
	}
	
	void Update()
	{
		// While the panel is hidden, the blink animation is not updated.
		if( !root_object.activeSelf){return;}
				//! 通知用アルファアニメーション更新
		if(alpha_animation_new_object != null)
		{
			alpha_animation_new_object.UpdateAnimation();
		}
	}

	/// <summary>チェックボタンのコールバック</summary>
	void OnSelectCheckBox(int _slot_num)
	{
        // Indices outside the slot array are ignored.
        if (a_arms_skill_ui == null || a_arms_skill_ui.Length <= _slot_num) { return; }
	
		SelectArmsSkillUI UI_object = a_arms_skill_ui[_slot_num];
		UI_object.buttonCheck.SetResponse( OnSelectCheckBox, _slot_num  );
		// A ticked slot is always unticked; an unticked one is ticked only while fewer than
		// MAX_ARMS_SKILL_NUM slots are ticked. With four ticked, tapping a fifth does nothing and
		// plays no sound.
		if(list_selected_slot_number.Contains(_slot_num))
		{
			list_selected_slot_number.Remove( _slot_num );
			UI_object.imageCheck.enabled = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		}
		else if(list_selected_slot_number.Count < MAX_ARMS_SKILL_NUM)
		{
			list_selected_slot_number.Add( _slot_num );
			UI_object.imageCheck.enabled = true;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		}
	}

	#region Apply
	/// <summary>表示設定</summary>
	public void SetVisible(bool _is_active)
	{
		root_object.SetActive(_is_active);
	}


    /// <summary>上矢印表示設定</summary>
    void set_visible_icon_up(SelectArmsSkillUI _ui, ArmsSkillCompare.CompareResult _compare_result)
    {
        // New and Up are mutually exclusive: EarnNewSkill shows only New, LevelUp shows only Up,
        // and any other result hides both.
        switch (_compare_result)
        {
            case ArmsSkillCompare.CompareResult.EarnNewSkill:
                _ui.iconNewCanvasGroup.gameObject.SetActive(true);
                _ui.iconUpCanvasGroup.gameObject.SetActive(false);
                break;

            case ArmsSkillCompare.CompareResult.LevelUp:
                _ui.iconNewCanvasGroup.gameObject.SetActive(false);
                _ui.iconUpCanvasGroup.gameObject.SetActive(true);
                break;

            case ArmsSkillCompare.CompareResult.NoChange:
                _ui.iconNewCanvasGroup.gameObject.SetActive(false);
                _ui.iconUpCanvasGroup.gameObject.SetActive(false);
                break;

            default:
                _ui.iconNewCanvasGroup.gameObject.SetActive(false);
                _ui.iconUpCanvasGroup.gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>チェック情報の初期化</summary>
    public void ResetCheck()
	{
        //! 砲スキルリストの設定
		for(int i = 0; i < a_arms_skill_ui.Length; i++)
		{
			// Clears the check images and the list together, so the visible ticks and the
			// selection stay in step.
			SelectArmsSkillUI ui_object = a_arms_skill_ui[i];
			ui_object.imageCheck.enabled = false;
		}
		list_selected_slot_number.Clear();
	}


	/// <summary>対象の砲装備設定</summary>
	public void SetTargetArms(InventoryItemParameter _item_param)
	{
		// A null item leaves the previously shown name and icon in place.
		if(_item_param == null){return;}
		text_select_arms.text = _item_param.Name;
		icon_select_arms.SetIcon(_item_param.iconParam);
	}

	/// <summary>砲スキル設定</summary>
	public void SetArmsSkill(SkillParameter _parameter, ArmsSkillCollection _compare)
	{
        if (_parameter == null){return;}
		// The selection is rebuilt from scratch below, discarding any ticks from an earlier call.
		list_selected_slot_number.Clear();
        SkillParameter.SkillAndState[] skill_array = _parameter.arraySkillAndState;
        for (int slot_num = 0; slot_num < a_arms_skill_ui.Length; slot_num++)
        {
            SelectArmsSkillUI ui = a_arms_skill_ui[slot_num];
            // Rows beyond the skill count, and rows whose skill Id is 0, are hidden and never
            // ticked.
            if (skill_array.Length <= slot_num)//!パラメーターよりUIのほうが多い時
            {
                ui.rootObject.SetActive(false);
                continue;
            }
            var parameter = skill_array[slot_num];
            if (parameter.armsSkill.skillData.Id == 0)//ないスキルなら飛ばす
            {
                ui.rootObject.SetActive(false);
                continue;
            }

            // Looks up the same skill Id in the comparison collection; a missing skill gives null
            // compare data, which Compare and GetTextColorCompare receive as is.
            IEquipSkillData compare_data = _compare.GetEquipArmsSkill(parameter.armsSkill.skillData.Id) is var tmp && tmp != null ? tmp.skillData : null;
            var compare_result = ArmsSkillCompare.Compare(parameter.armsSkill.skillData, compare_data);
            set_visible_icon_up(ui, compare_result);
            ui.rootObject.SetActive(true);
            switch (parameter.installState)
            {
                case SkillInstallParameterState.AlreadySkill:
                    ui.imageLvBack.color = COLOR_NORMAL_TEXT;
                    ui.textName.color = COLOR_NORMAL_TEXT;
                    break;
                case SkillInstallParameterState.InheritSkill:
                    ui.imageLvBack.color = COLOR_INHERIT_SKILL_BACK;
                    ui.textName.color = COLOR_INHERIT_SKILL_TEXT;
                    break;
            }


            //! 名称
            ui.textName.text = parameter.armsSkill.skillData.Name;

            //! スキルレベル
            ui.textLvValue.text = parameter.armsSkill.skillData.Lv.ToString();
            // The level label and value share one colour, derived from the same comparison as the
            // New and Up markers.
            Color text_color = UIArmsSkillColor.GetTextColorCompare(parameter.armsSkill.skillData, compare_data);
            ui.textLvLabel.color = text_color;
            ui.textLvValue.color = text_color;


            //! 必要FC
            text_fc_value.text = _parameter.needMoney.ToString("#,0");
            if (_parameter.needMoney > _parameter.currentMoney)
            {
                text_fc_value.color = COLOR_RED;
            }
            else
            {
                text_fc_value.color = COLOR_NORMAL_TEXT;
            }


            //! 対象スロット数を最大スロット数以下に調整する
            if (slot_num < MAX_ARMS_SKILL_NUM)
            {
                list_selected_slot_number.Add(slot_num);
                ui.imageCheck.enabled = true;
            }
            else
            {
                ui.imageCheck.enabled = false;
            }
        }
	}
	
	#endregion//Apply
}
