/*
 * Shows the details of one factor (a skill): its name, level, up to eight effect lines, flavour
 * text and up to two prerequisites, plus buttons to learn or level it up and to equip or release
 * it. SettingUI fills everything from SkillDataManager and FactorLearnParameterManager and picks
 * each button's handler from the learn state. It also stores current_factor_id and learn_cost,
 * which the button handlers read later. Learning and levelling go through a Yes/No box and then
 * ReqLearn, while equip and release send their request at once. Each success callback refreshes
 * the skill tree and calls SettingUI again. SetActive ties visibility to WindowFocusManager.
 */
using UnityEngine;

using UnityEngine.UI;
using WordsAndText;

public class FactorExplainWindow : MonoBehaviour, IWindow {

    #region constant
    /// <summary>
    /// Layout sizes for the effect background: its width is fixed, and its height is rows times
    /// add_hight plus margin_hight.
    /// </summary>
    const float effect_back_width = 1210f;
    const float add_hight = 50f;
    const float margin_hight = 10f;
    #endregion constant

    public WindowPriority Priority
    {
        get { return WindowPriority.FactorMenuTreeWindow; }
    }

    public bool IsEnableControll
    {
        get; private set;
    }

    public void OnEscape()
    {
        SetActive(false);
    }

    #region parameter
    /// <summary>
    /// Local position of the level-up button while the equip button is shown. SettingUI moves the
    /// button to zero for Gear factors and back to this value otherwise. The Vector2 gets z = 0
    /// when assigned to localPosition.
    /// </summary>
    Vector2 button_levelup_pos_default = new Vector3(-268, 0, 0);
    #endregion parameter

    #region field
    [SerializeField]
    GameObject explain_root;
    [SerializeField]
    CommonButton button_levelup;
    [SerializeField]
    CommonButton button_equip;
    [SerializeField]
    CommonButton button_return;

    /// <summary>
    /// Factor last shown by a successful SettingUI call. The learn, equip and release handlers and
    /// callback_equip_result all act on this id.
    /// </summary>
    int current_factor_id;

    [SerializeField]
    Text skill_name;
    [SerializeField]
    Text skill_level_num;
    [SerializeField]
    Text skill_effect_1;
    [SerializeField]
    Text skill_effect_2;
    [SerializeField]
    Text skill_effect_3;
    [SerializeField]
    Text skill_effect_4;
    [SerializeField]
    Text skill_effect_5;
    [SerializeField]
    Text skill_effect_6;
    [SerializeField]
    Text skill_effect_7;
    [SerializeField]
    Text skill_effect_8;
    [SerializeField]
    Text skill_comment;


    [SerializeField]
    GameObject need_skill_1;
    [SerializeField]
    GameObject need_filter_1;
    [SerializeField]
    Text need_skill_name_1;
    [SerializeField]
    Text need_level_num_1;
    [SerializeField]
    Text current_level_num_1;

    [SerializeField]
    GameObject need_skill_2;
    [SerializeField]
    GameObject need_filter_2;
    [SerializeField]
    Text need_skill_name_2;
    [SerializeField]
    Text need_level_num_2;
    [SerializeField]
    Text current_level_num_2;


    [SerializeField]
    Text text_equip_button;

    [SerializeField]
    Text text_levelup_button_A;
    [SerializeField]
    Image image_fp_icon;
    [SerializeField]
    Text text_levelup_button_B;

        [SerializeField]
    RectTransform rect_effect_back;


    [SerializeField]
    Text text_learn_label;
    [SerializeField]
    Text lable_detail;
    [SerializeField]
    Text lable_level;
    [SerializeField]
    Text lable_effect;
    [SerializeField]
    Text lable_obtain_1;
    [SerializeField]
    Text lable_obtain_2;

    /// <summary>
    /// Cost taken from the last SettingUI call and placed into the confirmation message, so the
    /// dialog shows the cost of the data on screen.
    /// </summary>
    int learn_cost;
    #endregion field


    #region method
    /// <summary>
    /// Because SetActive returns when the state already matches, this hide only takes effect if the
    /// root is active at that moment.
    /// </summary>
    public void InitializeUI()
    {
        button_return.SetResponse(on_button_return);

        SetActive(false);
    }

    /// <summary>
    /// The level label and both obtain labels all receive the StatusLV menu text.
    /// </summary>
    public void InitializeGameStart()
    {
        text_learn_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.NeedFactor);

