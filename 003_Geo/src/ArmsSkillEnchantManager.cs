/*
 * Runs the arms skill enchant menu as a singleton window with two levels of state. The outer
 * UIState opens with a loading fade, waits for an inventory refresh and the async prefab load,
 * then builds the menu and calls the inner enchant state machine every frame. change_state sets
 * each EnchantState and runs its init_ step, arms_skill_enchant_update polls the dialog states,
 * and button and dialog callbacks move between them. The chosen scroll, its recipe and the chosen
 * target are kept in fields across these callbacks. A confirmed enchant goes to ForgeCommManager,
 * and its callback writes the returned skill into the local item. The code then shows the result,
 * re-requests the inventory and returns to scroll selection. Hide undoes what opening set up and
 * calls the close callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Geo;
using Geo.IO;
using Geo.Log;
using Geo.Game;
using Geo.Unity;
using Geo.Extension;
using Geo.XML;
using Geo.Command;
using Geo.Common.MasterData;
using Geo.Common.GameParameter;
using Geo.Common.Packet.AvatarSkillInstall;

/// <summary>
/// Holds one menu session at a time. Implementing IWindow lets WindowFocusManager read the
/// priority, check whether input is allowed and forward escape to this menu.
/// </summary>
public class ArmsSkillEnchantManager : Singleton<ArmsSkillEnchantManager>, IWindow
{  
    /// <summary>prefabパス</summary>
    private const string PATH_PREFAB = "Prefabs/ArmsSkillEnchant";

    /// <summary>
    /// None means closed. WaitFade waits for the loading screen, WaitInitialize waits for inventory
    /// and prefab loading, and Show drives the menu and the enchant state machine each frame.
    /// </summary>
    private enum UIState
    {
        None = 0,
        WaitFade,
        WaitInitialize,
        Show,
    }

    /// <summary>更新状態</summary>
    private enum EnchantState
    {
        /// <summary>
        /// Most pairs work as X then WaitX. The X state shows a dialog or starts an action, and
        /// WaitX idles until a button callback calls change_state. The Wait states,
        /// WaitSelectEnchantScroll, WaitSelectEnchantTarget and UpdateItemData have no per-frame
        /// work.
        /// </summary>
        None = 0,
        WaitSelectEnchantScroll,
        WaitSelectEnchantTarget,
        ConfirmOverWrite,
        WaitConfirmOverWrite,
        ConfirmEnchant,
        WaitConfirmEnchant,
        ErrorExpired,
        WaitErrorExpired,
        ErrorNotTarget,
        WaitErrorNotTarget,
        EnchantMovie,
        WaitEnchantMovie,
        ResultEnchant,
        WaitResultEnchant,
        ErrorEnchant,
        WaitErrorEnchant,
        UpdateItemData,
        WaitUpdateItemData,
    }
    #region メンバー

    private UIState current_state = UIState.None; 
    private EnchantState current_enchant_state = EnchantState.None;
    /// <summary>
    /// Set by change_state before each init_ step. This lets init_wait_select_enchant_scroll and
    /// init_wait_select_enchant_target tell a return from a dialog apart from a fresh entry.
    /// </summary>
    private EnchantState old_enchant_state = EnchantState.None;

    /// <summary>UI初期化待ちフラグ</summary>
    private bool is_wait_initialize = false;

    /// <summary>ResourceHolderを管理します</summary>
    private ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

    /// <summary>アームズ強化メニュー</summary>
    private ArmsSkillEnchantMenu ui_menu = null;

    /// <summary>鍛錬画面のcallbackClose</summary>
    ForgeManager.CallbackClose callback_close = null;

    /// <summary>強化書一覧</summary>
    private List<InventoryItemParameter> list_enchant_scroll = new List<InventoryItemParameter>();

    /// <summary>強化対象一覧</summary>
    private List<InventoryItemParameter> list_enchant_target = new List<InventoryItemParameter>();

    /// <summary>選択した強化書</summary>
    private InventoryItemParameter select_enchant_scroll = null;
    /// <summary>
    /// Found from the chosen scroll's master ID. Its PermissionType decides which items pass
    /// delegate_find_enchant_target, and it is null until a scroll is chosen.
    /// </summary>
    private AvatarSkillInstallRecipeData select_enchant_scroll_recipe = null;

    /// <summary>選択した強化対象</summary>
    private InventoryItemParameter select_target = null;

    /// <summary>選択したスキルスロットNo</summary>
    private int select_skill_slot_no = 0;

    /// <summary>選択した強化書の付与可能スキルデータ</summary>
    private List<AvatarSkillInstallLotTableData> select_enchant_scroll_lot_table_data_list = new List<AvatarSkillInstallLotTableData>();
    #endregion メンバー
    #region System

    public WindowPriority Priority
    {
        get
        {
            // Fixed priority that WindowFocusManager uses to order this window against others.
            return WindowPriority.ArmsCraftMenu;
        }
    }

    /// <summary>UIStateがShowならば操作可能</summary>
    public bool IsEnableControll
    {
        get 
        { 
            // Input is refused during the fade and loading states, even though IsOpenMenu is
            // already true then.
            return current_state == UIState.Show; 
        }
    }

    /// <summary>キャンセルボタン</summary>
    public void OnEscape()
    {
        // Behaves the same as the close button: plays the cancel sound, then closes.
        se_cancel();
        Hide();
    }

    /// <summary>
    /// メニューが開いているか
    /// </summary>
    public bool IsOpenMenu
    {
        get
        {
            // True from AwakeMenu until Hide, including the fade and loading states.
            return (current_state != UIState.None);
        }
    }

    /// <summary>メニューを開く</summary>
    public void AwakeMenu(ForgeManager.CallbackClose _callback_close)
    {
        // A second call while the menu is open is ignored, and the first caller's close callback
        // is kept.
        if (UIState.None != current_state)
        {
            return;
        }

        callback_close = _callback_close;
        // The state is set before the fade starts. ui_state_update_wait_fade then polls until the
        // loading screen reports it is awake.
        current_state = UIState.WaitFade;
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
        SingletonMonoBehaviour<UILoadingManager>.Instance.ShowWithFade();
    }

    /// <summary>
    /// メニューを閉じる
    /// </summary>
    public void Hide()
    {
        // Calling Hide on a closed menu does nothing, so the close callback runs at most once per
        // opening.
        if (UIState.None == current_state)
        {
            return;
        }

        // The menu object is released and nulled so that ui_state_show stops updating it.
        if( null != ui_menu )
        {
            ui_menu.Release();
            ui_menu = null;
        }

        current_state = UIState.None;

        Singleton<WindowFocusManager>.Instance.CloseWindow(this);

        // Both inventory handlers are removed. on_update_inventory is registered once loading
        // finishes, and on_inventry_update only while item data is being refreshed, so either one
        // may still be registered.
        SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_update_inventory);
        SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_inventry_update);

        resource_holder_manager.Release();
        // Turns camera rendering back on after load_object_callback turned it off.
        SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(true);

        // Called last, after current_state is None, so a callback that opens the menu again passes
        // AwakeMenu's guard.
        if (callback_close != null)
        {
            callback_close();
        }
    }

    public void Update()
    {
        // Moves the outer state forward by one step on each call.
        switch (current_state)
        {
            case UIState.None:
                ui_state_update_none();
                break;
            case UIState.WaitFade:
                ui_state_update_wait_fade();
                break;
            case UIState.WaitInitialize:
                ui_state_update_wait_initialize();
                break;
            case UIState.Show:
                ui_state_show();
                break;
        }
    }

    public void arms_skill_enchant_update()
    {
        // Only states that wait on the message box or show a result need polling. Every other
        // state is handled fully by its init_ step or by callbacks.
        switch (current_enchant_state)
        {
            case EnchantState.ConfirmOverWrite:
                update_confirm_over_write();
                break;
            case EnchantState.ConfirmEnchant:
                update_confirm_enchant();
                break;
            case EnchantState.ErrorExpired:
                update_error_expired();
                break;
            case EnchantState.ErrorNotTarget:
                update_error_not_target();
                break;
            case EnchantState.EnchantMovie:
                update_enchant_movie();
                break;
            case EnchantState.ResultEnchant:
                update_result_enchant();
                break;
            case EnchantState.ErrorEnchant:
                update_error_enchant();
                break;
            default:
                break;
        }

    }
    #endregion System

    #region 更新状態

    /// <summary>
    /// none
    /// </summary>
    void ui_state_update_none()
    {
    }

    /// <summary>
    /// ウェイトフェード
    /// </summary>
    void ui_state_update_wait_fade()
    {
        // The state moves to WaitInitialize before initialization starts, so this branch runs only
        // once per opening.
        if (SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad)
        {
            current_state = UIState.WaitInitialize;
            start_initialize();
        }
    }


    /// <summary>
    /// UI初期化待ち
    /// </summary>
    void ui_state_update_wait_initialize()
    {
        // load_object_callback clears this flag. If the prefab fails to load, the flag stays set
        // and the outer state stays WaitInitialize.
        if (is_wait_initialize)
        {
            return;
        }

        current_state = UIState.Show;
    }

    /// <summary>
    /// 強化書選択
    /// </summary>
    void ui_state_show()
    {
        // Covers frames where the menu object is already released.
        if (ui_menu == null)
        {
            return;
        }

        ui_menu.Update();
        arms_skill_enchant_update();
    }
    #endregion 更新状態

    #region 初期化

    /// <summary>
    /// 初期化開始
    /// </summary>
    private void start_initialize()
    {
        is_wait_initialize = true;

        // The handler is registered before the request call. A true result leaves it in place to
        // start the prefab load when the request ends. A false result removes it and loads the
        // prefab at once.
        SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_inventry_update_initialize);

        if (SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty(false))
        {
        }
        else
        {
            SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_inventry_update_initialize);
            Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, load_object_callback);
        }
    }
    #endregion 初期化

    #region SE

    /// <summary>キャンセルSE</summary>
    private void se_cancel()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }

    /// <summary>決定SE</summary>
    private void se_enter()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
    }

    /// <summary>強化SE</summary>
    private void se_streng()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_STRENG);
    }

    #endregion SE

    #region 

    /// <summary>
    /// 強化書 有効期限チェック
    /// </summary>
    private bool check_expiration_date_enchant_scroll(InventoryItemParameter _item_param)
    {
        // A true value makes on_use_enchant_scroll_button show the expired error instead of moving
        // on to target selection.
        return _item_param.isExpirationCheck;
    }


    /// <summary>
    /// 上書き強化かチェック
    /// </summary>
    private bool check_enchant_overwrite(InventoryItemParameter _item_param, int _slot_no)
    {
        // Returns true only when the slot holds a skill whose data has a non-zero Id. A null
        // collection, null skill, null skill data or an Id of 0 all count as an empty slot, which
        // skips the overwrite dialog.
        ArmsSkillCollection arms_skill_collection = _item_param.armsSkillCollection;
        if (null != arms_skill_collection)
        {
            EquipSkill arms_skill = arms_skill_collection.GetArmsSkill(_slot_no);
            if (null != arms_skill &&
                null != arms_skill.skillData &&
                0 != arms_skill.skillData.Id )
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region リストアップ

    /// <summary>
    /// 強化書一覧を更新
    /// </summary>
    private void UpdateEnchantScrollItemList()
    {
        // Cleared first so that rebuilding after each inventory refresh does not leave duplicates.
        list_enchant_scroll.Clear();
        // Scrolls can sit in both the bag and the garage, so both are scanned with the same
        // item-type filter. Bag entries are added first.
        InventoryItemParameter[] weapons = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(Geo.Common.GameParameter.InventoryType.Bag, delegate_find_enchant_scroll);
        InventoryItemParameter[] items = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(Geo.Common.GameParameter.InventoryType.Garage, delegate_find_enchant_scroll); 
        AddEnchantScrollItemList(weapons);
        AddEnchantScrollItemList(items);
    }

    private void AddEnchantScrollItemList(InventoryItemParameter[] _params)
    {
        // Appends in array order, so the list order is the inventory's order.
        for (int i = 0, count = _params.Length; i < count; ++i)
        {
            list_enchant_scroll.Add(_params[i]);
        }
    }

    private void AddEnchantScrollItemList(InventoryItemParameter _param)
    {
        list_enchant_scroll.Add(_param);
    }

	/// <summary>
	/// カスタマイズアイテム判定
	/// </summary>
	private bool delegate_find_enchant_scroll(InventoryItemParameter _param)
	{
		// Scrolls are matched only by item type; expiry is checked later, when the scroll is used.
		return _param.itemType == ItemType.EnchantScroll;
	}

    /// <summary>
    /// 強化対象一覧を更新
    /// </summary>
    private void UpdateEnchantTargetItemList()
    {
        // Targets come only from the bag. The filter reads select_enchant_scroll_recipe, so this
        // list must be rebuilt after a scroll is chosen. With no scroll chosen, every Arms item in
        // the bag is listed.
        list_enchant_target.Clear();
        InventoryItemParameter[] weapons = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(Geo.Common.GameParameter.InventoryType.Bag, delegate_find_enchant_target);
        AddEnchantTargetList(weapons);
    }

    private void AddEnchantTargetList(InventoryItemParameter[] _params)
    {
        for (int i = 0, count = _params.Length; i < count; ++i)
        {
            list_enchant_target.Add(_params[i]);
        }
    }

    private void AddEnchantTargetList(InventoryItemParameter _param)
    {
        list_enchant_target.Add(_param);
    }

	/// <summary>
	/// 強化対象判定
	/// </summary>
    private bool delegate_find_enchant_target(InventoryItemParameter _param)
    {
        ItemType item_type = _param.itemType;
        // A recipe with no PermissionType, or no recipe selected yet, admits any arms item. A
        // recipe with a PermissionType admits only items whose AvatarTypeID matches it, and the
        // item type is not checked in that case. The && binds tighter than ||, which gives exactly
        // these two cases.
        AvatarType avatar_type = select_enchant_scroll_recipe == null ? AvatarType.None : select_enchant_scroll_recipe.PermissionType;
		if (item_type == ItemType.Arms && avatar_type == AvatarType.None
            || (avatar_type != AvatarType.None && avatar_type == _param.masterData.AvatarTypeID))
        {
			return true;
		}

		return false;
	}
    #endregion

    private void initialize_ui(GameObject _prefab)
    {
        // Only the close button is bound here. The other buttons are rebound by each state and
        // selection callback.
        GameObject menu_object = GameObject.Instantiate(_prefab) as GameObject;
        ArmsSkillEnchantMenuUI ui = menu_object.GetComponent<ArmsSkillEnchantMenuUI>();

        // The filter, sort and grant-skill-window-closed handlers are fixed for the menu's
        // lifetime.
        ui_menu = new ArmsSkillEnchantMenu(ui, on_change_filter, on_change_sort, on_close_grant_skill_window);
        ui_menu.Initialize();
        ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.CloseButton, on_close_button);
    }

    /// <summary>
    /// 初期化完了
    /// UI読み込み開始
    /// </summary>
    private void on_inventry_update_initialize()
    {
        // The handler removes itself first, so later inventory refreshes, such as the one after an
        // enchant, do not load the prefab again.
        SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_inventry_update_initialize);
        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, load_object_callback);
    }

    /// <summary>
    /// UIロード終了
    /// 初期化終了
    /// </summary>
    private void load_object_callback(ResourceHolder _load_object, int _kickback_id)
    {
        GameObject prefab = ResourceHolder.GetResource<GameObject>(_load_object);
        if (null == prefab)
        {
            return;
        }

        // Kept so that Hide can release the loaded resource.
        resource_holder_manager.Add(_load_object);

        // The UI must exist before change_state, because the scroll-selection init writes to
        // ui_menu.
        initialize_ui(prefab);
        UpdateEnchantScrollItemList();
        UpdateEnchantTargetItemList();

        // Registered only after loading. From then on, each inventory refresh replays the current
        // state's init_ step through on_update_inventory.
        SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_update_inventory);
        is_wait_initialize = false;
        change_state(EnchantState.WaitSelectEnchantScroll);

        // Camera rendering stays off while the menu covers the screen, and Hide turns it back on.
        SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(false);

        SingletonMonoBehaviour<UILoadingManager>.Instance.HideWithFade();
    }

    /// <summary>
    /// 強化書がクリックされた
    /// </summary>
    private void on_enchant_scroll_select_item_list(InventoryItemParameter _parameter)
    {
        if (null == _parameter)
        {
            return;
        }

        // In scroll selection, Decide uses the scroll and Return opens the list of skills it can
        // grant. Both are rebound on each pick because target selection rebinds Decide.
        ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.DecideButton, on_use_enchant_scroll_button);
        ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.ReturnButton, on_open_grant_skill_window_button);

        select_enchant_scroll = _parameter;
        // The recipe's TableId selects the lot table rows. They are copied into the shared list
        // that open_grant_skill_window shows.
        select_enchant_scroll_recipe = MasterDataManager.avatarSkillInstallRecipeDataManager.Find(_parameter.masterID);
        MasterDataManager.avatarSkillInstallLotTableDataManager.Find(select_enchant_scroll_recipe.TableId, ref select_enchant_scroll_lot_table_data_list);

        ui_menu.SetDetailItem(_parameter);
    }

    /// <summary>
    /// 強化対象がクリックされた
    /// </summary>
    private void on_enchant_target_select_item_list(InventoryItemParameter _parameter)
    {
        if (null == _parameter)
        {
            return;
        }

        // Decide starts the enchant only once a target has been picked. A filter change unbinds it
        // again.
        ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.DecideButton, on_excute_enchant_button);

        select_target = _parameter;

        ui_menu.SetDetailItem(_parameter);
    }

    /// <summary>戻るボタン</summary>
    private void on_open_grant_skill_window_button(int _kickback)
    {
        // Ignored until a scroll is chosen, because the skill list comes from the chosen scroll's
        // recipe.
        if (select_enchant_scroll == null)
        {
            return;
        }

        se_enter();
        open_grant_skill_window();
    }

    /// <summary>使うボタン</summary>
    private void on_use_enchant_scroll_button(int _kickback)
    {
        if (select_enchant_scroll == null)
        {
            ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.UseButton, on_use_enchant_scroll_button);
            return;
        }

        se_enter();

        // The targets are rebuilt now that the recipe's PermissionType is known. Having no target
        // is checked before expiry, so an expired scroll with no valid targets shows the
        // not-target error.
        UpdateEnchantTargetItemList();
        if ( list_enchant_target.Count <= 0 )
        {
            change_state(EnchantState.ErrorNotTarget);
            return;
        }

        // Both errors lead back to scroll selection without clearing the chosen scroll, so the
        // user can pick again.
        if (check_expiration_date_enchant_scroll(select_enchant_scroll))
        {
            change_state(EnchantState.ErrorExpired);
            return;
        }

        change_state(EnchantState.WaitSelectEnchantTarget);
    }

    /// <summary>実行ボタン</summary>
    private void on_excute_enchant_button(int _kickback)
    {
        // With no target chosen, the click only rebinds Decide to this handler.
        if (select_target == null)
        {
            ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.DecideButton, on_excute_enchant_button);
            return;
        }

        se_enter();

        // A filled slot adds one more dialog. Its Yes leads to ConfirmEnchant, so an overwrite
        // asks twice before sending.
        if ( check_enchant_overwrite(select_target, select_skill_slot_no) )
        {
            change_state(EnchantState.ConfirmOverWrite);
        }
        else
        {
            change_state(EnchantState.ConfirmEnchant);
        }
    }

    /// <summary>戻るボタン</summary>
    private void on_return_button(int _kickback)
    {
        se_cancel();
        // Coming from target selection counts as a fresh entry, so the scroll list is rebuilt and
        // the scroll choice cleared.
        change_state(EnchantState.WaitSelectEnchantScroll);
    }

    /// <summary>閉じるボタン</summary>
    private void on_close_button(int _kickback)
    {
        se_cancel();
        Hide();
    }

    /// <summary>インベントリ更新</summary>
    private void on_update_inventory()
    {
        // Re-entering the current state runs its init_ step again with old_enchant_state set to
        // the same state. For the two selection states, that rebuilds the lists and clears the
        // selection. For the Wait states, change_state has no case, so nothing happens.
        change_state(current_enchant_state);
    }

    /// <summary>フィルター変更アクション</summary>
    private void on_change_filter(ItemCategoryAndFilterType _type)
    {
        // Only target selection reacts. The full target list is rebuilt from the inventory before
        // the Avatar filter is applied, so filters never stack. The selection and the Decide
        // binding are dropped because the picked item may have been filtered out.
        if (current_enchant_state == EnchantState.WaitSelectEnchantTarget)
        {
            UpdateEnchantTargetItemList();
           InventoryItemParameter[] contentsTarget = ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(list_enchant_target.ToArray(), ItemCategoryAndFilterType.Avatar, _type);

            list_enchant_target.Clear();

            AddEnchantTargetList(contentsTarget);

            select_target = null;

            ui_menu.SetItemScroll(list_enchant_target.ToArray());
            ui_menu.SetDetailItem(null);

            ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.DecideButton, null);
        }
    }

	/// <summary>ソート変更アクション</summary>
	private void on_change_sort(ItemCategoryAndFilterType type)
	{
	}

    /// <summary>
    /// 強化書一覧を更新
    /// </summary>
    private void update_enchant_scroll_list()
    {
    }

    /// <summary>
    /// 強化対象一覧を更新
    /// </summary>
    private void update_enchant_target_list()
    {
    }

    /// <summary>
    /// 装備スキル導入
    /// </summary>
    private bool excute_enchant(InventoryItemParameter _enchant_scroll_item_param, InventoryItemParameter _enchant_target_item_param)
    {
        // Returns false only when an argument is null. Otherwise the request is sent and true is
        // returned at once; the outcome arrives later in callback_excute_enchant.
        if (null == _enchant_scroll_item_param || 
            null == _enchant_target_item_param)
        {
            return false;
        }

        // The scroll's inventory unique ID is what gets sent as the recipe ID, next to the
        // target's unique ID.
        long recipe_id = _enchant_scroll_item_param.uniqueID;
        long item_id = _enchant_target_item_param.uniqueID;
        SingletonMonoBehaviour<ForgeCommManager>.Instance.RequestArmsSkillEnchant(recipe_id, item_id, callback_excute_enchant);
        return true;
    }

    /// <summary>
    /// 装備スキル導入コールバック
    /// </summary>
    void callback_excute_enchant(ReqResTimeoutResult _result, AvatarSkillInstallRes _skill_install_res)
    {
        // Only a transport success with a non-null response and a Success code returns early.
        // Every other path, including every listed error code and failure result, ends in
        // ErrorEnchant below.
        if (ReqResTimeoutResult.Success == _result)
        {
            if(null != _skill_install_res)
            {
                if(AvatarSkillInstallRes.ResultCode.Success == _skill_install_res.Result)
                {
                    // The local item is updated before the result state, so the result display
                    // shows the new skill.
                    set_result_param(select_target, _skill_install_res);

                    change_state(EnchantState.ResultEnchant);

                    // If the target is equipped, player status is marked dirty so it is
                    // recalculated with the new skill.
                    if(null != select_target && SingletonMonoBehaviour<GameManager>.Instance.IsEquipParts(select_target.uniqueID))
                    {
                        SingletonMonoBehaviour<PlayerStatusManager>.Instance.SetDirty();
                    }

					return;
                }
                else
                {
                    switch ( _skill_install_res.Result )
                    {
                    case AvatarSkillInstallRes.ResultCode.NoSuchItem:
                        break;
                    case AvatarSkillInstallRes.ResultCode.NoAvatar:
                        break;
                    case AvatarSkillInstallRes.ResultCode.NoSuchRecipe:
                        break;
                    case AvatarSkillInstallRes.ResultCode.PermissionTypeIsNotMatch:
                        break;
                    case AvatarSkillInstallRes.ResultCode.Error:
                        break;
                    default:
                        break;
                    }
                }
            }
            else
            {
            }
        }
        else
        {
            switch (_result)
            {
                case ReqResTimeoutResult.Error:
                    {
                      
                    }
                    break;
                case ReqResTimeoutResult.InvalidPacketCode:
                    {
                       
                    }
                    break;
                case ReqResTimeoutResult.Timeout:
                    {
                       
                    }
                    break;
                default:
                    break;
            }
        }
        change_state(EnchantState.ErrorEnchant);
    }

    /// <summary>
    /// Writes the returned skill ID and level into slot 0 of the target's collection. A null target
    /// or collection leaves the item unchanged.
    /// </summary>
    void set_result_param(InventoryItemParameter _target, AvatarSkillInstallRes _res)
    {
        if (null != _target)
        {
            ArmsSkillCollection arms_skill_collection = _target.armsSkillCollection;
            if (null != arms_skill_collection)
            {
                arms_skill_collection.Set(0,_res.ArmsSkillId, _res.SkillLevel, true);
            }
        }
    }

    /// <summary>
    /// ステート変更
    /// </summary>
    void change_state(EnchantState _state)
    {
        // The previous state is saved before any init_ step runs, because the selection inits
        // branch on it.
        old_enchant_state = current_enchant_state;
        current_enchant_state = _state;

        // States with no case here, such as the Wait states, only record the change.
        switch (_state)
        {
            case EnchantState.WaitSelectEnchantScroll:
                init_wait_select_enchant_scroll();
                break;
            case EnchantState.WaitSelectEnchantTarget:
                init_wait_select_enchant_target();
                break;
            case EnchantState.ConfirmOverWrite:
                init_confirm_over_write();
                break;
            case EnchantState.ConfirmEnchant:
                init_confirm_enchant();
                break;
            case EnchantState.ErrorExpired:
                init_error_expired();
                break;
            case EnchantState.ErrorNotTarget:
                init_error_not_target();
                break;
            case EnchantState.EnchantMovie:
                init_enchant_movie();
                break;
            case EnchantState.ResultEnchant:
                init_result_enchant();
                break;
            case EnchantState.ErrorEnchant:
                init_error_enchant();
                break;
            case EnchantState.UpdateItemData:
                init_update_item_data();
                break;
            default:
                break;
        }   
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void init_wait_select_enchant_scroll()
    {
        // Returning from the expired or not-target error keeps the list and the chosen scroll, and
        // only rebinds Decide so the user can retry. Any other entry rebuilds the scroll list,
        // clears the scroll, recipe and lot table, and resets the detail pane and title.
        if ((old_enchant_state != EnchantState.ErrorExpired)
            && (old_enchant_state != EnchantState.WaitErrorExpired)
            && (old_enchant_state != EnchantState.ErrorNotTarget)
            && (old_enchant_state != EnchantState.WaitErrorNotTarget))
        {
            UpdateEnchantScrollItemList();

            select_enchant_scroll = null;
            select_enchant_scroll_recipe = null;
            select_enchant_scroll_lot_table_data_list.Clear();

            ui_menu.SetVisibleBackFade(false);
            ui_menu.SetupEnchantScrollCategoryButton();

            ui_menu.SetItemScroll(list_enchant_scroll.ToArray());

            ui_menu.SetCallbackSelectItemList(on_enchant_scroll_select_item_list);

            ui_menu.SetDetailItem(null);

            ui_menu.SetTitleText(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuTitleSelectEnchantScroll));
        }
        else
        {
            ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.DecideButton, on_use_enchant_scroll_button);
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void init_wait_select_enchant_target()
    {
        // Returning from a confirm dialog or the expired error keeps the target list and the
        // chosen target, and only rebinds Decide. Any other entry clears the target and binds
        // Return to go back to scroll selection.
        if ((old_enchant_state != EnchantState.ConfirmEnchant)
            && (old_enchant_state != EnchantState.WaitConfirmEnchant)
            && (old_enchant_state != EnchantState.ErrorExpired)
            && (old_enchant_state != EnchantState.WaitErrorExpired)
            && (old_enchant_state != EnchantState.ConfirmOverWrite)
            && (old_enchant_state != EnchantState.WaitConfirmOverWrite))
        {
            select_target = null;

            ui_menu.SetVisibleBackFade(false);
            ui_menu.SetupEnchantTargetCategoryButton();

            ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.ReturnButton, on_return_button);

            ui_menu.SetItemScroll(list_enchant_target.ToArray());

            ui_menu.SetCallbackSelectItemList(on_enchant_target_select_item_list);

            ui_menu.SetDetailItem(null);

            ui_menu.SetTitleText(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuTitleSelectEnchantTarget));
        }
        else
        {
            ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.DecideButton, on_excute_enchant_button);
        }
    }

    /// <summary>
    /// 上書き確認までの初期化
    /// </summary>
    void init_confirm_over_write()
    {
 
    }

    /// <summary>
    /// 上書き確認更新
    /// </summary>
    void update_confirm_over_write()
    {
        // Waits until no message box is open. If show_window returns false, the flow falls back to
        // target selection instead of waiting for a button.
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false)
        {
            // メッセージボックスで確認
            if (ui_menu.show_window(ArmsSkillEnchantMenu.WindowType.OverWriteConfirm, MessageBoxType.Selections2, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuConfirmOverWrite),
                new ParamGeneralWindowButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, confirm_over_write_no, true),
                new ParamGeneralWindowButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, confirm_over_write_yes, false))
                )
            {
                change_state(EnchantState.WaitConfirmOverWrite);
            }
            else 
            {
                change_state(EnchantState.WaitSelectEnchantTarget);
            }
        }
    }

    /// <summary>上書きしてよろしいですか？はい</summary>
    void confirm_over_write_yes()
    {
        se_enter();
        // ConfirmEnchant opens the second dialog on the next polled frame.
        change_state(EnchantState.ConfirmEnchant);
    }

    /// <summary>上書きしてよろしいですか？いいえ</summary>
    void confirm_over_write_no()
    {
        se_cancel();
        // Returns to target selection from a confirm dialog, so the chosen target is kept.
        change_state(EnchantState.WaitSelectEnchantTarget);
    }

    /// <summary>
    /// 導入確認までの初期化
    /// </summary>
    void init_confirm_enchant()
    {

    }

    /// <summary>
    /// 導入確認更新
    /// </summary>
    void update_confirm_enchant()
    {
        // Same pattern as the overwrite dialog, with the chosen scroll's name put into the
        // message.
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false)
        {
            // メッセージボックスで確認
            if (ui_menu.show_window(ArmsSkillEnchantMenu.WindowType.EnchantConfirm, MessageBoxType.Selections2, string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuConfirmEnchant), select_enchant_scroll.Name),
                new ParamGeneralWindowButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, confirm_enchant_no, true),
                new ParamGeneralWindowButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, confirm_enchant_yes, false))
                )
            {
                change_state(EnchantState.WaitConfirmEnchant);
            }
            else 
            {
                change_state(EnchantState.WaitSelectEnchantTarget);
            }
        }
    }

    /// <summary>導入してよろしいですか？はい</summary>
    void confirm_enchant_yes()
    {
        se_enter();
        // EnchantMovie sends the request as soon as it is entered.
        change_state(EnchantState.EnchantMovie);
    }

    /// <summary>導入してよろしいですか？いいえ</summary>
    void confirm_enchant_no()
    {
        se_cancel();
        change_state(EnchantState.WaitSelectEnchantTarget);
    }

    /// <summary>
    /// 有効期限切れ表示までの初期化
    /// </summary>
    void init_error_expired()
    {

    }

    /// <summary>
    /// 有効期限切れメッセージ更新
    /// </summary>
    void update_error_expired()
    {
        // A message box with one button. If it cannot be shown, the flow returns to scroll
        // selection at once.
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false)
        {
            if (ui_menu.show_window(ArmsSkillEnchantMenu.WindowType.EnchantScrollExpiredNotice, MessageBoxType.Selections1, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuErrorExpired), new ParamGeneralWindowButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, error_expired_yes, true)))
            {
                change_state(EnchantState.WaitErrorExpired);
            }
            else
            {
                change_state(EnchantState.WaitSelectEnchantScroll);
            }
        }
    }

    /// <summary>有効期限切れを表示した後に表示[はい]</summary>
    void error_expired_yes()
    {
        // SE_セットアップ
        se_enter();
        // The previous state is then WaitErrorExpired, so the scroll selection keeps its list and
        // choice.
        change_state(EnchantState.WaitSelectEnchantScroll);
    }

    /// <summary>
    /// 対象外メッセージ表示までの初期化
    /// </summary>
    void init_error_not_target()
    {

    }

    /// <summary>
    /// 対象外メッセージ更新
    /// </summary>
    void update_error_not_target()
    {
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false)
        {
            // Same handling as the expired error, using the not-target message.
            if (ui_menu.show_window(ArmsSkillEnchantMenu.WindowType.NotEnchantTargetNotice, MessageBoxType.Selections1, Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuErrorNotTarget), new ParamGeneralWindowButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, error_not_target_yes, true)))
            {
                change_state(EnchantState.WaitErrorNotTarget);
            }
            else
            {
                change_state(EnchantState.WaitSelectEnchantScroll);
            }
        }
    }

    /// <summary>対象外を表示した後に表示[はい]</summary>
    void error_not_target_yes()
    {
        // SE_セットアップ
        se_enter();
        // The previous state is WaitErrorNotTarget, so the scroll selection is kept here too.
        change_state(EnchantState.WaitSelectEnchantScroll);
    }

    /// <summary>
    /// 導入演出までの初期化
    /// </summary>
    void init_enchant_movie()
    {
        // The title switches to the result wording before the request is sent.
        ui_menu.SetTitleText(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuTitleResult));

        if ( false == excute_enchant(select_enchant_scroll, select_target) )
        {
            change_state(EnchantState.ErrorEnchant);
        }
        // WaitEnchantMovie idles until callback_excute_enchant moves on to ResultEnchant or
        // ErrorEnchant.
        change_state(EnchantState.WaitEnchantMovie);
    }

    /// <summary>
    /// 導入演出
    /// </summary>
    void update_enchant_movie()
    {

    }

    /// <summary>
    /// 導入結果更新するまでの初期化
    /// </summary>
    void init_result_enchant()
    {

    }

    /// <summary>
    /// 導入結果
    /// </summary>
    void update_result_enchant()
    {
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false)
        {
            // The target shown here already carries the skill written by set_result_param.
            se_streng();

            // 導入結果表示
            ui_menu.ShowResult(select_target, result_enchant_yes);
     
            // 更新待ち
            change_state(EnchantState.WaitResultEnchant);
        }
    }

    /// <summary>
    /// 導入結果を表示した後に表示[はい]
    /// </summary>
    void result_enchant_yes(int _kickback)
    {
        se_enter();
        ui_menu.CloseResult();
        // Closing the result starts an inventory refresh so that the scroll and target data come
        // from the server.
        change_state(EnchantState.UpdateItemData);
    }

    /// <summary>
    /// エラー表示更新するまでの初期化
    /// </summary>
    void init_error_enchant()
    {

    }

    /// <summary>
    /// エラー表示
    /// </summary>
    void update_error_enchant()
    {
        if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake == false)
        {
            // Uses a one-button message box. If it cannot be shown, the flow returns straight to
            // scroll selection.
            if (ui_menu.show_window(ArmsSkillEnchantMenu.WindowType.OverWriteConfirm, MessageBoxType.Selections1, string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ArmsSkillEnchantMenuErrorEnchant), string.Empty),
                new ParamGeneralWindowButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, error_enchant_yes, true))
                )
            {
                change_state(EnchantState.WaitErrorEnchant);
            }
            else
            {
                change_state(EnchantState.WaitSelectEnchantScroll);
            }
        }
    }

    /// <summary>
    /// エラー表示を表示した後に表示[はい]
    /// </summary>
    void error_enchant_yes()
    {
        se_enter();
        ui_menu.CloseResult();
        // The previous state is WaitErrorEnchant, so scroll selection fully resets the list and
        // the choice.
        change_state(EnchantState.WaitSelectEnchantScroll);
    }

    /// <summary>
    /// 選択強化書、装備対象のデータを更新
    /// </summary>
    void init_update_item_data()
    {
        // The handler is registered before the request and removes itself when it runs, so it
        // fires once per refresh.
        SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_inventry_update);

        SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.All, false);

        // The inner state stays here until on_inventry_update runs.
        change_state(EnchantState.WaitUpdateItemData);
    }

    /// <summary>
    /// アイテムデータを取得後、表示する
    /// </summary>
    private void on_inventry_update()
    {
        SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_inventry_update);

        // The previous state is WaitUpdateItemData, so the scroll list is rebuilt from the
        // refreshed inventory and the selection is cleared.
        change_state(EnchantState.WaitSelectEnchantScroll);
    }

    /// <summary>
    /// スキル付与リストを開く
    /// </summary>
    private void open_grant_skill_window()
    {
        // The shown rows are the lot table entries loaded for the chosen scroll when it was
        // picked.
        ui_menu.OpenGrantSkillWindow(select_enchant_scroll_lot_table_data_list.ToArray());
        return;
    }

    /// <summary>
    /// スキル付与リストを閉じた
    /// </summary>
    private void on_close_grant_skill_window()
    {
        se_cancel();
        ui_menu.SetVisibleBackFade(false);
        // Return is rebound so the user can open the skill list again while the scroll stays
        // selected.
        ui_menu.SetButtonCallback(ArmsSkillEnchantMenu.ButtonType.ReturnButton, on_open_grant_skill_window_button);
    }
}
