/*
 * Lays out and drives one menu panel, found as the "Panel" child of the slot config menu manager,
 * moving, resizing, showing and relabelling its parts for each menu state. The constructor caches
 * every RectTransform, the button and both texts once, and SetState then runs five setters in
 * turn. Each setter picks one of three preset layouts (slot selection, action selection, or the
 * two skill panel states) and leaves states it does not list alone. The button's int id carries a
 * ButtonType back into on_button_event, which either asks the manager to select the current tab or
 * opens a reset confirmation whose yes and no handlers reset the slot or play a cancel sound.
 * Update advances the background line animation only while that line is active, which set_visible
 * allows only in SelectSkillPanel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スロットパネルメニュー
/// </summary>
public class SlotPanelMenu
{
    /// <summary>
    /// ボタンタイプ
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Each member's value is passed to the button as an int id in set_button and cast back in
        /// on_button_event, so both sides depend on these values matching.
        /// </summary>
        StartSelectSlot,        // スロット選択開始
        ResetSlot,              // スロットをリセット
    }

    /// <summary>
    /// Root path resolved through the manager; every other path below is relative to this object.
    /// </summary>
    private const string PATH_ROOT = "Panel";                               // ルートのパス
    private const string PATH_BG = "bg";                                    // 背景のパス
    private const string PATH_BG_LINE = "bg_line";                          // 背景 光線のパス
    private const string PATH_CAPTION = "Caption";                          // キャプションのパス
    private const string PATH_CAPTION_BG = "Caption/bg";                    // キャプション 背景のパス
    private const string PATH_SKILL_PANEL = "SkillPanels";                  // スキルパネルのパス
    private const string PATH_SKILL_PANEL_BG = "SkillPanels/hide_bg";       // スキルパネル 背景のパス
    private const string PATH_BUTTON = "SlotPanelButton";                   // ボタンのパス
    private const string PATH_BUTTON_FILTER = "SlotPanelButton/filter";     // ボタン フィルターのパス
    /// <summary>
    /// Starts with a slash so it can be appended to a child path, e.g. PATH_BUTTON + PATH_TEXT
    /// gives "SlotPanelButton/text".
    /// </summary>
    private const string PATH_TEXT = "/text";                               // テキストのパス

    /// <summary>
    /// The TITLE_ set is applied for SelectTabList.
    /// </summary>
    private static readonly Vector2 TITLE_POS_ROOT = new Vector2(420, -38);             //!< 位置) スロット選択中  ルート
    private static readonly Vector2 TITLE_POS_BG_LINE = Vector2.zero;                    //!< 位置) スロット選択中  背景 光線
    private static readonly Vector2 TITLE_POS_CAPTION = new Vector2(0, 379);            //!< 位置) スロット選択中  キャプション
    private static readonly Vector2 TITLE_POS_SKILL_PANEL = new Vector2(398, -230);     //!< 位置) スロット選択中  スキルパネル
    private static readonly Vector2 TITLE_POS_BUTTON = new Vector2(0, -360);            //!< 位置) スロット選択中  ボタン
    private static readonly Vector2 TITLE_SIZE_BG = new Vector2(890, 864);              //!< サイズ) スロット選択中  背景
    /// <summary>
    /// 10 larger than TITLE_SIZE_BG on each axis (890 to 900, 864 to 874), matching the 10
    /// difference in the ACTION_ set.
    /// </summary>
    private static readonly Vector2 TITLE_SIZE_BG_LINE = new Vector2(900, 874);         //!< サイズ) スロット選択中  背景 光線
    private static readonly Vector2 TITLE_SIZE_CAPTION_BG = new Vector2(890, 106);      //!< サイズ) スロット選択中  キャプション 背景
    private static readonly Vector2 TITLE_SIZE_HIDE_BG = new Vector2(864, 604);         //!< サイズ) スロット選択中  スキルパネル 背景
    /// <summary>
    /// Also applied to the button filter in set_size, so the filter always takes the button's size.
    /// </summary>
    private static readonly Vector2 TITLE_SIZE_BUTTON = new Vector2(700, 94);           //!< サイズ) スロット選択中  ボタン

    /// <summary>
    /// The ACTION_ set is applied for SelectAction.
    /// </summary>
    private static readonly Vector2 ACTION_POS_ROOT = new Vector2(486, -101);           //!< 位置) 行動選択中  ルート
    private static readonly Vector2 ACTION_POS_BG_LINE = Vector2.zero;                  //!< 位置) 行動選択中  背景 光線
    private static readonly Vector2 ACTION_POS_CAPTION = new Vector2(0, 338);           //!< 位置) 行動選択中  キャプション
    private static readonly Vector2 ACTION_POS_SKILL_PANEL = new Vector2(398, -227);    //!< 位置) 行動選択中  スキルパネル
    private static readonly Vector2 ACTION_POS_BUTTON = new Vector2(0, -314);           //!< 位置) 行動選択中  ボタン
    private static readonly Vector2 ACTION_SIZE_BG = new Vector2(760, 754);             //!< サイズ) 行動選択中  背景
    private static readonly Vector2 ACTION_SIZE_BG_LINE = new Vector2(770, 764);        //!< サイズ) 行動選択中  背景 光線
    private static readonly Vector2 ACTION_SIZE_CAPTION_BG = new Vector2(760, 78);      //!< サイズ) 行動選択中  キャプション 背景
    private static readonly Vector2 ACTION_SIZE_HIDE_BG = new Vector2(744, 550);        //!< サイズ) 行動選択中  スキルパネル 背景
    private static readonly Vector2 ACTION_SIZE_BUTTON = new Vector2(468, 94);          //!< サイズ) 行動選択中  ボタン

    /// <summary>
    /// The PANEL_ set is shared by SelectSkillPanel and SelectedSkillPanel; those two states differ
    /// only in set_visible.
    /// </summary>
    private static readonly Vector2 PANEL_POS_ROOT = new Vector2(420, -101);            //!< 位置) スキルパネル選択中  ルート
    private static readonly Vector2 PANEL_POS_BG_LINE = new Vector2(0, -50);            //!< 位置) スキルパネル選択中  背景 光線
    private static readonly Vector2 PANEL_POS_CAPTION = new Vector2(0, 328);            //!< 位置) スキルパネル選択中  キャプション
    private static readonly Vector2 PANEL_POS_SKILL_PANEL = new Vector2(398, -298);     //!< 位置) スキルパネル選択中  スキルパネル
    private static readonly Vector2 PANEL_POS_BUTTON = new Vector2(0, -360);            //!< 位置) スキルパネル選択中  ボタン
    private static readonly Vector2 PANEL_SIZE_BG = new Vector2(890, 754);              //!< サイズ) スキルパネル選択中  背景
    /// <summary>
    /// Unlike the other two sets, this background line is taller than wide relative to its
    /// background (904 x 666 against 890 x 754) and is offset by PANEL_POS_BG_LINE.
    /// </summary>
    private static readonly Vector2 PANEL_SIZE_BG_LINE = new Vector2(904, 666);         //!< サイズ) スキルパネル選択中  背景 光線
    private static readonly Vector2 PANEL_SIZE_CAPTION_BG = new Vector2(890, 98);       //!< サイズ) スキルパネル選択中  キャプション 背景
    private static readonly Vector2 PANEL_SIZE_HIDE_BG = new Vector2(864, 604);         //!< サイズ) スキルパネル選択中  スキルパネル 背景
    private static readonly Vector2 PANEL_SIZE_BUTTON = new Vector2(468, 94);           //!< サイズ) スキルパネル選択中  ボタン

    /// <summary>
    /// Root object that all child lookups search under.
    /// </summary>
    private GameObject game_object;                                         //!< ゲームオブジェクト
    private RectTransform transform_root;                                   //!< UI)   ルート
    private RectTransform transform_bg;                                     //!< UI)   背景
    private RectTransform transform_bg_line;                                //!< UI)   背景 光線
    private RectTransform transform_caption;                                //!< UI)   キャプション
    private RectTransform transform_caption_bg;                             //!< UI)   キャプション 背景
    private RectTransform transform_skill_panels;                           //!< UI)   スキルパネル
    private RectTransform transform_hide_bg;                                //!< UI)   スキルパネル 背景
    private RectTransform transform_button;                                 //!< UI)   ボタン
    private RectTransform transform_button_filter;                          //!< UI)   ボタン フィルター
    /// <summary>
    /// Sits on the same object as transform_button; set_button changes its response and colour, not
    /// its layout.
    /// </summary>
    private CommonButton button;                                            //!< UI)   ボタン
    private Text button_text;                                               //!< UI)   ボタン テキスト
    private Text caption_text;                                              //!< UI)   キャプション テキスト
    private BgLineAnimation bg_line_animation;                              //!< アニメーション 背景光線用

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SlotPanelMenu()
    {
        // The manager singleton must already exist and hold the "Panel" child, because every
        // lookup after this searches under game_object.
        game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject(PATH_ROOT);

        transform_root = game_object.GetComponent<RectTransform>();
        // find_child_component returns null when a path or component is missing, so a missing
        // child leaves its field null here instead of failing in the constructor.
        transform_bg = find_child_component<RectTransform>(PATH_BG);
        transform_bg_line = find_child_component<RectTransform>(PATH_BG_LINE);
        // Built only after transform_bg_line has been looked up, because it is created from that
        // object.
        bg_line_animation = new BgLineAnimation(transform_bg_line.gameObject);
        transform_caption = find_child_component<RectTransform>(PATH_CAPTION);
        transform_caption_bg = find_child_component<RectTransform>(PATH_CAPTION_BG);
        transform_skill_panels = find_child_component<RectTransform>(PATH_SKILL_PANEL);
        transform_hide_bg = find_child_component<RectTransform>(PATH_SKILL_PANEL_BG);
        transform_button = find_child_component<RectTransform>(PATH_BUTTON);
        transform_button_filter = find_child_component<RectTransform>(PATH_BUTTON_FILTER);

        button = find_child_component<CommonButton>(PATH_BUTTON);
        // Text is fetched from the "text" child of the button and of the caption, using the
        // concatenated paths.
        button_text = find_child_component<Text>(PATH_BUTTON + PATH_TEXT);
        caption_text = find_child_component<Text>(PATH_CAPTION + PATH_TEXT);
    }

    /// <summary>
    /// ゲームオブジェクトの参照を取得
    /// </summary>
    /// <param name="_path">パス</param>
    /// <returns>ゲームオブジェクト</returns>
    private GameObject find_child_object(string _path)
    {
        // Transform.Find takes a slash-separated path relative to the root, so nested children
        // such as "Caption/bg" resolve in one call.
        Transform find_obj = game_object.transform.Find(_path);
        if (null == find_obj) {
            return null;
        }
        return find_obj.gameObject;
    }

    /// <summary>
    /// コンポーネントの参照を取得
    /// </summary>
    /// <typeparam name="T">コンポーネント</typeparam>
    /// <param name="_path">パス</param>
    /// <returns>コンポーネントの参照</returns>
    private T find_child_component<T>(string _path) where T : Component
    {
        GameObject game_object = find_child_object(_path);
        if (null == game_object) {
            // A generic T cannot be returned as a bare null without going through object, so the
            // value is boxed and cast.
            return(T)(object)null;
        }

        T component = game_object.GetComponent<T>();
        if (null == component) {
            return(T)(object)null;
        }

        return component;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // The line object is active only in SelectSkillPanel, so the animation advances only in
        // that state and freezes at its last frame otherwise.
        if(transform_bg_line.gameObject.activeSelf == false) {
            return;
        }
        bg_line_animation.Update();
    }

    /// <summary>
    /// 状態セット
    /// </summary>
    public void SetState(SlotConfigMenuManager.State _state)
    {
        // Every setter except set_button returns without changes for an unlisted state, so such a
        // state keeps the previous layout, visibility and caption. set_button instead makes the
        // button non-responsive for every state other than SelectTabList and SelectAction.
        set_pos(_state);
        set_size(_state);
        set_visible(_state);
        set_button(_state);
        set_caption(_state);
    }

    /// <summary>
    /// 位置のセット
    /// </summary>
    private void set_pos(SlotConfigMenuManager.State _state)
    {
        // The locals are assigned in every case that reaches the assignments below; the default
        // case returns first, so no partial layout is applied.
        Vector2 root;
        Vector2 bg_line;
        Vector2 caption;
        Vector2 skill_panel;
        Vector2 button;

        switch (_state) {
            case SlotConfigMenuManager.State.SelectTabList:     // スロット選択
                root = TITLE_POS_ROOT;
                bg_line = TITLE_POS_BG_LINE;
                caption = TITLE_POS_CAPTION;
                skill_panel = TITLE_POS_SKILL_PANEL;
                button = TITLE_POS_BUTTON;
                break;
            case SlotConfigMenuManager.State.SelectAction:      // 行動選択
                root = ACTION_POS_ROOT;
                bg_line = ACTION_POS_BG_LINE;
                caption = ACTION_POS_CAPTION;
                skill_panel = ACTION_POS_SKILL_PANEL;
                button = ACTION_POS_BUTTON;
                break;
            case SlotConfigMenuManager.State.SelectSkillPanel:      // スキルパネル選択
            case SlotConfigMenuManager.State.SelectedSkillPanel:    // スキルパネル選択後
                root = PANEL_POS_ROOT;
                bg_line = PANEL_POS_BG_LINE;
                caption = PANEL_POS_CAPTION;
                skill_panel = PANEL_POS_SKILL_PANEL;
                button = PANEL_POS_BUTTON;
                break;
            default:
                return;
        }

        // Only these five objects move; the background and caption background change only in size
        // in set_size, and the filter, as a child of the button, moves with it.
        transform_root.anchoredPosition = root;
        transform_bg_line.anchoredPosition = bg_line;
        transform_caption.anchoredPosition = caption;
        transform_skill_panels.anchoredPosition = skill_panel;
        transform_button.anchoredPosition = button;
    }

    /// <summary>
    /// サイズのセット
    /// </summary>
    private void set_size(SlotConfigMenuManager.State _state)
    {
        Vector2 bg;
        Vector2 bg_line;
        Vector2 caption;
        Vector2 skill_panel;
        Vector2 button;

        switch (_state) {
            case SlotConfigMenuManager.State.SelectTabList:     // スロット選択
                bg = TITLE_SIZE_BG;
                bg_line = TITLE_SIZE_BG_LINE;
                caption = TITLE_SIZE_CAPTION_BG;
                skill_panel = TITLE_SIZE_HIDE_BG;
                button = TITLE_SIZE_BUTTON;
                break;
            case SlotConfigMenuManager.State.SelectAction:      // 行動選択
                bg = ACTION_SIZE_BG;
                bg_line = ACTION_SIZE_BG_LINE;
                caption = ACTION_SIZE_CAPTION_BG;
                skill_panel = ACTION_SIZE_HIDE_BG;
                button = ACTION_SIZE_BUTTON;
                break;
            case SlotConfigMenuManager.State.SelectSkillPanel:      // スキルパネル選択
            case SlotConfigMenuManager.State.SelectedSkillPanel:    // スキルパネル選択後
                bg = PANEL_SIZE_BG;
                bg_line = PANEL_SIZE_BG_LINE;
                caption = PANEL_SIZE_CAPTION_BG;
                skill_panel = PANEL_SIZE_HIDE_BG;
                button = PANEL_SIZE_BUTTON;
                break;
            default:
                return;
        }

        // The caption and skill panel sizes go to their background children ("Caption/bg",
        // "SkillPanels/hide_bg"), not to the caption or skill panel roots.
        transform_bg.sizeDelta = bg;
        transform_bg_line.sizeDelta = bg_line;
        transform_caption_bg.sizeDelta = caption;
        transform_hide_bg.sizeDelta = skill_panel;
        transform_button.sizeDelta = button;
        // Same vector as the button, so the filter overlays the whole button in every layout.
        transform_button_filter.sizeDelta = button;
    }

    /// <summary>
    /// 表示切替
    /// </summary>
    private void set_visible(SlotConfigMenuManager.State _state)
    {
        // SelectTabList and SelectAction give the same result; SelectSkillPanel shows only the
        // background line, and SelectedSkillPanel hides all three objects.
        switch (_state) {
            case SlotConfigMenuManager.State.SelectTabList:     // スロット選択
                // Deactivating the line also stops its animation, because Update checks activeSelf
                // first.
                transform_bg_line.gameObject.SetActive(false);
                transform_hide_bg.gameObject.SetActive(true);
                transform_button.gameObject.SetActive(true);
                break;
            case SlotConfigMenuManager.State.SelectAction:      // 行動選択
                transform_bg_line.gameObject.SetActive(false);
                transform_hide_bg.gameObject.SetActive(true);
                transform_button.gameObject.SetActive(true);
                break;
            case SlotConfigMenuManager.State.SelectSkillPanel:      // スキルパネル選択
                transform_bg_line.gameObject.SetActive(true);
                transform_hide_bg.gameObject.SetActive(false);
                transform_button.gameObject.SetActive(false);
                break;
            case SlotConfigMenuManager.State.SelectedSkillPanel:    // スキルパネル選択後
                transform_bg_line.gameObject.SetActive(false);
                transform_hide_bg.gameObject.SetActive(false);
                transform_button.gameObject.SetActive(false);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// ボタンのセット
    /// </summary>
    private void set_button(SlotConfigMenuManager.State _state)
    {
        ButtonType button_type;
        // Starts empty, but each branch that reaches the label assignment sets it.
        string text = string.Empty;

        switch (_state) {
            case SlotConfigMenuManager.State.SelectTabList:     // スロット選択
                button_type = ButtonType.StartSelectSlot;
                text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SlotGoSelect);
                break;
            case SlotConfigMenuManager.State.SelectAction:      // 行動選択
                button_type = ButtonType.ResetSlot;
                text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Reset);
                break;
            // Reached by both skill panel states, where set_visible has already hidden the button,
            // and by any other state.
            default:                                            // 非表示
                button.SetNonResponse();
                return;
        }

        // Registers on_button_event with the ButtonType as int id, then sets the button colour and
        // label for the new mode.
        button.SetResponse(on_button_event, (int)button_type);
        button.SetDestinationColor();
        button_text.text = text;
    }

    /// <summary>
    /// キャプションのセット
    /// </summary>
    private void set_caption(SlotConfigMenuManager.State _state)
    {
        // SelectTabList and SelectAction share one caption text, and the two skill panel states
        // share another.
        WordsAndText.MenuTextID menu_text_id;
        switch (_state) {
            case SlotConfigMenuManager.State.SelectTabList:         // スロット選択
            case SlotConfigMenuManager.State.SelectAction:          // 行動選択
                menu_text_id = WordsAndText.MenuTextID.SlotCurrentSlot;
                break;
            case SlotConfigMenuManager.State.SelectSkillPanel:      // スキルパネル選択
            case SlotConfigMenuManager.State.SelectedSkillPanel:    // スキルパネル選択後
                menu_text_id = WordsAndText.MenuTextID.SlotSelectPanel;
                break;
            // Any other state keeps whatever caption text is already shown.
            default:                                                // 表示変更をしない
                return;
        }

        caption_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(menu_text_id);
    }

    /// <summary>
    /// ボタンのイベント
    /// </summary>
    /// <param name="_id">ボタンID</param>
    private void on_button_event(int _id)
    {
        // Reverses the int cast made in set_button; an id matching no member falls to default and
        // does nothing.
        ButtonType button_type = (ButtonType)_id;
        switch (button_type) {
            case ButtonType.StartSelectSlot:            // スロット選択開始
                // The manager moves on to the selected tab, then the enter sound plays.
                SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SelectCurrentTab();
                play_se_enter();
                break;
            case ButtonType.ResetSlot:                  // スロットをリセット
                // Nothing is reset here; the slot is reset only from the dialog's OK callback, and
                // the cancel callback only plays a sound.
                SlotConfigMessageBox.Show(
                    SlotConfigMessageBox.MessageType.SlotReset,
                    on_reset_window_ok_event,
                    on_reset_window_cancel_event
                );
                button.SetResponse(on_button_event, _id);
                play_se_enter();
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// リセット前の警告ダイアログの「はい」押下
    /// </summary>
    private void on_reset_window_ok_event()
    {
        // Resets through the manager, then plays the same enter sound used by the button handler.
        SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.ResetSlot();
        play_se_enter();
    }

    /// <summary>
    /// リセット前の警告ダイアログの「いいえ」押下
    /// </summary>
    private void on_reset_window_cancel_event()
    {
        // Cancel plays its own cancel sound instead of the enter sound.
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }

    /// <summary>
    /// 決定SE
    /// </summary>
    private void play_se_enter()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }
}
