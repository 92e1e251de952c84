/*
 * Runs the briefing main menu and the sub-managers it owns. Awake places the menu root under the
 * UI canvas, creates the sub-manager singletons and starts in the world-map state. StartLoad
 * requests sprites, and InitializeLoadEnd runs once when loading is done: it enables control,
 * opens this window, plays the cut-ins and picks either a tutorial path or the normal startup task
 * queue. Later, ChangeState and ResetState close open menus and set the maps' Briefing lock, while
 * Update merges the sub menu and message box lock into IsEnableControll. Field entry is reported
 * through two callbacks, and DestroyAll ends the tutorial, closes windows and deletes the
 * singletons that Awake created.
 */
using System.Collections;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.GameParameter;
using UnityEngine;
using WordsAndText;

/// <summary>
/// MainMenuManager.cs
/// 
/// メインメニュー全体の管理クラス
/// ここではこのクラスを使い、メインメニューを起動・制御する
///
/// 特定の外部クラスへの依存が無い共通処理（サーバーからもらったデータをそのまま使うようなもの）を
/// このクラスにすべて集める。
/// 例えば、ブリーフィングが管理するプレイヤーの最大HPであれば
/// このクラスに記述する。
/// 
/// ここに記述しても問題ないもの
/// ・ブリーフィング全体で管理する処理
/// ・各メニューをまたぐ形での共有する共通の情報
/// 
/// ここに記述してはいけないもの
/// ・上記2種類以外のすべての処理。
/// 　多目的クラスにしない為に必ず分割した別のクラスに記述する。
/// 　メニューごとの処理、UIの管理などすべて分割したクラスに記述すること。
/// 
/// このクラスの下に各メニューの管理クラスを置きます。
/// 各メニューの管理クラスは
/// MissionSelectManager.cs
/// のようなクラス名になります。以下に各メニューのクラスをリストアップしておきます。
/// 
/// ・MissionManager.cs
///   範囲探索、ライブラリー、救助ミッション用の管理クラス
/// 
/// ・WorldMapManager.cs
///   ワールドマップ画面の管理クラス
/// 
/// ・AreaMapManager.cs
///   エリアマップ画面の管理クラス
/// 
/// ・MenuPanelManager.cs
///   UIメニューの左下画面の管理クラス
/// 
/// ・OtherMenuManager.cs
///   UIメニューの右ボタン「その他」クラス
/// 
/// ・UIStatusBar.cs
///   メニュー画面上部のHP、プレゼントや、
///   名前、ルーサリングなどで構成されている
///   メニュー画面全体共通のステータスUIを管理するクラス
/// 
/// ・ServerViewManager.cs
///   サーバーの状況に関して表示するクラス
/// 
/// ・MissionSelectManager.cs
///   ミッション選択・編成クラス
/// 
/// また詳細を説明するクラスもまとめます
/// 
/// ・MainMenuSpriteManager.cs
///   ブリーフィング全体で使う画像全般のリソース管理。
/// 
/// 
/// </summary>
public class MainMenuManager : SingletonDeletableMonoBehaviour<MainMenuManager>, IWindow
{
    /// <summary>
    /// メインメニュー用のPrefabパス
    /// </summary>
    public const string pathMainMenuRoot = "MainMenu";

    /// <summary>
    /// Menu root found under UIManager in Awake, where it is activated and its anchored position is
    /// zeroed; DestroyAll destroys it.
    /// </summary>
    private GameObject root_obj;
    /// <summary>
    /// Appended to pathMainMenuRoot in Start, giving the path "MainMenu/ChatWindowForSelector",
    /// whose object becomes the parent of the shared chat selector.
    /// </summary>
    private const string path_selector_root = "/ChatWindowForSelector";
    private GameObject selector_root_obj;
    
    // ブリーフィング全体の遷移状態
    // 遷移が始まると同時に更新されるので注意。
    public BriefingState briefingState { get; private set; }

    // 部分的にコントローラの操作を禁止する
    // ブール演算を廃止するためにフラグを置いておく。
    private bool is_lock_control_by_general_menu = false;

    /// <summary>
    /// Set once by InitializeLoadEnd. It makes repeat calls to that method return early, and Update
    /// skips lock syncing until it is true.
    /// </summary>
    private bool is_end_initialize = false;
    /// <summary>
    /// コントロール可能状態
    /// これがfalseになっていたら角丸ボタンの操作禁止。
    /// </summary>
    public bool IsEnableControll { get; private set; }


