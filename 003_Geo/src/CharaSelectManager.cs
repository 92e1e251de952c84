/*
 * Runs the character-select screen as a per-frame state machine. Update dispatches on now_state,
 * and each action state starts a request or opens a dialog, then moves to its _WAIT partner, which
 * either polls or sits idle until a callback changes the state. InitCharaSelect is the entry
 * point. It fetches the player list, checks shop maintenance and fetches the slot-extension
 * product detail only while that detail is not yet loaded, and then lands in SELECT_PLAYER.
 * Buttons in CharaSelectMessageBox move this manager into DELETE_PLAYER or SLOT_EXTEND_PURCHASE,
 * and those flows return to SELECT_PLAYER_WAIT. Start needs the UI controller that Awake creates.
 */
using Geo.Common;
using Geo.Common.DataTables;
using Geo.Common.Payment;

using Geo.Common.Packet.Billing;

using UnityEngine;





/// <summary>
/// Registered as a focus window. Input is reported as enabled only in SELECT_PLAYER_WAIT, and
/// escape opens the return-to-title confirmation.
/// </summary>
public class CharaSelectManager : SingletonDeletableMonoBehaviour<CharaSelectManager>,IWindow
{
    // 各ルートのパス.
    public const string strPathCharaSelectRoot = "CharaSelect";

    /// <summary>
    /// Created in Start, so it is null until Start has run. ReservSelecSlotFromtPlayerID, init,
    /// DestroyAll, OnEscape and the dialog flows all dereference it.
    /// </summary>
    public CharaSelectEvent selectEvent { get; private set; }

    private CharaSelectUIController ui_controller;

    /// <summary>
    /// Purchase controller for the slot-extension product, created in Awake. Whether its
    /// hasProductDetail is set decides if the shop steps run after the player list arrives.
    /// </summary>
    private ProductPurchaseController character_slot_extend = null;

    public CharaSelectState now_state { get; private set; }
    /// <summary>
    /// Holds the state from before the latest ChangeState, even when that call set the same value
    /// again.
    /// </summary>
    public CharaSelectState old_state { get; private set; }

    // キャラ枠拡張に必要な仮想通貨.
    public int charaSlotExtendNeedVirtualMoney { get { return character_slot_extend.needPurchaseVirtualMoney; } }
    /// <summary>
    /// True only when the controller exists, its product detail has loaded and it is not at its
    /// purchase limit.
    /// </summary>
    public bool canShowExtendSlot { get { return character_slot_extend != null && character_slot_extend.hasProductDetail && false == character_slot_extend.isPurchaseLimit; } }
    public bool isTouchCharaSlot
    {
        get
        {
            // Before Awake creates the controller, the slot is reported as not touched.
            if(ui_controller != null)
            {
                return ui_controller.is_touch_select_win;
            }
            return false;
        }
    }

    public CharaSelectUIController UI
    {
        get { return ui_controller; }
    }

    public void ReservSelecSlotFromtPlayerID(int _player_id)
    {
        // Requires Start to have created selectEvent.
        selectEvent.ReservSelecSlotFromtPlayerID(_player_id);
    }

    /// <summary>
    /// 現在のモードを変更.
    /// </summary>
    public bool ChangeState(CharaSelectState _state)
    {
        // Entering SELECT_PLAYER reruns init every time, including the re-entries after the shop
        // error dialogs close. The result compares the new state with the previous one. For
        // example, SELECT_PLAYER_WAIT followed by SELECT_PLAYER_WAIT returns false, while
        // SELECT_PLAYER followed by SELECT_PLAYER still runs init but returns false.
        old_state = now_state;
        now_state = _state;

        if(_state == CharaSelectState.SELECT_PLAYER) {
            init();
        }

        return now_state == old_state ? false : true;
    }

