/*
 * Static helpers for the order menus fill reward and target rows from master data and localized
 * text, and look up order master entries. They also wrap the network requests for receiving,
 * cancelling and listing orders. Requests run asynchronously through comm managers and report back
 * through the callbacks passed in, often only from a message box's callback. Order receipt picks a
 * path by tutorial flag and party state, and when no party exists a quick-matching request follows
 * a successful receipt. Tutorial checkpoint properties read saved player prefs, and ticket helpers
 * resolve an order from an inventory item.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.MasterData;
using System.Collections.Generic;

public static class OrderCommon
{
    /// <summary>
    /// Tutorial paths use this order ID directly, while the normal order list skips it.
    /// </summary>
    public const int TUTORIAL_SELECT_ORDER_ID = 1; //チュートリアル用固定のオーダーID

    /// <summary>
    /// オーダーの報酬リストの表示更新.
    /// </summary>
    public static void SetRewardList(int[] _a_reward_id, int[] _a_reward_num,
                                        GameObject[] _a_reward_value, Text[] _a_reward_value_name_text, Text[] _a_reward_value_num_text, GameObject[] _a_reward_value_icon)
    {
        // Every row is hidden first, so rows left without a reward stay hidden. All rows stay
        // hidden when either array is null.
        foreach (GameObject g in _a_reward_value)
        {
            g.SetActive(false);
        }

        if (_a_reward_id == null || _a_reward_num == null)
        {
            return;
        }

        // NOTE : 5位以下を除外.
        for (int i = 0; i < _a_reward_id.Length; i++)
        {
            // Only indexes 0 to 3 are shown, so the fifth entry of a five-entry reward list is
            // ignored. The UI arrays need at least as many entries as the rewards shown.
            if (i >= 4)
            {
                return;
            }

            int reward_id = _a_reward_id[i];
            // An ID of 0 marks an empty slot: its row stays hidden and later rows are still
            // filled, so the shown rows can have gaps.
            if (reward_id == 0)
            {
                continue;
            }

            ItemMasterData item_data = Singleton<ItemMasterDataManager>.Instance.Find(reward_id);
            // An ID with no item master entry still shows a row, with a placeholder name such as
            // "NoMaster(id:123)" and no icon set.
            _a_reward_value_name_text[i].text = (null != item_data) ? Singleton<TextDataManager>.Instance.GetItemNameText(item_data) : ("NoMaster(id:" + reward_id + ")");
            _a_reward_value_num_text[i].text = _a_reward_num[i].ToString();
            
            ItemIcon itemIcon = new ItemIcon( _a_reward_value_icon[i]);
            // The icon is set only when the item master entry was found.
            if( itemIcon != null && item_data != null){
                ItemIconParam itemIconParam = Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam( item_data );
                itemIcon.SetIcon( itemIconParam );
            }
            _a_reward_value[i].SetActive(true);
        }
    }

    /// <summary>
    /// オーダーの標的リストの表示更新.
    /// </summary>
    public static void SetTargetList(int[] _a_enemy_speacies_id, int[] _a_enemy_num,
                                        GameObject[] _a_target_aragami, Text[] _a_target_aragami_name_value_text, Text[] _a_target_aragami_num_value_text, SetTargetListOption _option = SetTargetListOption.NumTextSignOnly, int[] _a_enemy_kill_num = null, Image[] _a_target_aragami_check_image = null)
    {
        foreach (GameObject g in _a_target_aragami)
        {
            g.SetActive(false);
        }

        // The loop length comes from the row objects, so the species and count arrays need at
        // least that many entries. An ID of 0 leaves that row hidden.
        for (int i = 0; i < _a_target_aragami.Length; i++)
        {
            int enemy_id = _a_enemy_speacies_id[i];
            if (enemy_id == 0)
            {
                continue;
            }

            _a_target_aragami[i].SetActive(true);

            string name_text = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Enemy, enemy_id);
            _a_target_aragami_name_value_text[i].text = name_text;

            switch(_option)
            {
                case SetTargetListOption.NumTextSignOnly:
                {
                    // With NumTextSignOnly, the count text is the localized CommonTargetNum format
                    // with the required count inserted.
                    _a_target_aragami_num_value_text[i].text = string.Format(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonTargetNum), _a_enemy_num[i].ToString());
                }
                break;
                case SetTargetListOption.NumTextSignAndKill:
                {
                    if(_a_enemy_kill_num != null)
                    {
                        // The kill count goes into the first format slot and the required count
                        // into the second.
                        _a_target_aragami_num_value_text[i].text = string.Format(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonTargetSignAndKill), _a_enemy_kill_num[i].ToString(), _a_enemy_num[i].ToString());
                    }

                    // The check image update also reads the kill counts, so kill counts are needed
                    // whenever check images are passed.
                    if(_a_target_aragami_check_image != null)
                    {
                        // The check mark shows once kills reach the required count: 3 kills
                        // against 3 needed shows it, while 2 against 3 hides it.
                        if( _a_enemy_kill_num[i] >= _a_enemy_num[i])
                        {
                            _a_target_aragami_check_image[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            _a_target_aragami_check_image[i].gameObject.SetActive(false);
                        }
                    }
                }
                break;
            }
        }
    }
    
    /// <summary>
    /// データの取得.
    /// </summary>
    public static OrderData GetOrderData(int _order_id)
    {
        // List.Find returns the first entry with a matching OrderId, or null when none matches.
        // The whole master list is scanned on each call.
        List<OrderData> data_list = MasterDataManager.orderDataManager.GetMasterDataList();
        OrderData get_data = data_list.Find(
            (_data) =>
            {
                return (_data.OrderId == _order_id);
            });

        return get_data;
    }

    public static List<OrderRewardData> GetOrderRewardDataList(int _order_reward_id)
    {
        List<OrderRewardData> get_list = MasterDataManager.orderRewardDataManager.GetMasterDataList(_order_reward_id);
        return get_list;
    }
    
    public static string GetDifficultyText(int _difficulty)
    {
        // Only difficulties 1 through 6 have text; 0, negatives and 7 or more give an empty
        // string.
        if (_difficulty <= 0
            || _difficulty >= 7)
        {
            return string.Empty;
        }

        // Index 0 is a filler so the difficulty can index the array directly: difficulty 3 returns
        // the CommonDifficultySelect3 text. All six texts are fetched on each call.
        string[] text_array = { string.Empty,
                                Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonDifficultySelect1),
                                Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonDifficultySelect2),
                                Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonDifficultySelect3),
                                Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonDifficultySelect4),
                                Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonDifficultySelect5),
                                Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonDifficultySelect6)};

        return text_array[_difficulty];
    }

    /// <summary>
    /// オーダー名取得.
    /// </summary>
    public static string GetOrderNameText(OrderData _order_data)
    {
        if (_order_data == null)
        {
            // A null order gives an empty name instead of a text lookup.
            return string.Empty;
        }

        return Singleton<TextDataManager>.Instance.GetOrderNameTextData(_order_data.OrderNameId);
    }
    
    public static int GetTargetEnemyCount( OrderData _data, int _enemy_id )
    {
        if(_data == null ) {
            return 0;
        }

        // The three target slots are checked in order, and the count of the first slot whose
        // species matches is returned. A species in slot 2 returns TargetCount2, and a species in
        // no slot returns 0.
        int[] enemyIds = new int[3]{_data.TargetSpeaciesId1, _data.TargetSpeaciesId2, _data.TargetSpeaciesId3};
        int[] enemyNums = new int[3]{_data.TargetCount1, _data.TargetCount2, _data.TargetCount3};
        
        for(int i =0; i < enemyIds.Length;++i){
            if( enemyIds[i] == _enemy_id ){
                return enemyNums[i];
            }
        }

        return 0;
    }
    
    public static void UiOrderCancel(System.Action _callback_success, System.Action _callback_select_cancel = null)
    {
        // The success callback is reached only when the player confirms and the server reports
        // Success. Declining runs the optional second callback instead.
        OrderMessageBox.ShowSelectCommon(
            Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveOrderCancel),
            () => {
                OrderCommon.SendOrderCancel(() => {
                    _callback_success();
                });
            },
            () => {
                if(_callback_select_cancel != null){
                    _callback_select_cancel();
                }
            }
            );
    }

    // NOTE : オーダーキャンセル.
    public static void SendOrderCancel(System.Action _callback_success)
    {
        // Cancelling is sent as a receive request for order ID 0. A missing or unparsable response
        // ends silently without any callback.
        SingletonDeletable<OrderCommManager>.Instance.OrderRecieveRequest(0, (Geo.Common.Packet.OrderRes _res_packet) =>
        {
            if (_res_packet == null)
            {
                return;
            }
            var packet = _res_packet.CreateOrderPacket<Geo.Common.Packet.OrderReceiveRes>();
            if (packet == null)
            {
                return;
            }

            // The result goes to a message box for every result code. The success callback runs
            // from that box's callback, and only on Success.
            OrderMessageBox.ShowReceiveCommon(packet.Result, () =>
            {
                if (packet.Result == Geo.Common.GameParameter.OrderResultCode.Success)
                {
                    if (null != _callback_success)
                    {
                        _callback_success();
                    }
                }
            }, Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveOrderCancelSuccess));
        });
    }

    // NOTE : パーティー離脱.
    public static void SendPartyRelease(System.Action _callback_success)
    {
        // Leaving a party follows the same pattern: no callback on a missing or unparsable
        // response, and the success callback from the message box callback only on a Success
        // result.
        SingletonDeletable<PartyCommManager>.Instance.LeaveRequest((Geo.Common.Packet.PartyRes _packet) =>
        {
            if (_packet == null)
            {
                return;
            }
            var packet_res = _packet.CreatePartyPacket<Geo.Common.Packet.PartyLeaveRes>();
            if (packet_res == null)
            {
                return;
            }
            PartyMessageBox.ShowReceiveCommon(packet_res.Result, () =>
            {
                if (packet_res.Result == Geo.Common.GameParameter.RequestPartyResultCode.Success)
                {
                    if (null != _callback_success)
                    {
                        _callback_success();
                    }
                }
            }, Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MessageBoxReleaseSuccess));
        }
        );
    }
    
    // 募集キャンセル.
    private static void send_recruit_cancel(System.Action _callback_success)
    {
        Geo.Common.Packet.PartyRegisterReq packet = new Geo.Common.Packet.PartyRegisterReq();
        // The register request carries purpose None. The success callback runs for any parsed
        // response, whatever its result, and no message box is shown.
        packet.Intention = (int)PartyManager.Purpose.None;
        SingletonDeletable<PartyCommManager>.Instance.RequestPartyRegister(packet, (Geo.Common.Packet.PartyRes _res_packet) =>
        {
            if (_res_packet == null)
            {
                return;
            }

            var party_packet = _res_packet.CreatePartyPacket<Geo.Common.Packet.PartyRegisterRes>();
            if (party_packet == null)
            {
                return;
            }
            
            if (null != _callback_success)
            {
                _callback_success();
            }
        });
    }
    
    // オーダー受注.
    public static void OrderRecieve(int _order_id, System.Action<bool> _finish_callback, bool _tutorial = false)
    {
        // A null callback makes the call do nothing, so no request is sent.
        if (_finish_callback == null)
        {
            return;
        }

        // The tutorial and an existing party both take the plain receive path. Only a player
        // without a party also gets quick matching.
        if (_tutorial)
        {
            send_order_recieve_party(_order_id, _finish_callback);
        }
        else if (SingletonMonoBehaviour<PartyManager>.Instance.isExist)
        {
            send_order_recieve_party(_order_id, _finish_callback);
        }
        else
        {
            send_order_quick_matching(_order_id, _finish_callback);
        }
    }

    // NOTE : オーダー受注.
    private static void send_order_recieve(int _order_id, System.Action<bool> _callback)
    {
        if (_callback == null)
        {
            return;
        }
        // Each response leads to one callback call. A missing or unparsable response passes false
        // directly, a non-Success result passes false after an error box, and Success passes true.
        SingletonDeletable<OrderCommManager>.Instance.OrderRecieveRequest(_order_id, (Geo.Common.Packet.OrderRes _res_packet) =>
        {
            if (_res_packet == null)
            {
                _callback(false);
                return;
            }
            var packet = _res_packet.CreateOrderPacket<Geo.Common.Packet.OrderReceiveRes>();
            if (packet == null)
            {
                _callback(false);
                return;
            }

            if (packet.Result == Geo.Common.GameParameter.OrderResultCode.Success)
            {
                _callback(true);
            }
            else
            {
                OrderMessageBox.ShowCommon(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxReceiveError), () =>
                {
                    _callback(false);
                });
            }
        });
    }

    private static void send_order_recieve_party(int _order_id, System.Action<bool> _callback)
    {
        if (_callback == null)
        {
            return;
        }

        // NOTE : オーダー受注.
        send_order_recieve(_order_id, (bool _is_success) =>
        {
            if (_is_success)
            {
                // On success a confirmation box is shown first, and true is passed only from its
                // callback. Failure passes false straight through, since any error box was already
                // shown.
                OrderMessageBox.ShowCommon(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveReceiveSuccess), () =>
                {
                    _callback(true);
                });
            }
            else
            {
                _callback(false);
            }
        });
    }

    private static void send_order_quick_matching(int _order_id, System.Action<bool> _callback)
    {
        if (_callback == null)
        {
            return;
        }

        // NOTE : オーダー受注.
        send_order_recieve(_order_id, (bool _is_recieve_success) =>
        {
            // A failed receipt ends here with false and no matching request.
            if (!_is_recieve_success)
            {
                _callback(false);
                return;
            }
            
            SingletonDeletable<PartyCommManager>.Instance.RequestQuickMatching(_order_id, (Geo.Common.Packet.PartyRes _res_quick_packet) =>
            {
                string message = string.Empty;
                // Once the order is received, the callback always gets true. Matching failures
                // only change the message to the plain receive success text, while a successful
                // match picks the leader or guest text from the returned status.
                if (_res_quick_packet == null)
                {
                    message = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveReceiveSuccess);
                }

                var packet = (_res_quick_packet == null) ? null : _res_quick_packet.CreatePartyPacket<Geo.Common.Packet.PartyQuickMatchingRes>();
                if (packet == null)
                {
                    message = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveReceiveSuccess);
                }
                else if (packet.Result == Geo.Common.GameParameter.RequestPartyResultCode.Success)
                {
                    if (packet.Status == Geo.Common.Packet.PartyQuickMatchingRes.MatchingStatus.Leader)
                    {
                        message = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveQuickMatchingSuccessLeader);
                    }
                    else
                    {
                        message = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveQuickMatchingSuccessGuest);
                    }
                }
                else
                {
                    message = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveReceiveSuccess);
                }

                PartyMessageBox.ShowCommon(message, () =>
                {
                    _callback(true);
                });
            });
        });
    }

    // オーダーレベルパックを取得.
    public static void GetOrderListData(System.Action<OrderListData[]> _callback, bool _tutorial = false)
    {
        if (_callback == null)
        {
            return;
        }

        var _order_list_data_list = new List<OrderListData>();

        // NOTE : Rpc列挙(オーダー).
        if (_tutorial)
        {
             // The tutorial list is built locally from master data with just the tutorial order
             // and returned at once, without a server request.
             List<OrderData> data_list = MasterDataManager.orderDataManager.GetMasterDataList();
            OrderData get_data = data_list.Find(
                (_data) =>
                {
                    return (_data.OrderId == TUTORIAL_SELECT_ORDER_ID);
                });

            _order_list_data_list.Add(new OrderListData(get_data));
            
            _callback(_order_list_data_list.ToArray());
        }
        else
        {
            SingletonDeletable<OrderCommManager>.Instance.OrderListRequest((Geo.Common.Packet.OrderRes _res_packet) =>
            {
                // A missing or unparsable list response passes null to the callback rather than an
                // empty array.
                if (_res_packet == null)
                {
                    if (null != _callback)
                    {
                        _callback(null);
                    }

                    return;
                }
                var packet = _res_packet.CreateOrderPacket<Geo.Common.Packet.OrderListRes>();
                if (packet == null)
                {
                    if (null != _callback)
                    {
                        _callback(null);
                    }

                    return;
                }

                Geo.Common.GameParameter.OrderInfoPacket[] param = packet.CreatePartyInfoList();

                _order_list_data_list.Clear();

                // Orders the server lists but the master data lacks are dropped, as is the
                // tutorial order, so neither reaches the menu.
                foreach (Geo.Common.GameParameter.OrderInfoPacket p in param)
                {
                    // NOTE : マスター手動認識テスト.
                    if (GetOrderData(p.OrderId) == null)
                    {
                        continue;
                    }

                    //一時的にチュートリアルオーダーを外す
                    if (p.OrderId == TUTORIAL_SELECT_ORDER_ID)
                    {
                        continue;
                    }

                    _order_list_data_list.Add(new OrderListData(p));
                }

                // List.Sort is not stable, so the second sort compares difficulty itself inside a
                // sub-category group.
                _order_list_data_list.Sort((OrderListData a, OrderListData b) => { return a.OrderMasterData.DifficultyLevel - b.OrderMasterData.DifficultyLevel;  });
                // With this comparer, a group 1 order at difficulty 3 against a group 1 order at
                // difficulty 1 compares as 3 - 1 = 2, so difficulty 1 comes first. Any group 1
                // order precedes any group 2 order.
                _order_list_data_list.Sort((OrderListData a, OrderListData b) => { int group_diff = a.OrderSubCategoryGroupId - b.OrderSubCategoryGroupId; return (group_diff != 0) ? group_diff : a.OrderMasterData.DifficultyLevel - b.OrderMasterData.DifficultyLevel;  });

                if (null != _callback)
                {
                    _callback(_order_list_data_list.ToArray());
                }
            });
        }
    }
    
    public static bool isOrderTutorial
    {
        get
        {
            // True only while the saved tutorial checkpoint matches ENTER_ORDER.
            if (Singleton<PlayerPrefsManager>.Instance.IsMatchCheckPoint(Geo.Common.GameParameter.TutorialCheckPoint.ENTER_ORDER))
            {
                return true;
            }
            return false;
        }
    }

    public static void SaveOrderClearTutorialCheckPoint()
    {
        if (isOrderTutorial)
        {
            // Outside that checkpoint nothing is sent. Inside it, BEGIN_WAITING_ROOM is sent,
            // which is the checkpoint isOrderResultTutorial checks.
            Singleton<TutorialCheckPointComm>.Instance.SendWithSavePrefs(Geo.Common.GameParameter.TutorialCheckPoint.BEGIN_WAITING_ROOM);
        }
    }
    
    public static bool isOrderResultTutorial
    {
        get
        {
            if (Singleton<PlayerPrefsManager>.Instance.IsMatchCheckPoint(Geo.Common.GameParameter.TutorialCheckPoint.BEGIN_WAITING_ROOM))
            {
                return true;
            }
            return false;
        }
    }

    public static void TutorialClear(System.Action _finish_success, System.Action _finish_fail)
    {
        // オーダー離脱.
        SingletonMonoBehaviour<PartyManager>.Instance.TutorialClear(() => {
            // The order side is cleared only after the party side succeeds. A failure at either
            // step calls _finish_fail, and _finish_success runs only when both steps succeed.
            SingletonMonoBehaviour<OrderManager>.Instance.TutorialClear( () => {
                    if( _finish_success != null ){
                        _finish_success();
                    }
                }, () => {
                    if( _finish_fail != null ){
                        _finish_fail();
                    }
                });
        }, () => {
            if( _finish_fail != null ){
                _finish_fail();
            }
        });
    }
    
    //チケットからオーダーのデータを取得
    public static OrderData GetOrderDataFromTicket(InventoryItemParameter _inventory_item_param)
    {
        //チケット品以外だったらnull
        if (_inventory_item_param == null || _inventory_item_param.itemType != Geo.Common.GameParameter.ItemType.OrderTicket)
            return null;

        //この場合チケットには1つしか要素IDが無いため変換時にキャストを挟んで入れている
        int orderId = ((int)_inventory_item_param.masterData.ScriptSettings[0].Argument1);
        // A ticket whose order ID has no master entry also gives null.
        return OrderCommon.GetOrderData(orderId);
    }

    //チケットからオーダーの名前を取得
    public static string GetOrderNameFromTicket(InventoryItemParameter _inventory_item_param)
    {
        // A null or non-ticket item gives null order data, which GetOrderNameText turns into an
        // empty string.
        OrderData orderData = GetOrderDataFromTicket(_inventory_item_param);

        return OrderCommon.GetOrderNameText(orderData);
    }

    public enum SetTargetListOption
    {
        NumTextSignOnly,
        /// <summary>
        /// NumTextSignAndKill also shows kill counts and check marks when those arrays are passed.
        /// NumTextSignOnly shows only the required count.
        /// </summary>
        NumTextSignAndKill
    }
}