    /// <summary>
    /// Part of IWindow; this window reports Briefing priority whenever WindowFocusManager is given
    /// it in InitializeLoadEnd or DestroyAll.
    /// </summary>
    public WindowPriority Priority
    {
        get
        {
            return WindowPriority.Briefing;
        }
    }
    
    /// <summary>
    /// Builds a two-choice logout confirmation, adding the No button first and the Yes button
    /// second. Only Yes leads on to logout; both choices play the enter sound.
    /// </summary>
    public void OnEscape()
    {
        // SE再生
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
        
        // テキストプレゼンターのセットアップ
        ParamMessageBox paramMessageBox = new ParamMessageBox();
        string messageID = TextDataManager.Instance.GetMenuTextData (MenuTextID.SubMenuText_DoLogout);
        paramMessageBox.SetParameters(
            MessageBoxType.Selections2,
            messageID, true,
            ParamMessageBox.AlphaStrength.LIGHT,
            TextAnchor.MiddleCenter);

        string textName = TextDataManager.Instance.
            GetChoiceText (ChoiceTextID.No);
        paramMessageBox.AddButtonParamater (
            textName, true, on_select_no,
            true);
        
        string textYes = TextDataManager.Instance.
            GetChoiceText (ChoiceTextID.Yes);
        paramMessageBox.AddButtonParamater (
            textYes, true, on_select_yes,
            false);
        
        MessageBoxManager.Instance.CreateMessageBox (paramMessageBox);
    }

    /// <summary>
    /// Starts the normal logout scene change with a null final argument.
    /// </summary>
    private void on_select_yes()
    {
        // SE再生
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
        // ログアウト
        SceneManager.Instance.LogoutSceneChange(SceneManager.ChangeType.Normal, null);
    }

    private void on_select_no()
    {
        // SE再生
        SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }

    /// <summary>
    /// True only when the MainMenuSpriteManager instance exists and reports its load as done; no
    /// other sub-manager is checked here.
    /// </summary>
    public bool isLoadEnd
    {
        get
        {
            // ゲームに必要な全てのロードが終了しているかチェック
            if(!MainMenuSpriteManager.IsEntityInstance || !MainMenuSpriteManager.Instance.isLoadEnd) return false;
            return true;
        }
    }

    /// <summary>
    /// The order matters: the menu root is found with GameObject.Find and set as a canvas child,
    /// registered and aligned, and only then are the sub-managers created and the root looked up
    /// again through UIManager. GameObject.Find only returns active objects, so "MainMenu" must be
    /// active in the scene at this point.
    /// </summary>
    private void Awake()
    {
        // Control stays off until InitializeLoadEnd turns it on after loading.
        IsEnableControll = false;
        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(GameObject.Find(pathMainMenuRoot).transform);
        
        // 共通メニューの表示に合わせて配置換え
        SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.Briefing);
        SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();

        SetParent("UIManager");

        // DestroyAll deletes this same set of singletons, so each one added or removed here needs
        // a matching change there.
        MainMenuSpriteManager.CreateInstance ();
        ServerViewManager.CreateInstance ();
        MenuPanelManager.CreateInstance ();
        WorldMapManager.CreateInstance ();
        AreaMapManager.CreateInstance ();
        UIStatusBar.CreateInstance ();
        MissionSelectManager.CreateInstance ();
        OtherMenuManager.CreateInstance();
        GashaManager.CreateInstance();
        ServerMoveCommManager.CreateInstance();
        ServerStateCommManager.CreateInstance();
        UIMemberInfoPartyMainMenu.CreateInstance();

        this.root_obj = UIManager.FindChildObject (pathMainMenuRoot);

