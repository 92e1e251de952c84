/*
 * Runs the arms improvement menu, from opening to closing. AwakeMenu starts a loading fade, and
 * Update then steps current_state through WaitFade, WaitInitialize and Show. Initialization may
 * first wait for an inventory list request, then loads the menu prefab asynchronously; its
 * callback builds the UI, subscribes to inventory updates and enters the top screen. A second
 * state, current_improve_state, records whether the top list, attribute enhance or skill install
 * is active, and both inventory updates and the close button dispatch on it. Hide tears everything
 * down and runs the stored close callback last.
 */
using System.Linq;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;
using Geo.Common;
using WordsAndText;

public class ArmsImproveManager
    : Singleton<ArmsImproveManager>
    , IWindow
{
    public WindowPriority Priority { get { return WindowPriority.ArmsImproveMenu; } }
    /// <summary> コントロールが可能か </summary>
    public bool IsEnableControll { get { return current_state == UIState.Show
        ; } }
    /// <summary> 閉じる </summary>
    public void OnEscape()
    {
        // Escape goes through the same handler as the close button, so inside a subsystem it steps
        // back to the top screen instead of closing the whole menu.
        on_close_button();
    }

    /// <summary> メニューを開いているか </summary>
    public bool IsOpenMenu { get { return current_state != UIState.None; } }

    /// <summary> ロードしているPrefabのパス </summary>
    const string PATH_PREFAB = "Prefabs/ArmsCraftMenu";

    /// <summary> UIの参照 </summary>
    ArmsCreateMenu ui_menu;
    /// <summary> 状態 </summary>
    UIState current_state;
    /// <summary> アークスの改造画面処理の状態 </summary>
    ImproveState current_improve_state;
    /// <summary> 初期化待機中か </summary>
    bool is_wait_initialize = false;
    /// <summary> 閉じるコールバック </summary>
    ForgeManager.CallbackClose callback_close;

    // 所持データ
    /// <summary> 所持しているアーマメント </summary>
    InventoryItemParameter[] a_inventory_item;
    /// <summary> フィルター後のアーマメント </summary>
    InventoryItemParameter[] a_filtered_inventory;
    /// <summary> 選択したアークス </summary>
    InventoryItemParameter selected_arms = null;

    /// <summary> ロード済みのオブジェクトの管理 </summary>
    ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

    /// <summary> アーマメント強化システム </summary>
    ArmsAttributeEnhanceSystem attribute_enhance = null;
    /// <summary> アーマメント スキルインストールシステム </summary>
    ArmsSkillInstallSystem skill_install = null;


    // ui
    /// <summary> タイトルカラー </summary>
    readonly Color32 color_title = new Color32(205, 130, 65, 255);

    /// <summary> UIの状態 </summary>
    enum UIState
    {
        /// <summary>
        /// Closed; AwakeMenu only proceeds from this state and Hide returns to it.
        /// </summary>
        None,
        /// <summary>
        /// Set by AwakeMenu; Update leaves it once the loading screen reports isAwakeLoad.
        /// </summary>
        WaitFade,
        /// <summary>
        /// Held while is_wait_initialize is true, which lasts until load_object_callback has built
        /// the UI.
        /// </summary>
        WaitInitialize,
        /// <summary>
        /// The only state in which IsEnableControll is true and ui_menu.Update runs each frame.
        /// </summary>
        Show,
    }

    /// <summary> 改造システムの状態 </summary>
    enum ImproveState
    {
        /// <summary> 未初期化 </summary>
        NonInitialize = 0,

        /// <summary> 改造トップ画面 </summary>
        ImproveTop,

        /// <summary> アークス属性強化 </summary>
        AwakeAttributeEnhance,

        /// <summary> アークススキル取り付け </summary>
        AwakeSkillInstall,
    }

    /// <summary> 選択を解除 </summary>
    void reset_parameter()
    {
        // With no selection, start_attribute_enhance and start_skill_install fall back to the top
        // screen.
        selected_arms = null;
    }

    /// <summary> UIをリセットする </summary>
    void reset_ui()
    {
        // Called after every filter or sort change: the scroll list is rebuilt, so the detail
        // panel and both action buttons are hidden until a new item is picked.
        ui_menu.SetActiveDetail(false);
        ui_menu.SetDetailItem(null);
        ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Decide, false);
        ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Preview, false);
        ui_menu.ResetSelectItemScroll();
    }

    /// <summary>
    /// メニューを開く
    /// </summary>
    public void AwakeMenu(ForgeManager.CallbackClose _callback_close)
    {
        // A second call while open is ignored, so the first caller's close callback is kept.
        if (current_state != UIState.None)
        {
            return;
        }

        callback_close = _callback_close;
        // Update now polls the loading fade before doing any loading.
        current_state = UIState.WaitFade;

        //ウィンドウフォーカスを変更
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);

        reset_parameter();
        SingletonMonoBehaviour<UILoadingManager>.Instance.ShowWithFade();
    }

    /// <summary>
    /// メニューを閉じる
    /// </summary>
    public void Hide()
    {
        // Calling Hide on a closed menu does nothing, so callback_close cannot run twice for one
        // opening.
        if (current_state == UIState.None)
        {
            return;
        }

        // The subsystem references are only dropped here; no further call is made on them.
        if(attribute_enhance != null)
        {
            attribute_enhance = null;
        }

        if(skill_install != null)
        {
            skill_install = null;
        }

        if (ui_menu != null)
        {
            // The UI is destroyed and nulled before the state becomes None, so Update never
            // reaches a destroyed menu.
            ui_menu.DestroyUI();
            ui_menu = null;
        }

        current_state = UIState.None;

        // Removes the handler added in load_object_callback, so later inventory events no longer
        // reach on_receive_inventory_update.
        SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_receive_inventory_update);
        // Frees the prefab holder that load_object_callback registered.
        resource_holder_manager.Release();

        //ウィンドウフォーカスを変更
        Singleton<WindowFocusManager>.Instance.CloseWindow(this);

        // Reverses the lobby camera disable done when the UI was shown.
        SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(true);

        // Runs after the state is None, so a callback that reopens the menu passes the guard in
        // AwakeMenu.
        if (callback_close != null)
        {
            callback_close();
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        switch (current_state)
        {
            case UIState.None:
                break;
            case UIState.WaitFade:
                // Initialization starts only once the loading screen is up, so the prefab is
                // instantiated behind it.
                if (SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad)
                {
                    current_state = UIState.WaitInitialize;
                    start_initialize();
                }
                break;
            case UIState.WaitInitialize:
                // Cleared at the end of load_object_callback; if that callback returns early on a
                // null prefab, the menu remains in this state.
                if (!is_wait_initialize)
                {
                    current_state = UIState.Show;
                }
                break;
            case UIState.Show:
                if (ui_menu != null)
                {
                    ui_menu.Update();
                }
                break;
        }
    }

    /// <summary>
    /// 初期化処理開始
    /// </summary>
    void start_initialize()
    {
        // Set before any request so Update holds in WaitInitialize until loading finishes.
        is_wait_initialize      = true;
        //Prefabのロード
        SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_inventry_update_initialize);
        // A false return is treated as nothing to wait for: the handler is removed and the prefab
        // loads at once; otherwise the load waits for on_inventry_update_initialize.
        var is_load_inventry = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty(false);
        if (is_load_inventry == false)
        {
            SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_inventry_update_initialize);
            Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, load_object_callback);
        }
    }

    /// <summary>
    /// 所持アイテムリストの初回取得完了時処理
    /// </summary>
    void on_inventry_update_initialize()
    {
        // One-shot: it unsubscribes itself, so later inventory updates go only to
        // on_receive_inventory_update.
        SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_inventry_update_initialize);
        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, load_object_callback);
    }

    /// <summary>
    /// ロード後に呼び出されるコールバック関数
    /// </summary>
    /// <param name="_load_object"></param>
    void load_object_callback(ResourceHolder _load_object, int _kickback_id)
    {
        // On a null prefab the holder is not registered and is_wait_initialize stays true.
        GameObject prefab = ResourceHolder.GetResource<GameObject>(_load_object);
    
        if (null == prefab)
        {
            return;
        }

        // Tracked so that Hide's Release frees it.
        resource_holder_manager.Add(_load_object);

        // The UI must exist before SetTaldavexCredit and change_state, because both use ui_menu.
        initialize_ui(prefab);
        SetTaldavexCredit();

        // Subscribed only once ui_menu exists; Hide removes it again.
        SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_receive_inventory_update);
        is_wait_initialize = false;

        // Enters the top screen, which lists inventory before the loading fade is hidden.
        change_state(ImproveState.ImproveTop);

        // ロビーカメラ停止
        SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(false);
        SingletonMonoBehaviour<UILoadingManager>.Instance.HideWithFade();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_FORGE_IMPROVE);
    }

    /// <summary>
    /// UIを初期化
    /// </summary>
    /// <param name="_prefab"></param>
    void initialize_ui(GameObject _prefab)
    {
        GameObject shop_menu_obj      = UnityEngine.Object.Instantiate(_prefab) as GameObject;
        // The instantiated root is expected to carry an ArmsCreateMenuUI component.
        ArmsCreateMenuUI shop_menu_ui = shop_menu_obj.GetComponent<ArmsCreateMenuUI>();

        // Category and sort changes call back into on_change_category and on_change_sort, which
        // rebuild the scroll list.
        ui_menu = new ArmsCreateMenu(shop_menu_ui, on_change_category, on_change_sort);
        ui_menu.Initialize(ArmsGradeUpDetail.DetailType.None, ItemDetailShowType.ShopMenuSell, ItemListType.LockIcon, ItemListType.ItemAmount);

        ui_menu.SetCloseCallback(on_close_button);
        ui_menu.SetCallbackSelectItemScroll(on_select_improve_target);


        ui_menu.SetTitleText(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.ImproveTitle), color_title);
        // Preview is labelled attribute enhance and Decide skill install; revert_to_improve
        // restores these same labels.
        ui_menu.SetButtonText(ArmsCreateMenu.ButtonType.Preview, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.AttributeEnhance));
        ui_menu.SetButtonText(ArmsCreateMenu.ButtonType.Decide, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SkillInstall));
    }

	/// <summary>
    /// 受け取り通知受け取り時処理
	/// </summary>
    void on_receive_inventory_update()
    {
        // Inventory changes refresh whichever screen is active; in NonInitialize nothing happens.
        switch( current_improve_state )
        {
          case ImproveState.ImproveTop:
            update_inventory_item_list();
            break;

          case ImproveState.AwakeAttributeEnhance:
            attribute_enhance.UpdateInventory();
            break ;

          case ImproveState.AwakeSkillInstall:
            skill_install.UpdateInventory();
            break;
        }
    }

    /// <summary> フェンリックスクレジットのUIを更新 </summary>
    public void SetTaldavexCredit()
    {
        // ui_menu is null before loading and after Hide, so this can be called at any time without
        // effect then.
        if (ui_menu == null)
        {
            return;
        }

        ui_menu.SetCurrentFc(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit);
    }

    /// <summary>
    /// 選択対象が変更された時
    /// </summary>
    /// <param name="_parameter"></param>
    void on_select_improve_target(InventoryItemParameter _parameter)
    {
        // A null pick is ignored and the previous selection is kept.
        if (_parameter == null)
        {
            return;
        }

        selected_arms = _parameter;
        ui_menu.SetActiveDetail(true);
        ui_menu.SetDetailItem(_parameter);
        // After a selection only Decide is shown, wired to skill install; Preview stays hidden.
        ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Preview, false);
        ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Decide, true);
        ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Decide, on_select_skill_install);
    }

    /// <summary>
    /// アークス属性強化処理へ移行
    /// </summary>
    /// <param name="_kickback"></param>
    void on_select_attribute_enhance(int _kickback)
    {
        ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Preview, on_select_attribute_enhance);
        // The enter sound plays even without a selection; the state changes only when
        // selected_arms is set.
        se_enter();
        if (selected_arms == null)
        {
            return ;
        }

        change_state(ImproveState.AwakeAttributeEnhance);
    }

    /// <summary>
    /// アークススキル取り付け処理へ移行
    /// </summary>
    /// <param name="_kickback"></param>
    void on_select_skill_install(int _kickback)
    {
        ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Decide, on_select_skill_install);
        // As with attribute enhance, the enter sound plays first and a missing selection leaves
        // the screen unchanged.
        se_enter();
        if (selected_arms == null)
        {
            return;
        }

        change_state(ImproveState.AwakeSkillInstall);
    }

    /// <summary>
    /// カテゴリ切り替え
    /// </summary>
    void on_change_category()
    {
        // Null until update_inventory_item_list first runs, so category changes before then do
        // nothing.
        if (a_inventory_item == null)
        {
            return;
        }
        // The filtered but unsorted list is kept so on_change_sort can re-sort without filtering
        // again.
        a_filtered_inventory = ui_menu.ExecuteFiltering(a_inventory_item);
        var sort_list = ui_menu.ExecuteSort(a_filtered_inventory);
        ui_menu.SetItemScroll(sort_list, true);

        reset_ui();
    }

    /// <summary>
    /// ソート切り替え
    /// </summary>
    void on_change_sort()
    {
        // Null until the first inventory list is built.
        if (a_filtered_inventory == null)
        {
            return;
        }
        var sort_list = ui_menu.ExecuteSort(a_filtered_inventory);
        ui_menu.SetItemScroll(sort_list, true);

        reset_ui();
    }

    /// <summary> 戻るボタンの処理 </summary>
    void on_close_button()
    {
        // The cancel sound plays for every close, including a step back from a subsystem.
        se_cancel();
        switch( current_improve_state )
        {
          // Only on the top screen does closing hide the menu; from a subsystem it returns to the
          // top screen.
          case ImproveState.ImproveTop:
            Hide();
            break;

          case ImproveState.AwakeAttributeEnhance:
            // Clearing the reference matters: start_attribute_enhance treats a non-null system as
            // still running and would refuse to start a new one.
            if(attribute_enhance != null)
            {
                attribute_enhance = null;
            }
            revert_to_improve();
            break;

          case ImproveState.AwakeSkillInstall:
            // Same as above for start_skill_install's running check.
            if(skill_install != null )
            {
                skill_install = null ;
            }
            revert_to_improve();
            break;
        }
    }

    /// <summary> 改造トップへ戻る </summary>
    void revert_to_improve()
    {
        // Every subsystem panel is hidden, whichever one was active.
        ui_menu.TargetArmsPickupViewVisible(false);
        ui_menu.ShowAttributeSelector(false);
        ui_menu.SetAttributeEnhanceValueVisible(false);
        ui_menu.SetItemScrollSubActive(false);
        ui_menu.SetVisibleSkillInstallWindow(false);

        // Refreshes the inventory list, which also clears selected_arms.
        change_state(ImproveState.ImproveTop);

        ui_menu.SetCloseCallback(on_close_button);
        // start_attribute_enhance and start_skill_install switched this text to Back; it is
        // restored to Exit here.
        ui_menu.SetCloseButtonText(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Exit));
        ui_menu.SetTitleText(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.ImproveTitle), color_title);
        ui_menu.SetButtonText(ArmsCreateMenu.ButtonType.Preview, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.AttributeEnhance));
        ui_menu.SetButtonText(ArmsCreateMenu.ButtonType.Decide, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SkillInstall));
        ui_menu.SetItemScrollActive(true);
        ui_menu.SetCategoryAndSortButtonActive(true);
    }

    /// <summary> キャンセルSEを再生 </summary>
    void se_cancel() { SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1); }

    /// <summary> 決定SEを再生 </summary>
    void se_enter() { SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1); }

    /// <summary> 状態を変更 </summary>
    void change_state(ImproveState _state)
    {
        // Set before dispatch, so when a start method finds no selection and calls
        // change_state(ImproveTop) again, that later value wins.
        current_improve_state       = _state;

        switch( _state)
        {
          case ImproveState.ImproveTop:
              // When this returns true the list is not rebuilt here; on_receive_inventory_update
              // rebuilds it when the request ends, since the state is already ImproveTop.
              bool exclude_empty_id_items = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty(true);
              if( exclude_empty_id_items == false )
              {
                  update_inventory_item_list();
              }
              break;

          case ImproveState.AwakeAttributeEnhance:
              start_attribute_enhance();
              break;

          case ImproveState.AwakeSkillInstall:
              start_skill_install();
              break;
        }
    }

    /// <summary> 所持しているアーマメントリストを取得 </summary>
    void update_inventory_item_list()
    {
        reset_parameter();

        // Bag items come first, followed by Garage items, in a single array.
        List<InventoryItemParameter>    list    = new List<InventoryItemParameter>( SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(GameParameter.InventoryType.Bag) );
        // Both bag and garage items are listed together; category filtering in
        // on_change_category narrows them down.
        list.AddRange( SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(GameParameter.InventoryType.Garage) );
        // Both fields point to the same merged array until on_change_category replaces the
        // filtered one.
        a_filtered_inventory    = a_inventory_item = list.ToArray();

        // Filters, sorts, fills the scroll list and resets the detail panel and buttons.
        on_change_category();
        ui_menu.SetVisibleBackFade(false);
    }

    /// <summary> アークス属性投与開始 </summary>
    void start_attribute_enhance()
    {
        // A non-null system means one is already running, and a second start is ignored.
        if( attribute_enhance != null )
        {
            return ;// 処理中
        }

        // Without a target the state goes back to the top screen, so current_improve_state does
        // not stay on AwakeAttributeEnhance.
        if( selected_arms == null )
        {
            change_state(ImproveState.ImproveTop);
            return ;// 対象アーマメント未選択
        }

        // Back signals that closing now returns to the top screen rather than leaving the menu.
        ui_menu.SetCloseButtonText(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Back));

        // The system is given on_close_button so it can leave through the same path as the back
        // button.
        attribute_enhance   = new ArmsAttributeEnhanceSystem(ui_menu, on_close_button);
        attribute_enhance.Start(selected_arms);
    }

    /// <summary> アークススキル取り付け開始 </summary>
    void start_skill_install()
    {
        // Ignores a repeated start while a skill install system is already held.
        if(skill_install != null )
        {
            return ;
        }

        if (selected_arms == null)
        {
            change_state(ImproveState.ImproveTop);
            return;// 対象アーマメント未選択
        }

        ui_menu.SetCloseButtonText(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Back));
        // Receives on_close_button and the shared ui_menu, as the attribute enhance system does.
        skill_install    = new ArmsSkillInstallSystem(ui_menu, on_close_button);
        skill_install.Start(selected_arms);
    }
}