        lable_detail.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.FactorDetail);
        lable_level.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.StatusLV);
        lable_effect.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Effective);
        lable_obtain_1.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.StatusLV);
        lable_obtain_2.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.StatusLV);


    }

    /// <summary>
    /// The two early returns make each real show call OpenWindow once and each real hide call
    /// CloseWindow once, so repeated calls do not stack focus entries. IsEnableControll follows
    /// visibility.
    /// </summary>
    public void SetActive(bool _is_active)
    {
        if (null == explain_root)
        {
            return;
        }

        if (explain_root.activeSelf == _is_active)
        {
            return;
        }

        explain_root.SetActive(_is_active);

        button_return.SetDestinationColor();

        if (_is_active)
        {
            Singleton<WindowFocusManager>.Instance.OpenWindow(this);
            IsEnableControll = true;
        }
        else
        {
            Singleton<WindowFocusManager>.Instance.CloseWindow(this);
            IsEnableControll = false;
        }
    }

    /// <summary>
    /// 戻る戻るタグから強制的に閉じる
    /// </summary>
    public void ForceClose()
    {
        if (null == explain_root)
        {
            return;
        }

        if (!(explain_root.activeSelf))
        {
            return;
        }

        // Unlike SetActive(false), this skips SetDestinationColor on the return button, but it
        // releases focus and control the same way.
        explain_root.SetActive(false);

        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
        IsEnableControll = false;
    }

    /// <summary>
    /// When the id is invalid or no UI data exists, this returns before anything changes, so the
    /// window keeps its previous content and current_factor_id.
    /// </summary>
    public void SettingUI(int _factor_id, SkillLearnState _learn_state)
    {
        if (_factor_id == AbyssFactorMaster.INVALID_FACTOR_ID)
        {
            return;
        }

        // The current learned level selects which level's texts and cost are shown.
        int factor_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel(_factor_id);

        SkillDataManager.SkillDataForUI skill_data;

        if (!Singleton<SkillDataManager>.Instance.TryGetSkillDataForUI(_factor_id, factor_level, out skill_data))
        {
            return;
        }

        if (skill_data == null)
        {
            return;
        }

        // Set only after the data is found, so the handlers never point at a factor that failed to
        // load.
        current_factor_id = _factor_id;

        // These current levels are compared with each prerequisite's needLevel below and are only
        // shown when that prerequisite's isValidData is true.
        int
            premise1_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel(skill_data.premise1.factorID),
            premise2_level = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel(skill_data.premise2.factorID);



        //--- スキル情報
        skill_name.text = skill_data.skillName;
        skill_level_num.text = skill_data.skillLevel.ToString();

        skill_effect_1.text = skill_data.effectText1;
        skill_effect_2.text = skill_data.effectText2;
        skill_effect_3.text = skill_data.effectText3;
        skill_effect_4.text = skill_data.effectText4;
        skill_effect_5.text = skill_data.effectText5;
        skill_effect_6.text = skill_data.effectText6;
        skill_effect_7.text = skill_data.effectText7;
        skill_effect_8.text = skill_data.effectText8;

        //--- 有効な効果の個数から背景サイズを 変更
        int count_row = (int)((skill_data.validEffectNum + 1) * 0.5f);
        float height = ((count_row * add_hight) + margin_hight);
        rect_effect_back.sizeDelta = new Vector2(effect_back_width, height);


        skill_comment.text = skill_data.fravorText;



        //--- 前提スキル1
        if (skill_data.premise1.isValidData)
        {
            need_skill_1.SetActive(true);
            need_skill_name_1.text = skill_data.premise1.factorName;
            need_level_num_1.text = skill_data.premise1.needLevel.ToString();
            // The player's current level is inserted into the SkillLevelCurrent text template.
            current_level_num_1.text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SkillLevelCurrent), premise1_level);

            // The filter covers an unmet prerequisite. If needLevel is 3, a current level of 2
            // shows the filter and 3 hides it.
            if (premise1_level >= skill_data.premise1.needLevel)
            {
                need_filter_1.SetActive(false);
            }
            else
            {
                need_filter_1.SetActive(true);
            }
            // The "need factor" label follows only the first prerequisite, so a second
            // prerequisite on its own leaves the label hidden.
            text_learn_label.gameObject.SetActive(true);
        }
        else
        {
            need_skill_1.SetActive(false);
            text_learn_label.gameObject.SetActive(false);
        }


        //--- 前提スキル2
        if (skill_data.premise2.isValidData)
        {
            need_skill_2.SetActive(true);
            need_skill_name_2.text = skill_data.premise2.factorName;
            need_level_num_2.text = skill_data.premise2.needLevel.ToString();
            current_level_num_2.text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SkillLevelCurrent), premise2_level);

            if (premise2_level >= skill_data.premise2.needLevel)
            {
                need_filter_2.SetActive(false);
            }
            else
            {
                need_filter_2.SetActive(true);
            }
        }
        else
        {
            need_skill_2.SetActive(false);
        }




        // FP is read once and compared with learnCost in each case below. The switch has no
        // default, so any other state leaves both buttons as the previous call set them.
        int now_fp = SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentFactorPoint;

        learn_cost = skill_data.learnCost;

        //--- 習得状態によってボタンの表示状態セット
        switch (_learn_state)
        {
            // Learned: level-up is enabled only below the maximum level and with enough FP. For
            // example, level 5 of max 5 stays disabled whatever the FP.
            case SkillLearnState.Learned:       // 習得
                if (skill_data.skillLevel >= skill_data.skillLevelMax || now_fp < skill_data.learnCost)
                {
                    button_levelup.SetDeactive();
                }
                else
                {
                    button_levelup.SetResponse(on_button_levelup);
                }

                set_learn_button_text(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.LevelUp), skill_data.learnCost);

                //----- 装備の見た目変更
                text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SetSomthing);
                button_equip.SetResponse(on_button_equip);
                break;


            // Learnable: only FP is checked, the handler learns instead of levelling up, and equip
            // is disabled because the factor is not learned yet.
            case SkillLearnState.Learnable:     // 未習得だが修得条件を満たし且つ、修得可能状態である
                if (now_fp < skill_data.learnCost)      // FPが足りないのでボタン押下不可
                {
                    button_levelup.SetDeactive();
                }
                else
                {
                    button_levelup.SetResponse(on_button_learn);
                }

                set_learn_button_text(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Learn), skill_data.learnCost);

                //----- 装備の見た目変更
                text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SetSomthing);
                button_equip.SetDeactive();
                break;


            // Equipped: same level-up rule as Learned, but the equip button now releases the
            // factor.
            case SkillLearnState.Equipped:      // 装備中
                if (skill_data.skillLevel >= skill_data.skillLevelMax || now_fp < skill_data.learnCost)
                {
                    button_levelup.SetDeactive();
                }
                else
                {
                    button_levelup.SetResponse(on_button_levelup);
                }

                //----- 装備の見た目変更
                set_learn_button_text(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.LevelUp), skill_data.learnCost);
                text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.ReleaseSomething);
                button_equip.SetResponse(on_button_release);
                break;


            // Impossible: both buttons are disabled; the label still shows the learn cost.
            case SkillLearnState.Impossible:    // 習得出来ない技能である,レベルアップボタン押下不可
                button_levelup.SetDeactive();

                set_learn_button_text(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Learn), skill_data.learnCost);

                //----- 装備の見た目変更
                text_equip_button.text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.SetSomthing);
                button_equip.SetDeactive();

                break;
        }

        FactorMainCategory main_cat = Singleton<SkillDataManager>.Instance.GetCaterogy(_factor_id);

        // Gear factors hide the equip button here and centre the level-up button in the space it
        // leaves.
        if (main_cat == FactorMainCategory.Gear)
        {
            // 装備スキルの場合はここで装着不要なので非表示にする
            button_equip.gameObject.SetActive(false);

            // 装備スキルの場合は装着ボタンが非表示になるので、レベルアップボタンを移動させる
            button_levelup.transform.localPosition = Vector3.zero;
        }
        else
        {
            button_equip.gameObject.SetActive(true);

            button_levelup.transform.localPosition = button_levelup_pos_default;
        }
    }

    /// <summary>
    /// Lays out three pieces as one centred row: text A (state and opening parenthesis), the FP
    /// icon, and text B (consume label, cost and closing parenthesis). For example, widths 100, 40
    /// and 60 give a total of 200, placing A at -100, the icon at 0 and B at 40.
    /// </summary>
    void set_learn_button_text(string _state, int _cost)
    {
        text_levelup_button_A.text = string.Format("{0}{1}"
            , _state
            , Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.BeginningParenthesis) );

        text_levelup_button_B.text = string.Format("{0}{1}{2}"
            , Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Consume)
            , _cost.ToString()
            , Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.ClosedParenthesis));

        // preferredWidth is read right after the text is assigned, so the layout uses the new
        // strings.
        float width = text_levelup_button_A.preferredWidth + text_levelup_button_B.preferredWidth + image_fp_icon.preferredWidth;

        text_levelup_button_A.rectTransform.anchoredPosition = new Vector2(width * -0.5f, 0);
        image_fp_icon.rectTransform.anchoredPosition = new Vector2(width * -0.5f + text_levelup_button_A.preferredWidth, 0);
        text_levelup_button_B.rectTransform.anchoredPosition = new Vector2(width * -0.5f + text_levelup_button_A.preferredWidth + image_fp_icon.preferredWidth , 0);


    }

    /// <summary>
    /// The ConfirmConsumeFP template receives the cost, the factor name and the Learn label as
    /// arguments 0, 1 and 2.
    /// </summary>
    void on_button_learn()
    {
        button_levelup.SetResponse(on_button_learn);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

        var learn_label = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Learn);

        string message = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ConfirmConsumeFP)
            , learn_cost, Singleton<SkillDataManager>.Instance.GetFactorName(current_factor_id), learn_label);

        show_learn_check_window(message);
    }

    /// <summary>
    /// Same message as learning but with the LevelUp label. Both paths reach exec_factor_learn, so
    /// ReqLearn covers first learning and later level-ups.
    /// </summary>
    void on_button_levelup()
    {
        button_levelup.SetResponse(on_button_levelup);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

        var learn_label = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.LevelUp);

        string message = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ConfirmConsumeFP)
            , learn_cost, Singleton<SkillDataManager>.Instance.GetFactorName(current_factor_id), learn_label);

        show_learn_check_window(message);
    }

    /// <summary>
    /// Builds a two-choice box: No plays the cancel SE, and Yes starts the learn request.
    /// </summary>
    void show_learn_check_window(string _message)
    {
        ParamMessageBox messagebox_param = new ParamMessageBox();

        messagebox_param.SetParameters(MessageBoxType.Selections2, _message, true);

        messagebox_param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No), true, play_cancel_se, true);

        messagebox_param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes), true, exec_factor_learn);

        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(messagebox_param);
    }


    /// <summary>
    /// The loading overlay stays up until callback_learn_result hides it, whatever the result.
    /// </summary>
    void exec_factor_learn()
    {
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

        SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.ReqLearn(current_factor_id, callback_learn_result);
    }


    void play_cancel_se()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }

    /// <summary>
    /// On success, the tree is refreshed first and the learn state is then recomputed from the
    /// manager, so SettingUI sees the new level and FP.
    /// </summary>
    void callback_learn_result(bool _success, int _factor_id, int _level)
    {
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        if (!_success)
        {
            return;
        }

        // 成功SEを再生
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SKILLUP);

        // ツリーの各レベル表示を更新
        SingletonMonoBehaviour<SkillMenuManager>.Instance.RefleshSkillLearnState();



        SkillLearnState learn_state = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.CalcFactorLearnState(_factor_id);

        // ウィンドウの再セッティング
        SettingUI(_factor_id, learn_state);

        // 習得メッセージウィンドウ表示
        string message;

        string action_label;

        // A resulting level of 1 means the factor was just learned; any other level counts as a
        // level-up.
        if (_level == 1)
        {
            action_label = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Learn);
        }
        else
        {
            action_label = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.LevelUp);
        }

        var factor_name = Singleton<SkillDataManager>.Instance.GetFactorName(_factor_id);

        message = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Complete1of0), factor_name, action_label);

        ParamMessageBox mbp = new ParamMessageBox();
        // The completion box has a single Confirm button that plays the enter SE.
        mbp.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
        mbp.SetParameters(MessageBoxType.Selections1, message, true);
        mbp.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Confirm), true, play_confirm_se, true);
        SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(mbp);
    }

    void play_confirm_se()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }


    /// <summary>
    /// Equipping needs no confirmation: the request is sent at once behind the loading overlay.
    /// </summary>
    void on_button_equip()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

        button_equip.SetResponse(on_button_equip);

        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

        SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.ReqEquipFactor(current_factor_id, callback_equip_result);
    }

    /// <summary>
    /// Shared by equip and release. It rebuilds the window for current_factor_id, since the result
    /// gives no id.
    /// </summary>
    void callback_equip_result(bool _success)
    {
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        if (!_success)
        {
            return;
        }

        SingletonMonoBehaviour<SkillMenuManager>.Instance.RefleshSkillLearnState();

        SkillLearnState learn_state = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.CalcFactorLearnState(current_factor_id);

        SettingUI(current_factor_id, learn_state);
    }

    /// <summary>
    /// Release mirrors equip, using ReqUnequipFactor with the same callback.
    /// </summary>
    void on_button_release()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

        button_equip.SetResponse(on_button_release);

        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

        SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.ReqUnequipFactor(current_factor_id, callback_equip_result);
    }



    /// <summary>
    /// Closes through SetActive, so focus is released through WindowFocusManager.
    /// </summary>
    void on_button_return()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);

        button_return.SetResponse(on_button_return);

        SetActive(false);
    }

    #endregion
}
