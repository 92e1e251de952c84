/*
 * Drives a pop-up mission menu that slides out from the home screen's mission icon and switches
 * between a chapter list and a story list. Start builds a table of Chapter objects from the
 * enabled mission data, then creates a ChapterSelectManager and a StorySelectManager that are
 * given this manager. A parent object calls Update each frame. While the window is shown, Update
 * syncs input enabling with the sub menu, then routes to the chapter or story update according to
 * missionSelectState. Once the window is hidden, finalize runs once per hide, since Show clears
 * is_finalized. Show sets the state to NONE, so init only runs after the slide-in animation ends.
 */
using UnityEngine;

// 討伐メニュー画面.
public class MissionSelectManager : SingletonDeletableMonoBehaviour<MissionSelectManager> {
    public const string strPathMissionWin = "/MissionSelectMenu"; // 依頼画面のゲームオブジェクトパス.

    /*========================================================================================*/
    /* Private : */
    private const string str_path_close         = "CloseMissionBtn";
    private const string str_path_chapter       = "/ChapterMenu";
    private const string str_path_story         = "/StoryMenu";
    private const string str_path_win_name      = "/WindowName";
    private const string str_path_text_title    = "/text_title";
    private const string str_path_text_chapter  = "/text_chapter";
    /// <summary>
    /// Unlike the other paths, this one gets no "MainMenu" prefix; it is used only in Awake to work
    /// out the window's hidden position.
    /// </summary>
    private const string str_path_mainmenu_mission  = "MainMenu/MenuPanels/Panel/MainIcon_1"; // ホームメニューの依頼アイコン.
    private const string str_path_image         = "/Image";
    public const string strPathMask = "/SlideMask";

    private PopUpWindow         popup_window        = null;     // ポップアップウィンドウ.
    private bool                is_finalized        = false;    // 終了処理を実行済みか判定.
    private GameObject gobj_text_title  = null;
    private UnityEngine.UI.Text          text_chapter        = null;
    private UnityEngine.UI.Image image_back = null;
    private CommonButton                close_button        = null;
    private bool                is_close_enable     = false;    // 閉じるボタンが反応可能か判定.


    /// <summary>
    /// show_pos is the anchored position of the open window; hide_pos is worked out in Awake from
    /// the mission icon, so it cannot be readonly.
    /// </summary>
    private readonly Vector2    show_pos        = new Vector2(-140.0f, -85.0f);
    private          Vector2    hide_pos        = new Vector2();
    /// <summary>
    /// Indexed by chapter number; slots stay null for chapters with no enabled mission, and Start
    /// skips numbers of 999 or more.
    /// </summary>
    private Chapter[] array_chapter = new Chapter[999];
    private ChapterSelectManager  chapter_select_manager  = null;
    private StorySelectManager    story_select_manager    = null;
    /// <summary>
    /// Last seen sub menu state; check_submenu compares against it so enables change only on a
    /// transition.
    /// </summary>
    private bool is_open_submenu = false;
    private TutorialMissionSelect tutorial = null;

    public bool isEnableMask{ get; private set; } // マスク有効判定.

    /// <summary>
    /// Stays at the default 11 set in Awake when no mission data list exists; otherwise Start sets
    /// it to the number of distinct chapters it created.
    /// </summary>
    public int enableChapterCount { get; private set; } // プレイ可能章総数.

    /// <summary>
    /// NONE covers the time from Show until the slide-in animation has ended.
    /// </summary>
    public enum MissionSelectState {
        CHAPTER,    // 章選択.
        STORY,      // ストーリー選択.
        NONE,
    }
    public MissionSelectState missionSelectState { get; private set; }

