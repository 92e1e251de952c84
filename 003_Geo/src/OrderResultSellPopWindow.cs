/*
 * Shows a popup of order reward items that the player can tick for sale, totals their sell value,
 * and sells the ticked items from the garage inventory. AddReward fills sell_item_list, which is
 * the shared source for the slot texts, the check toggles, the total and the sell loop. Ticking a
 * slot flips that item's IsSell, and the enter button stays enabled only while some item is
 * ticked. Pressing enter asks for confirmation; a coroutine then refreshes the garage inventory
 * and sends one sell request at a time. When the loop ends, sold items are dropped from the list,
 * the display is rebuilt, and a success or failure message appears whose button closes the window.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// オーダー結果売却PopUpウィンドウ
/// </summary>
public class OrderResultSellPopWindow : MonoBehaviour, IWindow
{
    #region インスペクタ参照用変数
    [SerializeField]
    private PopUpWindow popup_window;

    [SerializeField]
    private UIBackFadeFilter back_fade;

    //戻るボタン
    [SerializeField]
    private CommonButton close_button;

    //決定ボタン
    [SerializeField]
    private CommonButton enter_button;

    //タイトルテキスト
    [SerializeField]
    Text title_text;

    //総売却額テキスト
    [SerializeField]
    Text total_sell_label_text;

    //キャンセルボタンテキスト
    [SerializeField]
    Text cancel_text;

    //売却ボタンテキスト
    [SerializeField]
    Text sell_text;

    //アイテムアイコン
    [SerializeField]
    private GameObject[] a_reward_value_icon;

    //アイテム名
    [SerializeField]
    private Text[] a_reward_value_name_text;

    //アイテム個数
    [SerializeField]
    private Text[] a_reward_value_num_text;

    //アイテム売却額
    [SerializeField]
    private Text[] a_reward_value_fc_text;

    //売却チェック
    [SerializeField]
    private Image[] a_sell_check;

    //売却チェックボタン
    [SerializeField]
    private CommonButton[] a_sell_check_button;

    //総売却額
    [SerializeField]
    Text total_sell_value_text;
    #endregion

    /// <summary>
    /// Items shown in the slots, in slot order; index i here matches check toggle i and text slot
    /// i.
    /// </summary>
    private List<SellItem> sell_item_list = new List<SellItem>();
    /// <summary>
    /// Items whose sell request succeeded in the current run; sell_res fills it, and sell_res_all
    /// then uses it to remove those items from sell_item_list.
    /// </summary>
    private List<SellItem> sell_req_item_list = new List<SellItem>();
    /// <summary>
    /// Outcome of the pending sell request: 0 while waiting, 1 on success, -1 on failure; the
    /// coroutine polls it.
    /// </summary>
    private int sell_result;
    /// <summary>
    /// Item of the request in flight, so that sell_res can record it; one field is enough because
    /// the coroutine waits for each response before sending the next request.
    /// </summary>
    private SellItem sell_req_item;

    #region プロパティ
    /// <summary>
    /// False from the moment the enter button is pressed until the confirmation is declined or the
    /// result message is acknowledged; Close also sets it back to true.
    /// </summary>
    public bool isCanNextPage { get; private set; }
    #endregion

    #region 初期化
    /// <summary>
    /// Starts the popup hidden, loads the fixed texts, and binds every check button to
    /// on_sell_check_button with its own slot index.
    /// </summary>
    public void Initialize()
    {
        popup_window.HideImmediately();
        back_fade.SetVisibleImmediate(false);
        title_text.text = TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ResultSellTitle);
        total_sell_label_text.text = TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ResultSellTotalLabel);
        sell_text.text = TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ResultSellButton);
        cancel_text.text = TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Cancel);
        for (int i = 0 ; i < a_sell_check_button.Length ; ++i)
        {
            a_sell_check_button[i].SetResponse(on_sell_check_button, i);
        }
        isCanNextPage = true;
    }
    #endregion

    #region 外部関数
    public void Reset()
    {
    }

    /// <summary>
    /// Empties the list and redraws, so every slot gets the placeholder texts and a zero price, the
    /// total shows 0, all checks are hidden and selling is disabled.
    /// </summary>
    public void ResetReward()
    {
        sell_item_list.Clear();
        set_reward_list(sell_item_list);
        set_total_sell();
        foreach (var i in a_sell_check)
        {
            i.gameObject.SetActive(false);
        }
        enter_button.SetDeactive();
    }
    
    /// <summary>
    /// Appends one entry per remuneration to the existing list and redraws; a null array changes
    /// nothing. New entries start with IsSell false, so the total and the enter button are
    /// unaffected.
    /// </summary>
    public void AddReward(Geo.Common.GameParameter.OrderRemuneration[] _a_order_remuneration)
    {
        if (_a_order_remuneration == null)
        {
            return;
        }

        for (int i = 0; i < _a_order_remuneration.Length; i++)
        {
            int id = _a_order_remuneration[i].ItemId;
            int num = _a_order_remuneration[i].Num;
            SellItem button = new SellItem(id, num);
            sell_item_list.Add(button);
        }

        set_reward_list(sell_item_list);
    }

    /// <summary>
    /// Shows the popup over the fade, enables input and registers the window with
    /// WindowFocusManager.
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
        popup_window.Show();
        back_fade.SetVisibleImmediate(true);
        close_button.SetResponse(on_close_button);
        IsEnableControll = true;
        WindowFocusManager.Instance.OpenWindow(this);
    }

    /// <summary>
    /// Reverses Open: hides the popup and the fade, disables input and unregisters from
    /// WindowFocusManager.
    /// </summary>
    public void Close()
    {
        popup_window.Hide();
        back_fade.SetVisibleImmediate(false);
        isCanNextPage = true;
        IsEnableControll = false;
        WindowFocusManager.Instance.CloseWindow(this);
    }
    #endregion

    #region ボタンコールバック
    void on_close_button()
    {
        Close();
    }

    /// <summary>
    /// Blocks page advance and the enter button while the confirmation is shown; Yes starts the
    /// sell coroutine, and No restores both.
    /// </summary>
    void on_enter_button()
    {
        isCanNextPage = false;
        enter_button.SetDeactive();
        OrderMessageBox.ShowSelectCommon
        (
            TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxSellSelect),
            () =>
            {
                StartCoroutine(sell_req_all(sell_res_all));
            },
            () =>
            {
                isCanNextPage = true;
                enter_button.SetResponse(on_enter_button);
            }
        );
    }

    /// <summary>
    /// Runs once per sell attempt, whether the attempt finished or stopped early. Every item
    /// recorded by sell_res is removed by reference, so on a partial failure the items sold earlier
    /// disappear and the rest remain. For example, with three ticked items where the second request
    /// fails, the second and third stay in the list. Input is re-enabled, then the slots, the enter
    /// button and the total are rebuilt from the shortened list.
    /// </summary>
    void sell_res_all(bool _is_success)
    {
        IsEnableControll = true;
        foreach (var i in sell_req_item_list)
        {
            var req_item = i;
            SellItem hit_item = sell_item_list.Find((a) =>
            {
                return a == req_item;
            });

            if (hit_item != null)
            {
                sell_item_list.Remove(hit_item);
            }
        }
        set_reward_list(sell_item_list);
        enter_button_update();
        set_total_sell();
        // The two messages differ only in their text; acknowledging either one restores page
        // advance and closes the window.
        if (_is_success)
        {
            OrderMessageBox.ShowCommon
            (
                TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxSellSuccess),
                new GeneralWindowButtonManager.OnGeneralWindowButton(
                    () =>
                    {
                        isCanNextPage = true;
                        Close();
                    }
                )
            );
        }
        else
        {
            OrderMessageBox.ShowCommon
            (
                TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxSellFail),
                new GeneralWindowButtonManager.OnGeneralWindowButton(
                    () =>
                    {
                        isCanNextPage = true;
                        Close();
                    }
                )
            );
        }
    }

    /// <summary>
    /// Refreshes the garage inventory first so that unique IDs are current, then sells the ticked
    /// items in list order, one request at a time.
    /// </summary>
    IEnumerator sell_req_all(Action<bool> _sell_res_all)
    {
        IsEnableControll = false;
        sell_req_item_list.Clear();
        InventoryCommManager.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.Garage, false);
        // Waits one frame at a time until the inventory request finishes.
        while (!InventoryCommManager.Instance.isFinishInventoryReq) { yield return null; }
        List<InventoryItemParameter> list_inventory_item = new List<InventoryItemParameter>(InventoryDataManager.Instance.GetInventoryArrayData(Geo.Common.GameParameter.InventoryType.Garage));
        int i = 0;
        for (i = 0 ; i < sell_item_list.Count ; ++i)
        {
            if (!sell_item_list[i].IsSell)
            {
                continue;
            }
            // Uses the first garage entry whose masterID matches; the item's whole Num is sold
            // from that entry.
            InventoryItemParameter inventory_item = list_inventory_item.Find((a) =>
            {
                return a.masterID == sell_item_list[i].Id;
            });

            // A ticked item with no matching inventory entry ends the run as a failure, and the
            // remaining items are not tried.
            if (inventory_item == null)
            {
                _sell_res_all(false);
                yield break;
            }
            long unique_id = inventory_item.uniqueID;
            sell_req(unique_id, sell_item_list[i]);
            // sell_req reset sell_result to 0, so this loop waits until sell_res sets it to 1 or
            // -1.
            while (sell_result == 0)
            {
                yield return null;
            }
            if (sell_result < 0)
            {
                _sell_res_all(false);
                yield break;
            }
        }
        _sell_res_all(true);
    }

    /// <summary>
    /// Resets the result before sending, so the coroutine cannot read the previous request's
    /// outcome.
    /// </summary>
    void sell_req(long _unique_id, SellItem _sell_item)
    {
        sell_result = 0;
        sell_req_item = _sell_item;
        InventoryCommManager.Instance.SellItemReq(_unique_id, _sell_item.Num, Geo.Common.GameParameter.InventoryType.Garage, sell_res);
    }

    /// <summary>
    /// Maps a response to sell_result: a timeout or error result, a missing packet, or a
    /// non-success result code each give -1; only a success records the item.
    /// </summary>
    void sell_res(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_res)
    {
        Geo.Common.Packet.ShopItemSellRes packet_res = ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.ShopItemSellRes>(_packet_res);
        if (_result != ReqResTimeoutResult.Success)
        {
            sell_result = -1;
            return;
        }
        if (packet_res == null || packet_res.Result != Geo.Common.GameParameter.RequestResult.Success)
        {
            sell_result = -1;
            return;
        }
        sell_req_item_list.Add(sell_req_item);
        sell_result = 1;
    }

    void set_reward_list(List<SellItem> _sell_item_list)
    {
        // The arrays are sized to the slot count, not to the list, so slots past the end of the
        // list keep id 0 and are drawn as empty.
        int[] a_id = new int[a_reward_value_name_text.Length];
        int[] a_num = new int[a_reward_value_name_text.Length];

        for (int i = 0; i < _sell_item_list.Count; ++i)
        {
            a_id[i] = _sell_item_list[i].Id;
            a_num[i] = _sell_item_list[i].Num;
        }
        set_reward_list(a_id, a_num, a_reward_value_name_text, a_reward_value_num_text, a_reward_value_icon, a_reward_value_fc_text);
    }

    /// <summary>
    /// Draws each slot: id 0, or an id with no master entry, gets the placeholder; otherwise the
    /// slot shows the name, count, line price and icon.
    /// </summary>
    void set_reward_list(
        int[] _a_reward_id, 
        int[] _a_reward_num, 
        Text[] _a_reward_value_name_text, 
        Text[] _a_reward_value_num_text, 
        GameObject[] _a_reward_value_icon,
        Text[] _a_reward_value_fc_text
        )
    {
        for (int i = 0; i < _a_reward_id.Length; i++)
        {
            ItemIcon item_icon = new ItemIcon(_a_reward_value_icon[i]);
            if (item_icon == null)
            {
                continue;
            }
            int reward_id = _a_reward_id[i];
            
            if (reward_id == 0)
            {
                set_reward_null(item_icon, _a_reward_value_name_text[i], _a_reward_value_num_text[i], _a_reward_value_fc_text[i]);
                continue;
            }

            ItemMasterData item_master = Singleton<ItemMasterDataManager>.Instance.Find(reward_id);
            if (item_master == null)
            {
                set_reward_null(item_icon, _a_reward_value_name_text[i], _a_reward_value_num_text[i], _a_reward_value_fc_text[i]);
                continue;
            }
            _a_reward_value_name_text[i].text = item_master != null ? TextDataManager.Instance.GetItemNameText(item_master) : "NoMaster(id:" + reward_id + ")";
            _a_reward_value_num_text[i].text = _a_reward_num[i].ToString();
            // The line price is the unit SellPrice times the count; for example, 50 × 3 shows 150.
            _a_reward_value_fc_text[i].text = (item_master.SellPrice * _a_reward_num[i]).ToString();

            ItemIconParam icon_param = ItemIconMasterDataManager.Instance.CreateAndGetItemIconParam(item_master);
            item_icon.SetIcon(icon_param);
        }
    }

    void set_reward_null(ItemIcon _item_icon, Text _name_text, Text _num_text, Text _fc_text)
    {
        _item_icon.SetIcon(ItemIconParam.INVALID_PARAM);
        _name_text.text = TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ResultSellNullItemName);
        _num_text.text = TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ResultSellNullItemNum);
        _fc_text.text = 0.ToString();
    }

    /// <summary>
    /// Sums SellPrice × Num over ticked items only, skipping any item without master data, and
    /// writes the result to the total label.
    /// </summary>
    void set_total_sell()
    {
        int total_sell = 0;
        foreach(var i in sell_item_list)
        {
            if (!i.IsSell)
            {
                continue;
            }
            ItemMasterData item_master = Singleton<ItemMasterDataManager>.Instance.Find(i.Id);
            if (item_master == null)
            {
                continue;
            }

            total_sell += item_master.SellPrice * i.Num;
        }

        total_sell_value_text.text = total_sell.ToString();
    }

    /// <summary>
    /// Toggles the ticked state of one slot; indexes beyond the list, such as empty slots, are
    /// ignored. The check mark, the enter button and the total then follow the new state.
    /// </summary>
    void on_sell_check_button(int _index)
    {
        if (_index >= sell_item_list.Count)
        {
            return;
        }

        bool sell_flag = sell_item_list[_index].IsSell ? false : true;
        sell_item_list[_index].IsSell = sell_flag;
        a_sell_check[_index].gameObject.SetActive(sell_flag);
        a_sell_check_button[_index].SetResponse(on_sell_check_button, _index);
        enter_button_update();
        set_total_sell();
    }

    /// <summary>
    /// Enables the enter button if at least one item is ticked, otherwise disables it.
    /// </summary>
    void enter_button_update()
    {
        SellItem sell_flag_on_item = sell_item_list.Find((a) =>
        {
            return a.IsSell;
        });
        if (sell_flag_on_item != null)
        {
            enter_button.SetResponse(on_enter_button);
        }
        else
        {
            enter_button.SetDeactive();
        }
    }
    #endregion

    #region IWindow 用関数
    /// <summary>
    /// Cleared while the sell coroutine runs and set again when it reports back; Open sets it and
    /// Close clears it.
    /// </summary>
    public bool IsEnableControll { get; private set; }
    public WindowPriority Priority { get { return WindowPriority.OrderInfoWindow; } }
    /// <summary>
    /// Escape behaves like the back button.
    /// </summary>
    public void OnEscape()
    {
        Close();
    }
    #endregion

    /// <summary>
    /// One listed reward: the item master id, the count, and whether the player ticked it; sold
    /// items are matched by reference when they are removed.
    /// </summary>
    class SellItem
    {
        public bool IsSell;
        public int Id;
        public int Num;
        public SellItem(int _id, int _num)
        {
            Id = _id;
            Num = _num;
        }
    }
}
