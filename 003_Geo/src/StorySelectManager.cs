/*
 * Runs the story list inside the mission-select menu. It slides a window in, lists the chapter's
 * playable missions in a reusable scroll backed by six pooled buttons, and fills a summary panel
 * for the selected mission. The scroll shows missions newest first, so scroll index d maps to
 * mission number enableMissionCount - 1 - d, both in Show and in the recycle callback. Selection
 * lives in select_story_no and select_button. select_story refreshes the texts, rewards and map,
 * and the enter button orders the selected mission through MissionManager. Show must run with a
 * chapter before any button or scroll callback fires, because those callbacks read chapter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Geo.Common;

public class StorySelectManager : IWindow
{
    private const string str_path_storymenu = "/StoryMenu";
    private const string str_path_mask = "/StoryMask";
    private const string str_path_vertical = "/StoryVertical";
    private const string str_path_icon = "/icon";

    private const string str_path_summary = "/Summary";
    private const string str_path_title = "/Title";
    private const string str_path_text = "/text";
    private const string str_path_mark = "/Mark";
    private const string str_path_stamina = "/Stamina";
    private const string str_path_value = "/text_value";
    private const string str_path_story = "/Story";
    private const string str_path_enemy = "/Enemy";
    private const string str_path_reward = "/Reward";
    private const string str_path_time = "/Time";
    private const string str_path_field = "/Field";
    private const string str_path_outline = "/text_outline";
    private const string str_path_name = "/text_name";
    private const string str_path_scroll = "/ScrollBar";
    private const string str_path_effect = "/effect";
    private const string str_name_button = "StoryButton_";
    private const string str_path_map_image = "/map_image";
    private const string str_path_skip_check_box = "/SkipCheckBox";

    private const string str_btn_summary = "ButtonSummary";
    private const string str_btn_enter = "ButtonEnter";

    /// <summary>
    /// This is only the starting value of enable_story_count; Show replaces it with the chapter's
    /// enableMissionCount.
    /// </summary>
    public const int maxStoryCount = 20;
    /// <summary>
    /// Marks that no mission is selected. It is stored in select_story_no when no playable mission
    /// is found or select_story fails.
    /// </summary>
    private const int invalid_no = -1;

    /// <summary>
    /// Replaces only the x of the slide window's hide position, pushing the hidden window off to
    /// the side.
    /// </summary>
    private const float slide_story_win_hide_pos_x = 1900f;

    private const float animation_time = 0.24f;

    /// <summary>
    /// Size of the button pool. find_story_button looks up StoryButton_0 through StoryButton_5, and
    /// the scroll reuses these objects for every mission.
    /// </summary>
    private const int MAX_STORY_BUTTON = 6;
    private const int show_scrollbar_count = 6;

    private const float ANIMATION_TIME = 0.5f;

    /// <summary>
    /// The summary has this many reward slots, named Reward_1 to Reward_3 in the hierarchy. Extra
    /// rewards are not shown.
    /// </summary>
    public const int MAX_REWARD = 3;

    // チェックボックスにセットされているIndexはスキップ設定
    private const int STORY_SKIP_CHECK_BOX_INDEX = 0;

    private GameObject gobj_story_vertical_root;
    private RectTransform rt_vertical;
    private SlideWindow slide_story_win;
    private StoryButton select_button;
    private ButtonSelectIcon select_icon;
    private CommonButton summary_button;
    private CommonButton enter_button;
    private ItemReuseScrollBar scroll_bar;
    private ItemReuseScroll item_scroll;

    private BlinkAlphaAnimation alpha_animation_new_object;
    private Text text_story_title;
    private Text text_story_mark;
    private Text text_stamina;
    private Text text_enemy;
    private Text text_time;
    private Text text_field;
    private Text text_btn;
    private Text text_outline;
    private Image image_map;

    private CheckBoxCommonButton skip_check_box;

    /// <summary>
    /// The dictionary lets the scroll callback find a button by its object name. The list is used
    /// for iteration and for the storyNo search in get_story_button.
    /// </summary>
    private Dictionary<string, StoryButton> dic_story_button = new Dictionary<string, StoryButton>();
    private List<StoryButton> list_story_button = new List<StoryButton>();

    private GameObject gobj_story;
    private GameObject gobj_outline;

    private List<RewardObject> list_reward = new List<RewardObject>();

    private MissionSelectManager mission_select_manager;
    private Chapter chapter;
    private int enable_story_count = maxStoryCount;
    /// <summary>
    /// Mission number currently shown in the summary, or invalid_no.
    /// </summary>
    private int select_story_no = invalid_no;

    /// <summary>
    /// Colours for the FREE and STORY mark text in select_story; other mission types keep the
    /// previous mark.
    /// </summary>
    private Color color_story = new Color32(255, 110, 110, 255);
    private Color color_free = new Color32(85, 215, 255, 255);

    private TutorialMissionSelect tutorial;

    // Constructor -----------------------------------------------
    public StorySelectManager(MissionSelectManager _mission_select_manager, TutorialMissionSelect _tutorial)
    {
        // The tutorial flag gates the summary button, the skip check box and the post-order steps.
        mission_select_manager = _mission_select_manager;
        tutorial = _tutorial;
        // 親のウィンドウ
        string str_path_parent_root = "MainMenu/MissionSelectMenu/SlideMask" + str_path_storymenu;

        string str_path_base = str_path_parent_root + str_path_mask + str_path_vertical;
        // The vertical root holds both the pooled buttons and the ItemReuseScroll that recycles
        // them.
        gobj_story_vertical_root = UIManager.FindChildObject(str_path_base);
        rt_vertical = gobj_story_vertical_root.GetComponent<RectTransform>();
        item_scroll = gobj_story_vertical_root.GetComponent<ItemReuseScroll>();
        // The scroll calls this back whenever a pooled button is assigned a data index, which is
        // how mission data reaches the buttons.
        item_scroll.RegisterEvent(callback_change_scroll_button);

        // The slide window is built from the parent path, then its hide x and animation time are
        // overridden.
        slide_story_win = new SlideWindow(str_path_parent_root);
        Vector2 hide_pos = slide_story_win.hidePos;
        hide_pos.x = slide_story_win_hide_pos_x;
        slide_story_win.SetHidePos(hide_pos);
        slide_story_win.SetAnimationTime(animation_time);

        // One blink animation is shared by all pooled buttons. It must exist before
        // find_story_button, which passes it to each StoryButton, and Update ticks it once per
        // frame.
        alpha_animation_new_object = new BlinkAlphaAnimation(0.5f);

        find_story_button(str_path_parent_root + str_path_mask + str_path_vertical);

        select_icon = new ButtonSelectIcon(str_path_parent_root + str_path_mask + str_path_icon);

        // init_gameobjects must run before Init, because Init uses the summary button, the enter
        // button and the skip check box found there.
        init_gameobjects(str_path_parent_root);

        Init();
    }

    // Property --------------------------------------------------

    public bool isShow { get { return slide_story_win.isShow; } }

    // Method ----------------------------------------------------

    private void init_gameobjects(string _path_root)
    {
        // サマリー画面の値 //
        string path_summary = _path_root + str_path_summary + str_path_title;
        // For example, the title text path resolves to
        // "MainMenu/MissionSelectMenu/SlideMask/StoryMenu/Summary/Title/text".
        string path_text = path_summary + str_path_text;
        text_story_title = find_text(path_text);
        path_text = path_summary + str_path_mark + str_path_text;
        text_story_mark = find_text(path_text);

        // スタミナ
        path_text = path_summary + str_path_stamina;
        text_stamina = find_text(path_text + str_path_value);
        Text text = find_text(path_text + str_path_name);
        // Static labels are filled once here; only the value texts kept in fields change per
        // mission.
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Stamina);

        // 敵
        string path_story = _path_root + str_path_summary + str_path_story;
        path_text = path_story + str_path_enemy;
        text_enemy = find_text(path_text + str_path_text);
        text = find_text(path_text + str_path_name);
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_EnemyTarget);

        // 報酬
        path_text = path_story + str_path_reward;
        // Cleared first so the list always holds exactly MAX_REWARD entries, which select_story
        // indexes from 0 to 2.
        list_reward.Clear();
        for (int i=0; i<MAX_REWARD; i++)
        {
            // Hierarchy names are 1-based while list indices are 0-based: index 0 maps to
            // "Reward_1".
            RewardObject reward = new RewardObject(path_text + "/Reward_" + (i + 1).ToString());
            list_reward.Add(reward);
        }
        text = find_text(path_text + str_path_name);
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Reward);

        // 時間
        path_text = path_story + str_path_time;
        text_time = find_text(path_text + str_path_value);
        text = find_text(path_text + str_path_name);
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Time);

        // 地図
        path_text = path_story + str_path_field;
        text_field = find_text(path_text + str_path_value);
        text = find_text(path_text + str_path_name);
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Field);

        // The story detail group; change_story_summary toggles it against gobj_outline.
        gobj_story = find_gameobject(path_story);

        // あらすじ
        path_text = _path_root + str_path_summary + str_path_outline;
        gobj_outline = find_gameobject(path_text);
        text_outline = gobj_outline.GetComponent<Text>();

        // サマリー/マップボタン //
        string path = _path_root + "/" + str_btn_summary;
        GameObject button_obj = find_gameobject(path);
        summary_button = button_obj.GetComponent<CommonButton>();

        path_text = path + str_path_text;
        // The label of the summary/map button is kept so each toggle can rename it.
        text_btn = find_text(path_text);

        // 攻略ボタン //
        path = _path_root + "/" + str_btn_enter;
        button_obj = find_gameobject(path);
        text = find_text(path + str_path_text);
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Enter);
        enter_button = button_obj.GetComponent<CommonButton>();

        // 上下矢印 //
        path = _path_root + str_path_scroll;
        button_obj = find_gameobject(path);
        scroll_bar = button_obj.GetComponent<ItemReuseScrollBar>();

        // マップ
        path = _path_root + str_path_summary + str_path_map_image;
        button_obj = find_gameobject(path);
        image_map = button_obj.GetComponent<Image>();

        path = _path_root + str_path_skip_check_box;
        button_obj = find_gameobject(path);
        skip_check_box = button_obj.GetComponent<CheckBoxCommonButton>();
        // The check box reports back through on_change_check_box with its index and checked state.
        skip_check_box.SetResponse(on_change_check_box);
        
        path = _path_root + str_path_skip_check_box + str_path_text;
        text = find_text(path);
        // The check box label is taken from menu text data.
        text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StorySkip);
    }

    private GameObject find_gameobject(string _path)
    {
        var gobj = UIManager.FindChildObject(_path);
        return gobj;
    }
    private Text find_text(string _path)
    {
        var gobj = find_gameobject(_path);
        return gobj.GetComponent<Text>();
    }

    private void find_story_button(string _path)
    {
        // Both collections are cleared first; Dictionary.Add throws on a duplicate key, so a
        // repeated call would otherwise fail.
        dic_story_button.Clear();
        list_story_button.Clear();
        for (int i = 0; i < MAX_STORY_BUTTON; i++)
        {
            GameObject gobj = find_gameobject(_path + "/" + str_name_button + i);
            // Each pooled button reports presses to callback_button_select with the mission number
            // it currently shows.
            StoryButton story_button = new StoryButton(gobj, alpha_animation_new_object, callback_button_select);
            dic_story_button.Add(str_name_button + i, story_button);
            list_story_button.Add(story_button);
        }
    }

    // アニメーションの更新
    public bool Update()
    {
        // While the slide animation is still running, nothing else is updated and false is
        // returned.
        if (!slide_story_win.isEndAnimation)
        {
            return false;
        }

        select_icon.Update();

        alpha_animation_new_object.UpdateAnimation();

        // Show enables the mission-select mask; it is released here on the first Update after the
        // slide has finished.
        if (mission_select_manager.isEnableMask)
        {
            mission_select_manager.DisableMask();
        }

        // Returns whatever the slide window's own Update reports; otherwise returns false.
        if (slide_story_win.Update())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Enables or disables the scroll, the arrows and every pooled button together. Enabling also
    /// re-wires the summary and enter handlers, and disabling deactivates both.
    /// </summary>
    public void SetEnable( bool _enable )
    {
        scroll_bar.SetEnable( _enable );
        item_scroll.SetEnableMove(_enable);

        foreach( StoryButton sb in list_story_button)
        {
            sb.SetEnable( _enable );
        }

        if( _enable )
        {
            summary_button.SetResponse( change_story_summary );		
            enter_button.SetResponse( order_entry_event );			
        }
        else
        {
            summary_button.SetDeactive();
            enter_button.SetDeactive();
        }
    }

    public void Init()
    {
        // Resets the slide window, then re-applies the tutorial rules to the summary button and
        // the skip check box.
        slide_story_win.Init();

        // In the tutorial the summary/map toggle is turned off.
        if (tutorial.isEnableTutorial)
        {
            summary_button.SetDeactive();
        }
        else
        {
            summary_button.SetResponse(change_story_summary);
        }
        summary_button.SetDestinationColor();

        enter_button.SetResponse(order_entry_event);
        enter_button.SetDestinationColor();

        if (tutorial.isEnableTutorial)
        {
            // チュートリアル時はデフォルトをfalse
            MissionManager.Instance.SetSkipStoryPart(false);
        }
        skip_check_box.SetDeactive(tutorial.isEnableTutorial);
    }

    public void Show( Chapter _chapter)
    {
        // The window starts sliding in before the chapter's data is loaded below.
        slide_story_win.Show();

        chapter = _chapter;
        enable_story_count = chapter.enableMissionCount;

        // 選択されているストーリーは、プレイできる物の中で最新のストーリを選択しておく
        select_story_no = invalid_no;
        // Every pooled button is reset before a selection is made, so no earlier animation
        // survives.
        foreach (StoryButton stb in list_story_button)
        {
            stb.Init();
        }

        // Walks from the newest mission down and picks the first one that exists and is not
        // blacked out. Example: with 4 missions, mission 3 blacked out and mission 2 playable, the
        // result is 2.
        for (int story_no = enable_story_count - 1; story_no >= 0; story_no--)
        {
            Mission mission = chapter.GetMission(story_no);
            if (mission == null)
            {
                continue;
            }

            if (mission.isBlackOutDisable)
            {
                continue;
            }

            select_story_no = story_no;
            break;
        }

        // スクロールのデータサイズを変更
        item_scroll.SetDataSize(chapter.enableMissionCount);
        // Converts the mission number to a scroll index: with 4 missions and mission 2 selected,
        // data_no = 4 - 1 - 2 = 1. If nothing qualified, select_story_no is -1 and data_no equals
        // enable_story_count.
        int data_no = enable_story_count - 1 - select_story_no;
        item_scroll.ForceDataSelect(data_no);
        // This is null when no pooled button currently carries the selected mission.
        select_button = get_story_button(select_story_no);

        // select_story re-checks the mission and fills the summary. On failure the selection is
        // cleared.
        bool ret = select_story(select_story_no);
        if (ret)
        {
            if (select_button != null)
            {
                select_button.PlayButtonAnimation();
                select_icon.Show(select_button.gobjButton);
            }
        }
        else
        {
            select_story_no = invalid_no;
        }
       
        // Every Show opens on the story detail view. The button label names the outline view it
        // would switch to.
        gobj_story.SetActive(true);
        gobj_outline.SetActive(false);
        text_btn.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Outline);
        // The arrows are shown only when the content is tall enough to scroll.
        scroll_bar.SetVisible(item_scroll.isEnableScrollableMoveHeight);

        // The mask is released by Update once the slide animation has finished.
        mission_select_manager.EnableMask();

        // The check box mirrors the skip choice the user saved through MissionManager.
        skip_check_box.SetVisibleCheck(STORY_SKIP_CHECK_BOX_INDEX, MissionManager.Instance.isSkipStoryPartUserSelect);

        // The new flag is read from the chosen mission, as select_button is null when no button
        // carries it; tutorial mode or a new mission locks the skip check box.
        Mission select_mission = chapter.GetMission(select_story_no);
        var is_disable = tutorial.isEnableTutorial || (select_mission != null && select_mission.isNew);
        skip_check_box.SetDeactive(is_disable);
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
    }

    public void Hide()
    {
        // The pooled buttons are reset as the window slides out, and the window leaves the focus
        // manager.
        slide_story_win.Hide();

        foreach (StoryButton stb in list_story_button)
        {
            stb.Init();
        }

        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
    }

    private void order_entry_event()
    {
        // The enter handler is re-wired first, so the button keeps responding even when no mission
        // is selected.
        enter_button.SetResponse(order_entry_event);

        var mission = chapter.GetMission(select_story_no);

        // With no selection (select_story_no is -1), GetMission is expected to return null and
        // nothing is ordered.
        if (mission == null)
        {
            return;
        }

        // The order request is sent only from the first callback; the second callback is empty, so
        // a failed check does nothing here.
        MenuPanelManager.MissionEnableCheck( () =>
        {
            // The mission is ordered starting at its story part; the result arrives in
            // on_mission_req_event.
            MissionManager.Instance.MissionOrderReq( mission.missionID, on_mission_req_event, null, MissionProgress.MissionState.StartStoryPart );
        },
        () =>
        {

        }
        );
    }

    private void on_mission_req_event( bool _is_success )
    {
        // A failed request does nothing here.
        if( _is_success )
        {
            play_se_order();

            if (tutorial.isEnableTutorial)
            {
                // The tutorial step is recorded before the explanation is triggered and before the
                // mission starts.
                tutorial.OnSuccessMissionOrder();
                if (UIExplanationManager.IsEntity && UIExplanationManager.Instance.IsOpen())
                {
                    UIExplanationManager.Instance.Trigger();
                }
            }
            MainMenuManager.Instance.OnMissionStart();

        }
    }

    private void callback_change_scroll_button(int _data_number, string _obj_name)
    {
        // Scroll indices at or past the mission count belong to no mission, so the pooled button
        // is left as it is.
        if( _data_number >= chapter.enableMissionCount )
        {
            return;
        }
        if (!dic_story_button.ContainsKey(_obj_name))
        {
            return;
        }

        // Finds the pooled button by the object name the scroll reports, such as "StoryButton_3".
        StoryButton story_button = dic_story_button[_obj_name];
        if (story_button == null)
        {
            return;
        }

        // Reverses the index so the newest mission is at the top: with 5 missions, scroll index 0
        // becomes mission 4 and index 4 becomes mission 0.
        _data_number = chapter.enableMissionCount - 1 - _data_number;
        Mission mission = chapter.GetMission(_data_number);
        if (mission == null)
        {
            return;
        }
        story_button.ChangeButtonData(mission, _data_number);

        // A recycled button that now shows the selected mission gets the animation and the select
        // icon.
        if (_data_number == select_story_no)
        {
            story_button.PlayButtonAnimation();
            select_icon.Show(story_button.gobjButton);
        }
        else
        {
            story_button.StopImmediately();
            // If this button held the selection but was recycled to another mission, the icon is
            // reset so it does not mark the wrong row.
            if (story_button == select_button)
            {
                select_icon.Init();
            }
        }
    }
    private void callback_button_select( int _story_no)
    {
        // Pressing the already selected mission changes nothing and plays no sound.
        if( select_story_no == _story_no )
        {
            return;
        }

        // ボタンの見た目を先に変更する
        StoryButton story_button = get_story_button(_story_no);

        // スクロール中は、アニメーションを解除して終了
        if (item_scroll.isScrollMove)
        {
            // The selection stays unchanged, so a press that lands during a scroll only clears
            // that button's animation.
            if (story_button != null)
            {
                story_button.StopButtonAnimation();
            }
            return;
        }

        // The previous button may be null when it has been recycled off screen; in that case it is
        // not touched.
        StoryButton old_story_button = get_story_button(select_story_no); 
        if (old_story_button != null && old_story_button != story_button)
        {
            old_story_button.StopButtonAnimation();
        }

        // The icon is shown fresh when hidden and moved when already visible, so it travels from
        // the old row to the new one.
        if (story_button != null)
        {
            if (!select_icon.isShow)
            {
                select_icon.Show(story_button.gobjButton);
            }
            else
            {
                select_icon.Move(story_button.gobjButton);
            }
        }

        // The selection fields are set before select_story, which also writes select_story_no
        // again.
        select_story_no = _story_no;
        select_button = story_button;
        select_story( _story_no );

        // The skip check box is locked during the tutorial or when the newly pressed mission is
        // new.
        var is_disable = tutorial.isEnableTutorial || select_button.isNew;
        skip_check_box.SetDeactive(is_disable);

        play_se_select();
    }

    public bool select_story( int _select_story_no )
    {
        // Returns false, leaving the summary unchanged, when the mission is missing or blacked
        // out; otherwise fills the summary and returns true.
        Mission mission = chapter.GetMission(_select_story_no);
        if (mission == null)
        {
            return false;
        }

        if (mission.isBlackOutDisable)
        {
            return false;
        }

        // The selection is written here too, so callers such as Show end up with a consistent
        // select_story_no.
        select_story_no = _select_story_no;
        switch( mission.missionType )
        {
            case MissionType.FREE:
                // The mark shows the enum name as text.
                text_story_mark.text = MissionType.FREE.ToString();
                text_story_mark.color = color_free;
                break;

            case MissionType.STORY:
                text_story_mark.text = MissionType.STORY.ToString();
                text_story_mark.color = color_story;
                break;

            default:
                break;
        }

        text_story_title.text = mission.missionName;
        text_stamina.text = mission.staminaValue.ToString();
        text_enemy.text = mission.GetEnemyText();
        // The Mission_Minutes text is used as a format string with missionTime as {0}.
        text_time.text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Minutes), mission.missionTime.ToString());
        text_field.text = mission.fieldName;

        // 報酬
        int i = 0;
        // Fills the slots in reward order and stops at MAX_REWARD. For example, five rewards fill
        // slots 0 to 2 and the rest are dropped.
        foreach (Reward reward in mission.GetRewards())
        {
            list_reward[i].SetTextAndIcon(reward);
            ++i;
            if (i >= MAX_REWARD)
            {
                break;
            }
        }
        // Any slots left over are cleared with null: two rewards leave slot 2 cleared.
        for (; i<MAX_REWARD; i++)
        {
            list_reward[i].SetTextAndIcon(null);
        }
       
        text_outline.text = mission.outlineText;

        // The map image is requested by fieldModelId and written into image_map.
        MainMenuSpriteManager.Instance.GetMissionMapSprite(mission.fieldModelId, image_map);
        return true;
    }
    private void change_story_summary()
    {
        // サマリー画面をアクティブにする //
        if( gobj_story.activeSelf )
        {
            // サマリー画面の値
            gobj_story.SetActive( false );
            gobj_outline.SetActive( true );
            text_btn.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Summary);
        }
        else
        {
            // サマリー画面の値
            gobj_story.SetActive( true );
            gobj_outline.SetActive( false );
            text_btn.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Outline);
        }

        // The handler is re-wired after every toggle.
        summary_button.SetResponse(change_story_summary);
        play_se_select();
    }

    /// <summary>
    /// Linear search over the six pooled buttons by the mission number each one currently shows.
    /// Returns null when no button carries that mission, for example when it has scrolled out.
    /// </summary>
    private StoryButton get_story_button( int _story_no)
    {
        StoryButton story_button = null;
        foreach( StoryButton sb in list_story_button )
        {
            if (sb.storyNo == _story_no )
            {
                story_button = sb;
                break;
            }
        }

        return story_button;
    }

    /// <summary>
    /// ストーリースキップ設定の切り替え
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_visible_check"></param>
    private void on_change_check_box(int _index, bool _visible_check )
    {

        // Indices other than STORY_SKIP_CHECK_BOX_INDEX are ignored. The checked state becomes the
        // skip-story setting in MissionManager.
        if (_index == STORY_SKIP_CHECK_BOX_INDEX)
        {
            MissionManager.Instance.SetSkipStoryPart(_visible_check);
            play_se_select();
        }
    }

    private void play_se_select()
    {
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
    }
    private void play_se_enter()
    {
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }
    private void play_se_order()
    {
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_START3);
    }
    private void play_se_error()
    {
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ERROR2);
    }

    public WindowPriority Priority
    {
        get
        {
            // A fixed priority that WindowFocusManager receives through the IWindow interface.
            return WindowPriority.MissionStory;
        }
    }

    public bool IsEnableControll
    {
        get
        {
            // Controls are live only while the window is shown and its slide animation has
            // finished.
            return (isShow &&
                    slide_story_win.isEndAnimation);
        }
    }

    public void OnEscape()
    {
        // Escape is handed to the owning mission-select manager.
        mission_select_manager.OnEscape();
    }

}
