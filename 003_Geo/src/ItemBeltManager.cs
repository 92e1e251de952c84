/*
 * Builds the battle item belt. Initialize finds the belt root, pins it to the bottom-centre
 * anchor, has the root create the belt prefab, routes icon presses to on_use_item, and leaves the
 * belt hidden. UpdateItem turns usable bag items into one entry per master ID and passes the list,
 * sorted, to the prefab. When an icon is pressed, on_use_item checks that the player can act, asks
 * the item-use unit for an action, sends it if there is one, and marks the bag dirty.
 */
using System;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using UnityEngine;

/// <summary>
/// Snapshot of one belt entry. The setters are private, so changing a count means building a new
/// value, as UpdateItem does with the second constructor.
/// </summary>
public struct ItemBeltIconParam
{
    /// <summary>
    /// With a null item, every member keeps the default that : this() gave it.
    /// </summary>
    public ItemBeltIconParam( InventoryItemParameter _item_param ) : this()
    {
        if (_item_param == null)
        {
            return;
        }

        iconParam = _item_param.iconParam;
        itemName = _item_param.Name;
        itemValue = _item_param.Amount;
        itemMasterId = _item_param.masterID;
    }

    /// <summary>
    /// Copies an entry and adds _add_value to its count, e.g. an entry of 3 with 2 added gives 5.
    /// </summary>
    public ItemBeltIconParam( ItemBeltIconParam _param, int _add_value ) : this()
    {
        iconParam  = _param.iconParam;
        itemName   = _param.itemName;
        itemValue  = _param.itemValue + _add_value;
        itemMasterId = _param.itemMasterId;
    }

    public ItemIconParam iconParam
    {
        get;
        private set;
    }


    public int itemMasterId
    {
        get;
        private set;
    }


    public string itemName
    {
        get;
        private set;
    }


    public int itemValue
    {
        get;
        private set;
    }
}

public class ItemBeltManager : Singleton<ItemBeltManager>, IVisibleHandler
{
    private const string PATH_ROOT = "BattleUI/ItemBeltRoot";


    /// <summary>
    /// UIのルートオブジェクト
    /// </summary>
    GameObject obj_root;


    /// <summary>
    /// 生成したItemBeltのUI
    /// </summary>
    ItemBeltPrefab ui_item_belt;


    /// <summary>
    /// 表示状態
    /// </summary>
    public bool isOpen { get; private set; }


    /// <summary>
    /// UI情報を初期化する
    /// </summary>
    public void Initialize()
    {
        // obj_root also serves as the initialised flag, so repeat calls keep the one belt UI that
        // already exists.
        if (null != obj_root)
        { // 初期化済み
            return;
        }

        this.obj_root = UIManager.FindChildObject(PATH_ROOT);
        var rect = obj_root.GetComponent<RectTransform>();
        var anchor_pos = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Bottom);
        rect.anchoredPosition = new Vector2(anchor_pos.x, anchor_pos.y);

        var obj_script = obj_root.GetComponent<ItemBeltRoot>();
        this.ui_item_belt = obj_script.CreateUI();
        this.ui_item_belt.Initialize( this.on_use_item );

        // Close calls into ui_item_belt, so it has to come after the prefab is created. The belt
        // then stays hidden until Open is called.
        this.Close();
    }


    #region public method
    /// <summary>
    /// UIを開く
    /// </summary>
    public void Open()
    {
        // Requires Initialize first. Showing also restarts the belt's slide-in animation.
        this.ui_item_belt.SetVisible(true);
        this.isOpen = true;
    }

    /// <summary>
    /// UIを閉じる
    /// </summary>
    public void Close()
    {
        this.ui_item_belt.SetVisible(false);
        this.isOpen = false;
    }
    #endregion


    /// <summary>
    /// Rebuilds the whole list from the bag on each call. It skips empty slots, items that are
    /// neither Expendables nor Trap, and items whose EnableInt is above the player's total
    /// intelligence.
    /// </summary>
    public void UpdateItem()
    {
        List<ItemBeltIconParam> a_param_list = new List<ItemBeltIconParam>();
        var a_item = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(InventoryType.Bag);
        for (int i = 0; i < a_item.Length; i++)
        {
            var item = a_item[i];
            if (item.Amount == 0)
            {
                continue;
            }

            if (item.itemType != ItemType.Expendables && item.itemType != ItemType.Trap)
            { // Belt中に飲み物かフラスコ以外のアイテム
                continue;
            }

            int enable_int = item.masterData.EnableInt; // 使用できる知力
            if (SingletonMonoBehaviour<PlayerStatusManager>.Instance.totalIntelligence < enable_int)
            { // 使用できない飲み物
                continue;
            }

            // Several bag slots can hold the same master ID, and they merge into one entry with
            // the summed count, e.g. slots of 5 and 3 give one entry of 8.
            int find_index = a_param_list.FindIndex(_a => (_a.itemMasterId == item.masterID));
            if (find_index >= 0)
            { // 既存に存在していればスタックする
                a_param_list[find_index] = new ItemBeltIconParam(a_param_list[find_index], item.Amount);
            }
            else
            { // 新規
                a_param_list.Add(new ItemBeltIconParam(item));
            }
        }

        // Orders entries by ascending master ID, so belt order does not depend on the order of bag
        // slots.
        a_param_list.Sort((_a, _b) => (_a.itemMasterId - _b.itemMasterId));

        this.ui_item_belt.SetBeltItem(a_param_list);
    }

    /// <summary>
    /// Receives the master ID of a pressed icon. Each guard returns without doing anything, so a
    /// press before the game exists, while input is disabled or while not grounded has no effect.
    /// </summary>
    private void on_use_item( int _item_master_id )
    {
        if( false == SingletonMonoBehaviour<GameManager>.IsEntity || null == SingletonMonoBehaviour<GameManager>.Instance.player )
        { // ゲームが生成されていない
            return;
        }

        var player_controller = SingletonMonoBehaviour<GameManager>.Instance.playerController;
        if (false == player_controller.isEnabledControl)
        { // 入力処理が行えない
            return;
        }

        if(PlayerLocationState.Grounded != player_controller.LocationState)
        { // Normalステート以外はアイテムを使用できない
            return;
        }

        var item_use_tracer = player_controller.GetOperationUnit<IPlayerItemUse>( OperationUnitType.PlayerItemUse );

        var action = item_use_tracer.UseItemMasterID( _item_master_id );

        // ACTION_NONE means there is nothing to send, but the bag is still marked dirty below.
        if (action != ActionControl.ACTIONS.ACTION_NONE)
        {
            player_controller.ReserveSendPlayerAction(action, 0, false); // 通信開始
        }

        SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag(InventoryDirtyFlag.Bag);
    }

    /// <summary>
    /// Does nothing until Initialize has created the belt. It then registers the belt's
    /// cameraStopper rect with the given suppression target.
    /// </summary>
    public void RegisterForCameraSuppression(ICameraSuppression _camera_suppression)
    {
        // UIの取得が完了しているか
        if (null == this.ui_item_belt)
        { // 初期化に失敗しているかタイミングが間に合っていない
            return;
        }

        if (null == _camera_suppression)
        { // 何らかの事情でセットすることが不可能な場合
            return;
        }

        _camera_suppression.RegisterCameraSuppression(this.ui_item_belt.cameraStopper, CameraSuppressionType.Both);
    }

    public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
    {
        // Both arguments are ignored, and the handler is simply given the root object.
        return this.obj_root;
    }
}