    /// <summary>
    /// Awake.
    /// </summary>
    void Awake()
    {
        // 各種初期化.
        GameObject go_select = GameObject.Find(strPathCharaSelectRoot);
        // If no object named by strPathCharaSelectRoot exists, GameObject.Find returns null and
        // GetComponent throws here.
        this.ui_controller = new CharaSelectUIController(go_select.GetComponent<CharaSelectUI>());
        character_slot_extend = new ProductPurchaseController(SystemProductId.ExpandCharSlot);

        SetParent("CharaSelectSceneManager");
    }

    /// <summary>
    /// Start.
    /// </summary>
    void Start()
    {
        // 各種初期化.
        ui_controller.Init();

        // Built after ui_controller.Init so the event starts against an initialised UI.
        selectEvent = new CharaSelectEvent(strPathCharaSelectRoot);
    }

    public void InitCharaSelect()
    {
        // モード変更.
        ChangeState(CharaSelectState.GET_ALL_PLAYER_DATA);
        // Calling Update directly handles GET_ALL_PLAYER_DATA in this frame rather than the next,
        // though it still does nothing unless the current scene is SELECT.
        Update();
    }

    public void init()
    {
        // Runs on every entry into SELECT_PLAYER. It resets the create controller, event and UI,
        // and opens the focus window last, so it is registered only after everything is reset.
        SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
        SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.Init();

        selectEvent.Init();
        ui_controller.Init();

        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
    }

    public void OnFinalize()
    {
        // NONE has no case in Update, so the state machine stops until InitCharaSelect is called
        // again.
        ChangeState(CharaSelectState.NONE);
        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
    }

    void Update()
    {
        // While another scene such as CREATE is current, the state is frozen rather than advanced.
        if( !SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.IsCurrentScene(CharaSelectSceneManager.Scene.SELECT))
        {
            return;
        }

        // Exactly one handler runs per frame. States that no case matches, such as NONE, fall
        // through and do nothing.
        switch(now_state) {
            case CharaSelectState.GET_ALL_PLAYER_DATA:
            {
                get_all_player_data();
                break;
            }
            case CharaSelectState.GET_ALL_PLAYER_DATA_WAIT:
            {
                get_all_player_data_wait();
                break;
            }
            case CharaSelectState.CHECK_SHOP_MAINTENANCE:
            {
                check_shop_maintenance();
                break;
            }
            case CharaSelectState.CHECK_SHOP_MAINTENANCE_WAIT:
            {
                check_shop_maintenance_wait();
                break;
            }
            case CharaSelectState.GET_SHOP_DATA:
            {
                get_shop_data();
                break;
            }
            case CharaSelectState.GET_SHOP_DATA_WAIT:
            {
                get_shop_data_wait();
                break;
            }
            case CharaSelectState.ERROR_SHOP_DATA:
            {
                error_shop_data();
                break;
            }
            case CharaSelectState.ERROR_SHOP_DATA_WAIT:
            {
                error_shop_data_wait();
                break;
            }
            case CharaSelectState.ERROR_SHOP_MAINTENANCE:
            {
                error_shop_maintenance();
                break;
            }
            case CharaSelectState.ERROR_SHOP_MAINTENANCE_WAIT:
            {
                error_shop_maintenance_wait();
                break;
            }
            case CharaSelectState.SELECT_PLAYER:
            {
                select_player();
                break;
            }
            case CharaSelectState.SELECT_PLAYER_WAIT:
            {
                select_player_wait();
                break;
            }
            case CharaSelectState.DELETE_PLAYER:
            {
                delete_player();
                break;
            }
            case CharaSelectState.DELETE_PLAYER_WAIT:
            {
                delete_player_wait();
                break;
            }
            case CharaSelectState.LOGOUT:
            {
                logout();
                break;
            }
            case CharaSelectState.LOGOUT_WAIT:
            {
                logout_wait();
                break;
            }
            case CharaSelectState.SLOT_EXTEND_PURCHASE:
            {
                slot_extend_purchase();
                break;
            }
            case CharaSelectState.SLOT_EXTEND_PURCHASE_WAIT:
            {
                slot_extend_purchase_wait();
                break;
            }
            case CharaSelectState.CHANGE_CHARACTER_CREATE:
            {
                change_character_create();
                break;
            }
            case CharaSelectState.CHANGE_CHARACTER_CREATE_WAIT:
            {
                change_character_create_wait();
                break;
            }
            case CharaSelectState.CHANGE_NEXT_SCENE:
            {
                change_next_scene();
                break;
            }
            case CharaSelectState.CHANGE_NEXT_SCENE_WAIT:
            {
                change_next_scene_wait();
                break;
            }
            
            
        }
    }