        this.root_obj.SetActive (true);
        this.root_obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        // Set directly without init_menu_scene, so no Briefing lock mode is applied at startup. A
        // later ChangeState(ShowWorldMap) does nothing because the state already matches.
        briefingState = BriefingState.ShowWorldMap;
    }

    /// <summary>
    /// 同期ロードで行う必要がある処理。ロード
    /// </summary>
    public void StartLoad()
    {
        // Only the world map and area map sprite requests start here; isLoadEnd checks only the
        // sprite manager for completion.
        WorldMapManager.Instance.RequestLoadSprite();
        AreaMapManager.Instance.LoadNeedSprite();
    }

    /// <summary>
    /// ゲーム読み込み終了直後。初期化。
    /// </summary>
    public void InitializeLoadEnd()
    {
        // Guards against a second initialization, which would reopen the window and rerun the
        // cut-ins and tutorial setup.
        if (is_end_initialize) return;

        // The world map scene is initialized before control is enabled and the window is opened.
        WorldMapManager.Instance.InitializeScnene();
        is_end_initialize = true;
        this.IsEnableControll = true;

        // Registers this window with the focus manager; DestroyAll closes it again.
        WindowFocusManager.Instance.OpenWindow(this);
        
        start_animation();
        
        // チュートリアル初期化
        init_menu_mode();

        // ゲストプレイヤーがブリーフィングへの招待を許可しているか
        PartyManager.Instance.PermitGuestInvitePartyStateExec();
    }

    // チュートリアルモード
    public TutorialMode tutorilMode { get { return tutorial_mode; } }
    /// <summary>
    /// Derived from the saved tutorial checkpoint by get_tutorial_mode. Every value except None and
    /// RetryMission1_1 hides and locks most of the menu UI while an explanation shows.
    /// </summary>
    public enum TutorialMode
    {
        None = 0,               // 通常操作
        ToMission1_1,           // To崩落した鉄橋
        RetryMission1_1,        // 崩落した鉄橋リトライ
        ToHimalayaLoby,         // 山頂の集い
        ToMMO,                  // 謎のゲート
    }
    /// <summary>
    /// Set once in init_menu_mode, then read by the explanation callback, by ChangeToAreaMap and by
    /// finalize_menu_mode at teardown.
    /// </summary>
    private TutorialMode tutorial_mode = TutorialMode.None;
    /// <summary>
    /// This runs after start_animation, so tutorial modes hide the chat selector and window that
    /// the cut-in has just shown. None runs the full startup task queue, RetryMission1_1 only
    /// offers the mission retry prompt, and the other modes lock the UI and open an explanation
    /// whose steps report back to on_callback_event_talk.
    /// </summary>
    private void init_menu_mode() {
        tutorial_mode = get_tutorial_mode();

        switch (tutorial_mode)
        {
            case TutorialMode.None:
                // 通常操作
                StartCoroutine(run_task());
                break;

            // At this point every panel is locked, including Mission; the first explanation step
            // removes only the Mission lock.
            case TutorialMode.ToMission1_1:
                // 1章_1話 The Walking Past
                change_active_ui_tutorial(false);
                // チュートリアルテロップ
                UIExplanationManager.Instance.Open(UIExplanationManager.ExplanationType.Briefing_Mission_1_01);
                UIExplanationManager.Instance.SetCallbackAction(on_callback_event_talk);
                break;

            case TutorialMode.RetryMission1_1:
                // 1章_1話 The Walking Past 失敗後の経路
                StartCoroutine(run_task_retry_only());
                break;
            
            case TutorialMode.ToHimalayaLoby:
                // ヒマラヤnoチュートリアル
                change_active_ui_tutorial(false);

                // Only the Himalaya path switches the world map itself into tutorial mode; the
                // other locking modes rely on the lock modes alone.
                WorldMapManager.Instance.SetTutorialMode();

                // チュートリアルテロップ
                UIExplanationManager.Instance.Open(UIExplanationManager.ExplanationType.Briefing_ToOrder);
                UIExplanationManager.Instance.SetCallbackAction(on_callback_event_talk);
                break;
            
            case TutorialMode.ToMMO:
                // MMOのミッションテロップ
                change_active_ui_tutorial(false);
                // チュートリアルテロップ
                UIExplanationManager.Instance.Open(UIExplanationManager.ExplanationType.Briefing_ToMMO);
                UIExplanationManager.Instance.SetCallbackAction(on_callback_event_talk);                
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Maps the saved checkpoint to a menu mode, one step behind in naming. For example, checkpoint
    /// ToMission1_1 gives None, while WatingMission1_1 gives ToMission1_1. Finished, skipped and
    /// unknown checkpoints all fall back to None.
    /// </summary>
    private TutorialMode get_tutorial_mode()
    {
        TutorialCheckPoint check_point = Singleton<PlayerPrefsManager>.Instance.GetTutorialCheckPoint();

        switch (check_point)
        {
            case TutorialCheckPoint.ToMission1_1:
                return TutorialMode.None;
            case TutorialCheckPoint.WatingMission1_1:
                return TutorialMode.ToMission1_1;
            case TutorialCheckPoint.RetryMission1_1:
                return TutorialMode.RetryMission1_1;
            case TutorialCheckPoint.ToHimalayaLoby:
                return TutorialMode.ToHimalayaLoby;
            case TutorialCheckPoint.ToMMO:
                return TutorialMode.ToMMO;
            case TutorialCheckPoint.UnLockMission2_1:
            case TutorialCheckPoint.EndTutorial:
            case TutorialCheckPoint.SkipTutorial:
                return TutorialMode.None;
            default:
                return TutorialMode.None;
        }
    }
    /// <summary>
    /// One switch for all tutorial UI. With false it hides the chat window, selector, server view
    /// and general menu button, and puts tutorial locks on the Mission, Info and PremiumShop panels
    /// and on both maps. With true it undoes each of these, since every lock takes the negated
    /// flag.
    /// </summary>
    private void change_active_ui_tutorial(bool _is_active) {
        // メニュー下の文章
        SingletonMonoBehaviour<UICommonChatWindow>.Instance.SetActiveChatWindow(_is_active);
        // 文章送りボタン
        SingletonMonoBehaviour<UICommonChatWindow>.Instance.SetActiveChatSelector(_is_active);
        // サーバー光
        ServerViewManager.Instance.SetActiveWindow(_is_active);
        // 「General menu」ボタン
        SubMenuManager.Instance.SetMenuButtonState(_is_active);

        MenuPanelManager.Instance.SetButtonTutorialLock(MenuPanelManager.MainMenuPanel.Mission, !_is_active);
        MenuPanelManager.Instance.SetButtonTutorialLock(MenuPanelManager.MainMenuPanel.Info, !_is_active);
        MenuPanelManager.Instance.SetButtonTutorialLock(MenuPanelManager.MainMenuPanel.PremiumShop, !_is_active);

        AreaMapManager.Instance.ChangeLockMode(AreaMapManager.LockMode.TutorialMode, !_is_active);
        WorldMapManager.Instance.ChangeLockMode(WorldMapManager.LockMode.TutorialMode, !_is_active);
    }
    /// <summary>
    /// チュートリアルテロップ次へボタンおしたら発動
    /// </summary>
    /// <param name="_event_id"></param>
    private void on_callback_event_talk(int _event_id) {
        // The event id is the explanation step index passed by UIExplanationManager. For example,
        // in ToHimalayaLoby, id 0 activates world map tutorial point 10 and id 1 unlocks the
        // Himalaya area field. Ids and modes not listed here are ignored.
        switch (tutorial_mode) {
            case TutorialMode.ToMission1_1:
                switch (_event_id)
                {
                    // Only the Mission lock is lifted; Info and PremiumShop stay locked until
                    // finalize_menu_mode restores the UI.
                    case 0:
                        // 「ミッションへ進む」ボタンのロックを1枚はがす
                        MenuPanelManager.Instance.SetButtonTutorialLock(MenuPanelManager.MainMenuPanel.Mission, false);
                        break;
                }
                break;
            case TutorialMode.ToHimalayaLoby:
                switch (_event_id) {
                    case 0:
                        WorldMapManager.Instance.ActiveTutorialPoint(10);
                        break;
                    case 1:
                        // 山頂の集いの音符をロック解除
                        AreaMapManager.Instance.ActiveTutorialField(FieldPlayerSpawnID.TutorialAreaPre);
                        break;
                } break;
            
            case TutorialMode.ToMMO:
                switch (_event_id) {
                    case 0:
                        WorldMapManager.Instance.ActiveTutorialPoint(1);
                        break;
                    case 1:
                        AreaMapManager.Instance.ActiveTutorialField(FieldPlayerSpawnID.MMOEreaPre);
                        break;
                }
                break;
        }   
    }
    /// <summary>
    /// Called from DestroyAll while the sub-managers still exist. It undoes the tutorial UI changes
    /// and closes any open explanation. RetryMission1_1 and None locked nothing, so they have
    /// nothing to restore.
    /// </summary>
    private void finalize_menu_mode() {
        switch (tutorial_mode) {
            case TutorialMode.None: break; // 何もせずリターン
            case TutorialMode.ToMission1_1:
                change_active_ui_tutorial(true);

                if (UIExplanationManager.Instance.IsOpen())
                    UIExplanationManager.Instance.Close();
                break;
                
            case TutorialMode.RetryMission1_1:
                break;

            case TutorialMode.ToHimalayaLoby:
                change_active_ui_tutorial(true);
                
                if (UIExplanationManager.Instance.IsOpen())
                    UIExplanationManager.Instance.Close();

                // Sends the next checkpoint only while the saved checkpoint is still
                // ToHimalayaLoby, so a teardown after it has advanced sends nothing again.
                if(PlayerPrefsManager.Instance.IsMatchCheckPoint(TutorialCheckPoint.ToHimalayaLoby))
                {
                    TutorialCheckPointComm.Instance.SendWithSavePrefs(TutorialCheckPoint.WatingLobyChange);
                }
                break;

            case TutorialMode.ToMMO:
                change_active_ui_tutorial(true);
                
                if (UIExplanationManager.Instance.IsOpen())
                    UIExplanationManager.Instance.Close();
                break;
            
            default:
                break;
        }
    }

    
    
    // 通常操作
    private IEnumerator run_task() {

        // Startup tasks are queued in this order: login bonus, arms skill retry, the death message
        // from the previous logout, and the mission retry prompt. Each is added only when its
        // check passes.
        TaskManager task_manager = this.gameObject.GetComponentWithAdd<TaskManager> ();

        // ログインボーナス演出
        if (LoginBonusProcessManager.CheckLoginBonusRequest() == true) {
            task_manager.AddTask(login_bonus_coroutine());
        }

        // 武器スキル作成
        List<InventoryItemParameter> overflow_arms_skill_items = SingletonDeletable<InventoryDataManager>.
            Instance.GetOverflowArmsSkillItems ();
        // Only a non-empty overflow list queues the arms skill dialog, and the list is passed on
        // to ArmsCraftManager when the player confirms.
        if (overflow_arms_skill_items.Count > 0) {
            task_manager.AddTask(show_select_arms_skill_menu_coroutine(overflow_arms_skill_items));
        }

        // 生還時デスメッセージ
        if (DeadStateManager.IsEntityInstance == true && DeadStateManager.Instance.isPaidDeathPenalty == true) {
            // Queued only when the dead state manager exists and reports the death penalty as
            // paid.
            task_manager.AddTask(DeadStateManager.Instance.ShowPrevLogoutDeadStatusCoroutine());
        }

        // The normal path passes false here; the retry-only path passes true.
        if (MissionManager.Instance.CheckMissionAgain() == true) {
            task_manager.AddTask(MissionManager.Instance.ShowMissionAgainMessageBoxCoroutine(false));
        }

        // Waits for the whole queue before removing the TaskManager component, so a later run gets
        // a fresh component from GetComponentWithAdd.
        yield return this.StartCoroutine(task_manager.Run());
        Destroy (task_manager);
    }
    /// <summary>
    /// Used for the RetryMission1_1 tutorial path: it offers only the mission retry prompt and
    /// skips the login bonus, arms skill and death message tasks.
    /// </summary>
    private IEnumerator run_task_retry_only() {

        TaskManager task_manager = this.gameObject.GetComponentWithAdd<TaskManager> ();

        if (MissionManager.Instance.CheckMissionAgain() == true) {
            task_manager.AddTask(MissionManager.Instance.ShowMissionAgainMessageBoxCoroutine(true));
        }

        yield return this.StartCoroutine(task_manager.Run());
        Destroy (task_manager);
    }

    /// <summary>
    /// Start runs after Awake, by which point the menu root is already active, so the selector root
    /// can be found under it. The chat selector is then reparented there until DestroyAll restores
    /// its default parent.
    /// </summary>
    private void Start ()
    {
        // 端数直し
        SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();

        this.selector_root_obj = UIManager.FindChildObject (pathMainMenuRoot + path_selector_root);
        SingletonMonoBehaviour<UICommonChatWindow>.Instance.ChangeParentSelector(this.selector_root_obj);
    }

    private void Update ()
    {
        // Lock syncing waits for InitializeLoadEnd, so neither the sub menu nor a message box
        // changes the locks during loading.
        if (!this.is_end_initialize) return;
        update_ui_lock();
    }
    
    /// <summary>
    /// Edge-triggered: change_lock_ui runs only when the flag flips. For example, when the sub menu
    /// opens the flag goes true and the locks are applied once; they stay until both the sub menu
    /// and the message box are gone, and then they are released once.
    /// </summary>
    private void update_ui_lock()
    {
        if (SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen || 
            SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake)
        {
            if (!this.is_lock_control_by_general_menu)
            {
                this.is_lock_control_by_general_menu = true;
                change_lock_ui();
            }
            return;
        }
        if (this.is_lock_control_by_general_menu)
        {
            this.is_lock_control_by_general_menu = false;
            change_lock_ui();
        }
    }
    
    /// <summary>
    /// Combines two independent locks. The general menu lock goes to the panels and maps under its
    /// own GeneralMenu lock type, separate from the Briefing lock set by init_menu_scene.
    /// IsEnableControll becomes true only when both allow it; in MissionMenu, for instance, closing
    /// the sub menu still leaves it false.
    /// </summary>
    private void change_lock_ui()
    {
        // ブリーフィングの遷移のロック状態と、一般メニューのロック状況を合成してみる
        bool res_is_can_caontrol_ui = is_can_caontrol_ui_caused_briefing() && !is_lock_control_by_general_menu;
        
        MenuPanelManager.Instance.SetButtonsActive(
            MenuPanelManager.LockType.GeneralMenu, 
            !is_lock_control_by_general_menu);

        WorldMapManager.Instance.ChangeLockMode(
            WorldMapManager.LockMode.GeneralMenu,
            is_lock_control_by_general_menu);

        AreaMapManager.Instance.ChangeLockMode(
            AreaMapManager.LockMode.GeneralMenu,
            is_lock_control_by_general_menu);

        IsEnableControll = res_is_can_caontrol_ui;
    }

    // 武器スキル作成演出
    private IEnumerator show_select_arms_skill_menu_coroutine(List<InventoryItemParameter> _overflow_arms_skill_items) {
        // Becomes true only in the forge close callback, which is registered only after the player
        // presses Confirm, so the coroutine cannot finish until the player has confirmed and the
        // forge has closed.
        bool is_finished = false;

        ParamMessageBox param = new ParamMessageBox ();
        string message = TextDataManager.Instance.GetMenuTextData (MenuTextID.RetryArmsCraft);
        param.SetParameters(MessageBoxType.Selections1, message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
        param.AddButtonParamater (TextDataManager.Instance.GetChoiceText(ChoiceTextID.Confirm), true, () =>
        {
            ArmsCraftManager.Instance.SetUnfinishedArms (_overflow_arms_skill_items);
            ForgeManager.ForgeType _forge_type = ForgeManager.ForgeType.Craft;
            ForgeManager.Instance.Show(_forge_type, () => { is_finished = true; });
        }, false);
        param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
        MessageBoxManager.Instance.CreateMessageBox (param);

        // Polled once per frame, which keeps the task queue on this step until the forge closes.
        while (is_finished == false) {
            yield return null;
        }
    }

    // ログインボーナス演出
    private IEnumerator login_bonus_coroutine() {
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this loop
        // waits until the login bonus object destroys itself.
        LoginBonusProcessManager login_bonus_process_manager = LoginBonusProcessManager.CreateGameObject (null);
        while (login_bonus_process_manager != null) {
            yield return null;
        }
    }

    /// <summary>
    /// Starts the cut-ins for the menu panel, status bar and sub menu, activating the chat selector
    /// first if it is inactive, then sizes the chat window and runs its cut-ins.
    /// </summary>
    private void start_animation()
    {
        // カットインアニメを開始
        MenuPanelManager.Instance.StartCutIn();
        UIStatusBar.Instance.StartCutIn();
        SubMenuManager.Instance.StartCutIn();

        if (SingletonMonoBehaviour<UICommonChatWindow>.Instance.isActiveSelector == false)
        {
            SingletonMonoBehaviour<UICommonChatWindow>.Instance.SetActiveChatSelector(true);
        }
        SingletonMonoBehaviour<UICommonChatWindow>.Instance.InitWindowSize();
        SingletonMonoBehaviour<UICommonChatWindow>.Instance.StartCutInAll();
    }

    /// <summary>
    /// Setting the same state again does nothing, including no message box cancel. The field is
    /// assigned before init_menu_scene because that method reads briefingState.
    /// </summary>
    public void ChangeState(BriefingState _state) {
        if(briefingState != _state) {
            briefingState = _state;
            init_menu_scene();
            MessageBoxManager.Instance.Cancel();
        }
    }

	// メインメニュー画面の遷移：ワールドマップ表示に戻す
	public void ResetState(){
		// If the state is already the world map, this returns early, so MenuPanelManager.InitState
		// is skipped as well.
		if (briefingState == BriefingState.ShowWorldMap) return;

		briefingState = BriefingState.ShowWorldMap;
		init_menu_scene();
		
		MenuPanelManager.Instance.InitState();
	}

    /// <summary>
    /// Closes the mission select and other menus first, then sets the maps' Briefing lock from the
    /// new state, then opens the target view. For example, MissionMenu gives false from the check,
    /// so both maps are locked, server view touch is turned off and mission select is shown.
    /// </summary>
    private void init_menu_scene()
    {
        // メニューで表示しているウィンドウを全部閉じる
        MissionSelectManager.Instance.Hide();
        OtherMenuManager.Instance.Hide();

        // ブリーフィングの状態管理と、メニューのロック管理は別の処理
        bool res_is_can_caontrol_ui = is_can_caontrol_ui_caused_briefing();

        WorldMapManager.Instance.ChangeLockMode(
            WorldMapManager.LockMode.Briefing,
            !res_is_can_caontrol_ui);

        AreaMapManager.Instance.ChangeLockMode(
            AreaMapManager.LockMode.Briefing,
            !res_is_can_caontrol_ui);

        // 遷移先の初期化
        switch (briefingState)
        {
            // The world map is the only state that keeps server view touch enabled; each other
            // listed state disables it.
            case BriefingState.ShowWorldMap:
                ServerViewManager.Instance.SetTouchEnable (true);
                break;
            
            case BriefingState.ShowAreaMap:
                // エリアマップに初期化・移動
                ServerViewManager.Instance.SetTouchEnable (false);
                WorldMapManager.Instance.StartGoToArea ();
                AreaMapManager.Instance.Activate ();
                break;

            case BriefingState.MissionMenu:
                // ミッションに移動
                ServerViewManager.Instance.SetTouchEnable (false);
                MissionSelectManager.Instance.Show ();
                break;

            case BriefingState.InfoMenu:
                // その他メニューに移動
                ServerViewManager.Instance.SetTouchEnable (false);
                OtherMenuManager.Instance.Show ();
                break;

            case BriefingState.GatyaMenu:
                // プレミアムショップに移動
                ServerViewManager.Instance.SetTouchEnable (false);
                SingletonMonoBehaviour<OrbShopManager>.Instance.OpenOrbShopMenuUI(true);
                break;

            default: break;
        }
    }

    // 遷移状態によるUIのコントロールフラグを計算
    // UIで戻るボタン操作できないようにしたい
    private bool is_can_caontrol_ui_caused_briefing() {
        // Only the world map and area map allow control; the menus and any unlisted state return
        // false.
        switch (briefingState)
        {
            case BriefingState.ShowWorldMap: return true;
            case BriefingState.ShowAreaMap: return true;
            case BriefingState.MissionMenu: return false;
            case BriefingState.InfoMenu: return false;
            case BriefingState.GatyaMenu: return false;
            default: return false;
        }
    }

    /// <summary>
    /// The area is created and the ExitWorldMap panel lock applied before ChangeState activates the
    /// area map; ReturnFromArea lifts that lock again.
    /// </summary>
    public void ChangeToAreaMap(int _id)
    {
        // エリアを作成
        AreaMapManager.Instance.CreateArea(_id);

        // エリアのボタンをはがす → 戻す
        MenuPanelManager.Instance.
            SetButtonsActive (MenuPanelManager.LockType.ExitWorldMap, false);
        
        ChangeState (BriefingState.ShowAreaMap);
        // In the Himalaya and MMO tutorials, entering an area calls Trigger on the explanation if
        // one is still open.
        switch (tutorial_mode)
        {
            case TutorialMode.ToHimalayaLoby:
            case TutorialMode.ToMMO:
                if (UIExplanationManager.Instance.IsOpen())
                {
                    UIExplanationManager.Instance.Trigger();
                }
                break;
        }
    }
    
    /// <summary>
    /// Undoes what area entry and OnMissionStart set: the area map ExitScene lock and the panel
    /// ExitScene and ExitWorldMap locks. It then deactivates the area map and starts the move back
    /// to the world. A failed field entry also ends here.
    /// </summary>
    public void ReturnFromArea()
    {
        ChangeState (BriefingState.ShowWorldMap);
        AreaMapManager.Instance.ChangeLockMode(AreaMapManager.LockMode.ExitScene, false);
        MenuPanelManager.Instance.SetButtonsActive (MenuPanelManager.LockType.ExitScene, true);
        MenuPanelManager.Instance.SetButtonsActive (MenuPanelManager.LockType.ExitWorldMap, true);
        AreaMapManager.Instance.Deactivate ();
        WorldMapManager.Instance.StartGoToWorld ();
    }

    // フィールドを生成
    public void ChangeToField(FieldPlayerSpawnID _id) {
        // Asks for entry with an invalid field id and the given spawn id; the outcome arrives
        // through the two callbacks below.
        FieldAccessManager.Instance.RequestFieldEnter(FieldId.InvalidFieldId, _id, callback_entrant_success, callback_entrant_fail);
    }
    // ミッションエントラント成功
    // フィールドに入力されてる時のコールバック
    public void callback_entrant_success()
    {
        FieldPlayerSpawnID spawn_id = FieldAccessManager.Instance.fieldEntrantController.spawnId;

        // Control is disabled before the scene change. In a test scene the method returns with
        // control still disabled and no scene change.
        this.IsEnableControll = false;

        if (SysManager.isTestScene == true) return;
        SceneManager.Instance.ChangeToField();
    }
    // ミッションエントラント失敗
    public void callback_entrant_fail()
    {
        // The controller's full-field flag decides which error text the dialog shows.
        bool is_field_full = FieldAccessManager.Instance.fieldEntrantController.isFilledField;
        
        // メッセージ
        StartCoroutine(failure_field_entrant_dialog(is_field_full));
    }
    
    /// <summary>
    /// Shows either the full-field title and message or the generic entrant error, waits each frame
    /// until Confirm is pressed, then returns to the world map.
    /// </summary>
    private IEnumerator failure_field_entrant_dialog (bool _is_field_full)
    {
        bool _is_finished = false;
        
        string title = string.Empty;
        string message = string.Empty;
        if (_is_field_full)
        {
            title = TextDataManager.Instance.GetErrorText(ErrorTextID.FilledFieldErrorTitle);
            message = TextDataManager.Instance.GetErrorText(ErrorTextID.FilledFieldErrorMessageFromBriefing);
        }
        else {
            title = TextDataManager.Instance.GetErrorText(ErrorTextID.TitleError);
            message = TextDataManager.Instance.GetErrorText(ErrorTextID.FieldEntrantError);
        }
        
        DialogBoxParameter param = new DialogBoxParameter(title, message);
        DialogBoxButtonParameter _butt = new DialogBoxButtonParameter(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Confirm), () => {
            _is_finished = true;
            },
            true);
        param.AddButtonParameter(_butt);
        ErrorDialogManager.Instance.CreateDialogBox(param);
        while (_is_finished == false)
            yield return null;
        
        ReturnFromArea();
    }
    
    
    /// <summary>
    /// Locks scene exit on the menu buttons and both maps and disables control.
    /// </summary>
    public void OnMissionStart()
    {
        MenuPanelManager.Instance.SetButtonsActive (MenuPanelManager.LockType.ExitScene, false);
        WorldMapManager.Instance.ChangeLockMode (WorldMapManager.LockMode.ExitScene, true);
        AreaMapManager.Instance.ChangeLockMode (AreaMapManager.LockMode.ExitScene, true);
        this.IsEnableControll = false;
    }

    /// <summary>
    /// Teardown order: the tutorial is finalized while the sub-managers still exist, windows are
    /// closed and event callbacks removed, sprites are unloaded before their manager is deleted,
    /// and GashaManager gets PreDelete before its delete.
    /// </summary>
    public void DestroyAll ()
    {
        // --------
        //	ローカル初期化
        // --------
        // チュートリアル終了
        finalize_menu_mode();
        
        WindowFocusManager.Instance.CloseWindow(AreaMapManager.Instance);
        WindowFocusManager.Instance.CloseWindow(this);
        
        MissionSelectManager.Instance.CloseWindow();
        ServerViewManager.Instance.RemoveEventCallBack ();
        WorldMapManager.Instance.RemoveEventCallBack ();

        // --------
        //	リソース破棄
        // --------
        MainMenuSpriteManager.Instance.UnloadAll ();
        MainMenuSpriteManager.DeleteInstance ();
        ServerViewManager.DeleteInstance ();
        MenuPanelManager.DeleteInstance ();
        WorldMapManager.DeleteInstance ();
        AreaMapManager.DeleteInstance ();
        UIStatusBar.DeleteInstance ();
        MissionSelectManager.DeleteInstance ();
        OtherMenuManager.DeleteInstance();
        GashaManager.Instance.PreDelete();
        GashaManager.DeleteInstance();
        ServerMoveCommManager.DeleteInstance();
        ServerStateCommManager.DeleteInstance();
        UIMemberInfoPartyMainMenu.DeleteInstance();


        // Unity's Destroy takes effect at the end of the frame, so the chat selector, which was
        // reparented under this root in Start, is still moved back to its default parent below
        // before the root goes.
        GameObject.Destroy (this.root_obj);

        // プレミアムショップアセット削除
        SingletonMonoBehaviour<OrbShopManager>.Instance.OpenOrbShopMenuUI(false);

        SingletonMonoBehaviour<UICommonChatWindow>.Instance.ChangeParentSelectorDefault();
    }

    public void PlayDefaultBGM()
    {
        SoundManager.Instance.PlayBGM(SoundManager.BGM_SYS_BRIEFING, 1.0f);
    }

    public void StopBGM () {
        SoundManager.Instance.StopBGM(1.0f, true);
    }
}