    private void Awake() {
        SetParent("MainMenuManager");
        string mt = "MainMenu";
        enableChapterCount = 11;
		GameObject gobj = get_gameobject( mt + strPathMissionWin);
        popup_window = gobj.GetComponentWithAdd<PopUpWindow>();
        RectTransform rtw = popup_window.gameObject.GetComponent<RectTransform>();
        GameObject gobj_mission = get_gameobject(str_path_mainmenu_mission);
        // Moving the window onto the icon's world position and reading back its anchored position
        // gives hide_pos, so the window slides to and from the icon.
        rtw.position = gobj_mission.GetComponent<RectTransform>().position;
        hide_pos = rtw.anchoredPosition;

        gobj = get_gameobject(mt + strPathMissionWin + strPathMask);
        gobj = get_gameobject(mt + strPathMissionWin + "/" + str_path_close);
        close_button = gobj.GetComponent<CommonButton>();
        gobj = get_gameobject(mt + strPathMissionWin + "/" + str_path_close+"/Image");
        image_back = gobj.GetComponent<UnityEngine.UI.Image>();
        string str_path = mt + strPathMissionWin + str_path_win_name;
        gobj_text_title = get_gameobject(str_path + str_path_text_title);
        gobj = get_gameobject(str_path + str_path_text_chapter);
        text_chapter = gobj.GetComponent<UnityEngine.UI.Text>();
        // 初期設定.
        DisableMask();
        // Setting the translation towards hide_pos and hiding at once makes the window start
        // closed at the icon.
        popup_window.SetTranslate(show_pos, hide_pos, InterpolationType.QUADRATIC_OUT);
        popup_window.HideImmediately();

    }

    private void Start() {

        // The tutorial state is read from the saved checkpoint before the chapters are built,
        // because it decides each chapter's and mission's flags below.
        tutorial = new TutorialMissionSelect(Singleton<PlayerPrefsManager>.Instance.GetTutorialCheckPoint());

        MissionEnableData[] array_enable_data = Singleton<MissionDataManager>.Instance.GetEnableMissionDataList;
        if (array_enable_data == null) {
            // nullだったら、章クリアの依頼が０個だということ.
            chapter_select_manager = new ChapterSelectManager(this);
            story_select_manager    = new StorySelectManager(this, tutorial);
            return;
        }
        // Resets the default of 11 so only chapters actually found are counted.
        enableChapterCount = 0;
        foreach (MissionEnableData data in array_enable_data) {
            int no = Singleton<MissionDataManager>.Instance.GetChapterNumber(data.missionID);
            // A chapter number past the end of the table drops that mission.
            if (array_chapter.Length <= no)    continue;

            // The first mission of a chapter creates the Chapter; later ones only add to it.
            // Example: missions in chapters 1, 1 and 2 create two chapters and give a count of 2.
            if (array_chapter[no] == null) {
                // The chapter is marked open only when tutorial.IsEnableChapter returns false; the
                // mission flag below is inverted the same way.
                bool is_open = (tutorial.IsEnableChapter(no)) ? false : true;
                array_chapter[no] = new Chapter(no, is_open);
                enableChapterCount++;
            }
            bool is_after_save_point = (tutorial.IsEnableMission(data.missionID)) ? false : true;
            array_chapter[no].SetMission(data, is_after_save_point);
        }
        // Created after the chapter table is filled; the early return above creates them with an
        // empty table.
        chapter_select_manager = new ChapterSelectManager(this);
        story_select_manager    = new StorySelectManager(this, tutorial);
    }

    public void CloseWindow() {
        Singleton<WindowFocusManager>.Instance.CloseWindow(chapter_select_manager);
        Singleton<WindowFocusManager>.Instance.CloseWindow(story_select_manager);
    }

    // ゲームオブジェクト取得.
    private GameObject get_gameobject(string _str_path) {
        GameObject gobj = UIManager.FindChildObject(_str_path);
        if (null == gobj) {

        }
        return gobj;
    }