    public void DestroyAll()
    {
        // Requires Start to have run, since selectEvent is dereferenced directly.
        selectEvent.Destroy();

        //メッセージボックス破棄.
        ui_controller.Release();
    }

    private void get_all_player_data()
    {
        // Turns the character camera on before the list request, ahead of the selection window.
        SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.SetCameraEnable(true);

        // 通信開始.
        SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.InitCharaSelect();
        SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.RequestRetainPlayerAll();

        // モード変更.
        ChangeState(CharaSelectState.GET_ALL_PLAYER_DATA_WAIT);
    }
    private void get_all_player_data_wait()
    {
        // Polls each frame until the list arrives. If the product detail is already loaded, for
        // example from an earlier pass, the maintenance check and shop fetch are skipped.
        if(SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.isReceivedRetainPlayerAll)
        {
            if (!character_slot_extend.hasProductDetail)
            {
                // モード変更.
                ChangeState(CharaSelectState.CHECK_SHOP_MAINTENANCE);
            }else
            {
                // モード変更.
                ChangeState(CharaSelectState.SELECT_PLAYER);
            }
        }
    }

    private void check_shop_maintenance()
    {
        SingletonMonoBehaviour<OrbShopManager>.Instance.checkShopMaintenance(on_check_shop_maintenance);

        ChangeState(CharaSelectState.CHECK_SHOP_MAINTENANCE_WAIT);
    }

    /// <summary>
    /// Idle; on_check_shop_maintenance moves the state once the shop manager answers.
    /// </summary>
    private void check_shop_maintenance_wait()
    {

    }

    private void on_check_shop_maintenance(bool _is_maintenance)
    {
        // Under maintenance, an error dialog is shown and then selection continues; otherwise the
        // product detail is requested.
        if (_is_maintenance)
        {
            ChangeState(CharaSelectState.ERROR_SHOP_MAINTENANCE);
        }
        else
        {
            ChangeState(CharaSelectState.GET_SHOP_DATA);
        }
    }

    private void get_shop_data()
    {
        character_slot_extend.RequestProductDetail(on_finish_slot_extend_product_detail);

        ChangeState(CharaSelectState.GET_SHOP_DATA_WAIT);
    }

    /// <summary>
    /// Idle; on_finish_slot_extend_product_detail moves the state.
    /// </summary>
    private void get_shop_data_wait()
    {
    }

    private void on_finish_slot_extend_product_detail(bool _is_success)
    {
        // The loading indicator is hidden on both success and failure. Failure shows the shop
        // error dialog before selection.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
        if(false == _is_success)
        {
            ChangeState(CharaSelectState.ERROR_SHOP_DATA);
        }
        else
        {
            ChangeState(CharaSelectState.SELECT_PLAYER);
        }
    }