	/// <summary>
	/// In the chapter list the close button hides the whole window; in the story list it goes back
	/// to the chapter list and leaves missionSelectState unchanged.
	/// </summary>
	private void on_close_event(){
		play_se_enter();
		switch(missionSelectState){
		case MissionSelectState.CHAPTER:        
		    Hide();
			break;
		case MissionSelectState.STORY:
			story_select_manager.Hide();
			chapter_select_manager.Show();
			set_enable_close_button(false);
            play_se_page();
			break;

		}
	}


    // Updateはこの画面に限り親オブジェクトから呼んでもらう。.
    public void Update() {
        // While the window is hidden nothing else runs; finalize runs only on the first hidden
        // frame after a Show.
        if (!popup_window.isShow) {
            if (!is_finalized) {
                finalize();
            }
            return;
        }

        // Runs before the state routing, so buttons are disabled in the same frame a sub menu
        // opens.
        check_submenu();

        switch (missionSelectState) {
        case MissionSelectState.CHAPTER:
            update_chapter();
            break;

		case MissionSelectState.STORY:
			update_story();
			break;
        case MissionSelectState.NONE:
            // init waits for the slide-in animation to end, so the chapter list is not shown while
            // the window is still moving.
            if (popup_window.animCtrl.is_end) {
                init();
            }
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Enters the chapter state, resets the selection and shows the chapter list; if the tutorial
    /// is active and an explanation is open, that explanation is advanced first.
    /// </summary>
    private void init() {
        // チュートリアルの場合に実行する.
        if(tutorial.isEnableTutorial && SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen()) {
            SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
        }
        missionSelectState = MissionSelectState.CHAPTER;
        chapter_select_manager.InitSelectNo();
        chapter_select_manager.InitShow();
    }

    /// <summary>
    /// Resets both list managers and, if the main menu is still in the MissionMenu briefing state,
    /// resets that state too.
    /// </summary>
    private void finalize() {
        chapter_select_manager.Init();
        story_select_manager.Init();

        if (SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.briefingState == BriefingState.MissionMenu)
            SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.ResetState();

        is_finalized = true;
    }

    /// <summary>
    /// Both results are checked in the same frame. A chapter number of 0 or more swaps the chapter
    /// list for that chapter's stories, while selected_story switches the state to STORY and turns
    /// the close button into a back button.
    /// </summary>
    private void update_chapter() {
        int selected_no = chapter_select_manager.UpdateSelectChapter();
        bool selected_story = chapter_select_manager.Update();

        if (selected_story) {
            if( tutorial.isEnableTutorial && SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen() ) {
                SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
            }
            missionSelectState = MissionSelectState.STORY;
	
			image_back.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GetIconButtonSprite(UIBtlSpritesManager.IconButtonType.BACK);
			set_enable_close_button(true);
        }

        if (0 <= selected_no) {
            chapter_select_manager.InitSelectNo();
            change_title_text(selected_no);
			chapter_select_manager.Hide();
			story_select_manager.Show(array_chapter[selected_no]);
            set_enable_close_button(false);
            play_se_page();
        }

		// The story list is also updated while the state is still CHAPTER, so it keeps running
		// during the change-over.
		if (story_select_manager.isShow) {
			story_select_manager.Update();
		}
    }

	/// <summary>
	/// When the story list reports back, the state returns to CHAPTER with the generic title and
	/// close icon; the chapter list is updated while it is shown.
	/// </summary>
	private void update_story(){
		bool is_back = story_select_manager.Update();

		if (is_back) {
			chapter_select_manager.InitSelectNo();
			missionSelectState = MissionSelectState.CHAPTER;
			change_title_text(-1);
			image_back.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GetIconButtonSprite(UIBtlSpritesManager.IconButtonType.CLOSE);
			set_enable_close_button(true);
		}

		if (chapter_select_manager.isShow) {
			chapter_select_manager.Update();
		}
	}

    private void check_submenu() {
        bool is_open = SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen;
        if(is_open_submenu != is_open) { 
            is_open_submenu = is_open;
            // Opening a sub menu disables both lists and the close button; closing it enables them
            // again.
            bool is_close = !(is_open_submenu);
            chapter_select_manager.SetEnable(is_close);
            story_select_manager.SetEnable(is_close);
            set_enable_close_button(is_close);
        }    
    }

    /// <summary>
    /// The close button responds only when asked to, no sub menu is open and no tutorial is
    /// running; otherwise Escape and clicks are ignored.
    /// </summary>
    private void set_enable_close_button(bool _is_enable) {
        if(_is_enable && !is_open_submenu && !tutorial.isEnableTutorial) {
            close_button.SetResponse(on_close_event);
            is_close_enable = true;
            return;
        }
        // 非反応ボタン.
        is_close_enable = false;
        // A button deactivated by Show during the tutorial is left as it is instead of being
        // switched to non-responsive.
        if(!close_button.isDeactive) close_button.SetNonResponse();
    }

    // 表示.
    public void Show() {
        // The translation is reversed from Hide, so the window moves from the icon to show_pos.
        popup_window.SetTranslate(hide_pos, show_pos, InterpolationType.QUADRATIC_OUT);
        popup_window.Show();
        missionSelectState = MissionSelectState.NONE;

        chapter_select_manager.Init();
        story_select_manager.Init();
        // During the tutorial the close button is deactivated outright rather than merely made
        // non-responsive.
        if(tutorial.isEnableTutorial){
            close_button.SetDeactive();
            is_close_enable = false;
        }else{
            set_enable_close_button(true);
        }
        close_button.SetDestinationColor();

        image_back.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GetIconButtonSprite(UIBtlSpritesManager.IconButtonType.CLOSE);

        change_title_text(-1);
        // Lets Update run finalize again after the next hide.
        is_finalized = false;
        play_se_window();
    }

    // 非表示.
    public void Hide() {
        // Returning early on an already hidden window avoids a second slide and a repeated window
        // sound.
        if (!popup_window.isShow) { return; }
        popup_window.SetTranslate(show_pos, hide_pos, InterpolationType.QUADRATIC_OUT);
        popup_window.Hide();
        switch(missionSelectState){
        case MissionSelectState.CHAPTER:
            chapter_select_manager.Hide();
            break;
        case MissionSelectState.STORY:
            story_select_manager.Hide();
            break;
        }
        play_se_window();

    }

    public void SetMissionSelectState(MissionSelectState _state) { missionSelectState = _state; }

    /// <summary>
    /// Returns null for indexes outside 0 to 998 and for chapters that have no enabled mission.
    /// </summary>
    public Chapter GetChapter(int _index) {
        if (_index < 0 || _index >= array_chapter.Length) return null;
        return array_chapter[_index];
    }

    /// <summary>
    /// A chapter number of 0 or more shows the chapter label; for example, 3 gives the
    /// Mission_Chapter format filled with "3", then " : " and that chapter's strChapter. A negative
    /// number shows the separate title object and hides the chapter label.
    /// </summary>
    private void change_title_text(int _select_chapter_no) {
        if(0 <= _select_chapter_no) {
            gobj_text_title.SetActive(false);
            text_chapter.gameObject.SetActive(true);
            string str_text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Chapter), _select_chapter_no.ToString());
            str_text += " : " + array_chapter[_select_chapter_no].strChapter;
            text_chapter.text = str_text;
            return;
        }
        gobj_text_title.SetActive(true);
        text_chapter.gameObject.SetActive(false);
        // Title.
        text_chapter.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.Mission_Title);
    }

    // マスクを有効にする.
    public void EnableMask() {
        isEnableMask = true;
    }

    // マスクを無効にする.
    public void DisableMask() {
        isEnableMask = false;
    }

    private void play_se_window(){
    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
    }

    private void play_se_enter(){
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }

    private void play_se_page() {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_PAGE1);
    }

	/// <summary>
	/// The escape key acts like the close button, but only while the close button is responsive.
	/// </summary>
	public void OnEscape() {
		if (!is_close_enable) { return; }
		on_close_event();
	}
}