    private void error_shop_data()
    {
        SingletonMonoBehaviour<MessageBoxScrollManager>.Instance.Open(
             Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ShopErrorMessageTitle)
            , Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ShopErrorMessage)
        );

        ChangeState(CharaSelectState.ERROR_SHOP_DATA_WAIT);
    }

    private void error_shop_data_wait()
    {
        // Waits for the player to close the dialog. Selection then opens without the product
        // detail, so canShowExtendSlot stays false.
        if (false == SingletonMonoBehaviour<MessageBoxScrollManager>.Instance.IsOpen())
        {
            ChangeState(CharaSelectState.SELECT_PLAYER);
        }
    }

    private void error_shop_maintenance()
    {
        SingletonMonoBehaviour<MessageBoxScrollManager>.Instance.Open(
            Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ShopMaintenanceErrorMessageTitle)
            , Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ShopMaintenanceErrorMessage)
        );

        ChangeState(CharaSelectState.ERROR_SHOP_MAINTENANCE_WAIT);
    }

    private void error_shop_maintenance_wait()
    {
        // Same wait as error_shop_data_wait, but for the maintenance notice.
        if (false == SingletonMonoBehaviour<MessageBoxScrollManager>.Instance.IsOpen())
        {
            ChangeState(CharaSelectState.SELECT_PLAYER);
        }
    }

    private void select_player()
    {
        // Retried every frame until the selection window reports it is shown, and only then does
        // the event start and the state move on.
        if(ui_controller.ShowSelectWindow())
        {
            selectEvent.RunEvent(true);
            // モード変更.
            ChangeState(CharaSelectState.SELECT_PLAYER_WAIT);
        }
    }

    /// <summary>
    /// Steady state while the player is choosing; this state is also the only one in which
    /// IsEnableControll is true.
    /// </summary>
    private void select_player_wait()
    {

        // イベント更新.
        selectEvent.Update();

        // UI更新.
        ui_controller.Update();

    }

    private void delete_player()
    {
        // Deletes whichever character is currently loaded in CharaParamManager, which is the one
        // the dialogs named.
        int player_id = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.playerId;
        string name = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.Name;
        SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.SendDeleteOwnPlayer(player_id, name);

        // モード変更.
        ChangeState(CharaSelectState.DELETE_PLAYER_WAIT);
    }
    private void delete_player_wait()
    {
        // Polls each frame. On completion it queues the DELETE_END dialog, which opens once the
        // current box has gone, and returns to selection.
        if(SingletonDeletableMonoBehaviour<CharaSelectCommManager>.Instance.isDeletePlayer)
        {
            // メッセージボックスを削除終了にする.
            selectEvent.msgBox.SetNextMsg(CharaSelectMessageBox.MessageMenu.DELETE_END);
            selectEvent.CharaDeleteComp();

            // モード変更.
            ChangeState(CharaSelectState.SELECT_PLAYER_WAIT);
        }
    }

    private void logout()
    {

    }
    private void logout_wait()
    {

    }

    private void slot_extend_purchase()
    {
        // Without product detail there is nothing to buy, so selection resumes at once.
        if(false == character_slot_extend.hasProductDetail)
        {
            ChangeState(CharaSelectState.SELECT_PLAYER_WAIT);
            return;
        }

        int have_money = Singleton<AccountManager>.Instance.virtualMoney;
        int need_money = character_slot_extend.needPurchaseVirtualMoney;

        // The state moves before the purchase begins, so a state set by a purchase callback or by
        // a failed Begin is not overwritten afterwards.
        ChangeState(CharaSelectState.SLOT_EXTEND_PURCHASE_WAIT);

        VirtualMoneyReduceDialogBoxParameter parameter = VirtualMoneyReduceDialogBoxParameter.CreateDefaultLeftText();
        parameter.SetReduceParameter(have_money, need_money);
        begin_chara_slot_extend_purchase();

    }
    private void slot_extend_purchase_wait()
    {
        // 何もしない.
    }

    private void begin_chara_slot_extend_purchase()
    {
        // On a false return, neither the finish nor the cancel callback is awaited, so the event
        // is ended and selection resumes here.
        bool begin_success = character_slot_extend.Begin(on_character_slot_extend_finish, on_character_slot_extend_cancel);
        if(false == begin_success)
        {
            selectEvent.RunEvent (false);
            ChangeState(CharaSelectState.SELECT_PLAYER_WAIT);
        }
    }
    private void on_character_slot_extend_finish(OrbShopErrorCode _orbshop_result, ApplyStoreProductRes.ResultCode _apply_result, SystemProductId[] _applied_product_ids)
    {
        // SELECT_PLAYER_WAIT is set first as the default outcome, and only the default case below
        // replaces it. For example, on success with 3 slots the account goes to 4 and LOCK_OK_END
        // is queued. A failed apply queues ERROR_ON_TITLE, and no coins queues LOCK_NG.
        ChangeState(CharaSelectState.SELECT_PLAYER_WAIT);
        switch (_orbshop_result)
        {
            case OrbShopErrorCode.PurchaseProductSuccess:
            {
                switch (_apply_result)
                {
                    case ApplyStoreProductRes.ResultCode.Success:
                    {
                        Singleton<AccountManager>.Instance.AddCharaSlot(1);
                        selectEvent.RefreshSlotExtend();
                        selectEvent.msgBox.SetNextMsg(CharaSelectMessageBox.MessageMenu.LOCK_OK_END);
                        break;
                    }
                    default:
                    {
                        // エラー.
                        selectEvent.msgBox.SetNextMsg(CharaSelectMessageBox.MessageMenu.ERROR_ON_TITLE);
                        break;
                    }
                }
                break;
            }
            case OrbShopErrorCode.PurchaseProductNoCoin:
            {
                selectEvent.msgBox.SetNextMsg(CharaSelectMessageBox.MessageMenu.LOCK_NG);
                break;
            }
            default:
            {
                // 画面はリフレッシュする.
                ChangeState(CharaSelectState.CHECK_SHOP_MAINTENANCE);
                break;
            }
        }
    }
    private void on_character_slot_extend_cancel()
    {
        // Closes the event and returns to selection, mirroring a failed Begin.
        selectEvent.RunEvent(false);
        ChangeState(CharaSelectState.SELECT_PLAYER_WAIT);
    }

    private void change_character_create()
    {
        // After the switch, Update returns early while the scene is not SELECT, so the wait state
        // never advances here.
        SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.SceneChange(CharaSelectSceneManager.Scene.CREATE);
        ChangeState(CharaSelectState.CHANGE_CHARACTER_CREATE_WAIT);
    }
    private void change_character_create_wait()
    {
        
    }

    private void change_next_scene()
    {
        // The scene manager carries the transition on from here; this manager idles in the wait
        // state.
        SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.RetainPlayerReq();
        ChangeState(CharaSelectState.CHANGE_NEXT_SCENE_WAIT);
    }
    private void change_next_scene_wait() { }

    public WindowPriority Priority { get { return WindowPriority.CharacterSelect; } }
    public bool IsEnableControll { get { return now_state == CharaSelectState.SELECT_PLAYER_WAIT; } }
    public void OnEscape()
    {
        selectEvent.msgBox.ShowMessageBox(CharaSelectMessageBox.MessageMenu.TITLE);
    }

    /// <summary>
    /// Each action state is followed by its _WAIT partner, and handlers always name their next
    /// state explicitly. LOGOUT and LOGOUT_WAIT have empty handlers.
    /// </summary>
    public enum CharaSelectState
    {
        NONE = 0,
        GET_ALL_PLAYER_DATA,                // 全プレイヤー情報監視して保持.
        GET_ALL_PLAYER_DATA_WAIT,
        CHECK_SHOP_MAINTENANCE,
        CHECK_SHOP_MAINTENANCE_WAIT,
        GET_SHOP_DATA,                      //  グロサープロダクト情報取得.
        GET_SHOP_DATA_WAIT,
        ERROR_SHOP_DATA,
        ERROR_SHOP_DATA_WAIT,
        ERROR_SHOP_MAINTENANCE,
        ERROR_SHOP_MAINTENANCE_WAIT,
        SELECT_PLAYER,                  // プレイヤー選択.
        SELECT_PLAYER_WAIT,
        DELETE_PLAYER,                  // プレイヤー削除.
        DELETE_PLAYER_WAIT,
        LOGOUT,                         // ログアウト.
        LOGOUT_WAIT,
        SLOT_EXTEND_PURCHASE,
        SLOT_EXTEND_PURCHASE_WAIT,
        CHANGE_CHARACTER_CREATE,        // CharacterCreateに遷移.
        CHANGE_CHARACTER_CREATE_WAIT,
        CHANGE_NEXT_SCENE,              // ロビーもしくはタワーに遷移.
        CHANGE_NEXT_SCENE_WAIT,
    }
}
