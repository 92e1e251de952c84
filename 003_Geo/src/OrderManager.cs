/*
 * Tracks the local player's party through an order: each member's progress code, a score of kills
 * and faints, a countdown, and the result and retire exchanges with the server. Server events
 * enter through SetOrderReceiveEvent and SetOrderProgressEvent, which rebuild member_list, update
 * per-player progress and start the move into the order field. Request methods such as
 * FinishCompleteCountDown, RequestRetire, ComebackReq and ReloginReq only set a state value, and
 * Update advances it on a later frame. Each step switches from its Send value to its SendWait
 * value before it issues an asynchronous request, so the request goes out once, and the reply
 * callback moves the state on or back to None. While comeback_state is not None, the main state is
 * not advanced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Client.Comm;
using Geo.MasterData;

/// <summary>
/// Singleton component that holds order state for the session; Awake calls SetParent with
/// "GameManager", and Update drives both request state machines.
/// </summary>
public class OrderManager : SingletonMonoBehaviour<OrderManager>
{
    //============================
    // State
    //============================
    private State state;
    /// <summary>
    /// Second state machine, for rejoining an order after a comeback or relogin; Update checks it
    /// before the main state, and any value other than None holds the main machine back.
    /// </summary>
    private ComebackState comeback_state;
    /// <summary>
    /// Field that the ComebackField step will enter. It is set from order_field_id_list[0] or
    /// order_finish_return_field_id just before the state becomes ComebackField_Send.
    /// </summary>
    private FieldId comeback_field_id;
    /// <summary>
    /// Callback stored by ComebackReq. It is called with false when there is no order to rejoin or
    /// the order was cancelled, and with true after the comeback field enter succeeds; a null or
    /// unreadable progress reply ends the comeback without calling it.
    /// </summary>
    private System.Action<bool> comeback_req_finish;

    /// <summary>
    /// Send values are set by public requests; update_state turns each into its SendWait value and
    /// issues the request, and the reply callback sets None on success.
    /// </summary>
    private enum State
    {
        None,
        CompleteResult_Send,
        CompleteResult_SendWait,
        Retire_Send,
        Retire_SendWait,
    }

    /// <summary>
    /// TimeOut covers both a null reply and a reply that cannot be parsed. The callbacks in
    /// update_state_send_result and update_state_send_retire act on Success and Fail only, so after
    /// a TimeOut the state keeps its SendWait value.
    /// </summary>
    private enum SendResult
    {
        Success,
        Fail,
        TimeOut,
    }

    /// <summary>
    /// ComebackGetProgress is followed by ComebackField, or by ComebackCancel when the death
    /// penalty has been paid during an active order; ReloginGetProgress uses the same progress
    /// request but normally ends without a field move.
    /// </summary>
    private enum ComebackState
    {
        None,
        ComebackGetProgress_Send,
        ComebackGetProgress_SendWait,
        ComebackField_Send,
        ComebackField_SendWait,

        ComebackCancel_Send,
        ComebackCancel_SendWait,

        ReloginGetProgress_Send,
        ReloginGetProgress_SendWait,
    }

    //============================
    // Notification
    //============================
    public class OrderMember
    {
        /// <summary>
        /// Last progress code reported for this member; update_progress_exec compares it with the
        /// new code to decide the ready mark.
        /// </summary>
        public OrderProgressResultCode Progress;
        public int PlayerId;

        /// <summary>
        /// Private so that every member is built with a player id.
        /// </summary>
        private OrderMember() { }

        public OrderMember(int _player_id)
        {
            PlayerId = _player_id;
            Progress = OrderProgressResultCode.NotReady;
        }
    }

    //============================
    // Score
    //============================
    private class Score
    {
        /// <summary>
        /// Seconds left, recomputed every frame in Update from limitDateTime and clamped at 0.
        /// </summary>
        public float LimitTime = 0f; //制限　秒
        /// <summary>
        /// One entry per kill, so a species id repeats; GetEnemyKillNum counts occurrences, e.g.
        /// [5, 5, 7] gives 2 kills for species 5.
        /// </summary>
        public List<int> EnemyKillList = new List<int>();       //倒したMonsterのId
        /// <summary>
        /// One entry per faint, counted per player by GetPlayerLinkAidWaitNum in the same way.
        /// </summary>
        public List<int> PlayerLinkAidWaitList = new List<int>();   //気絶したPlayerのId

        public Score() { }

        /// <summary>
        /// Called on every receive event and at the start of on_comeback, so counts never carry
        /// over between orders.
        /// </summary>
        public void Reset()
        {
            EnemyKillList.Clear();
            PlayerLinkAidWaitList.Clear();
            LimitTime = 0f;
        }
        public void EnemyKill(int _enemy_id) { EnemyKillList.Add(_enemy_id); }
        public void PlayerLinkAidWait(int _player_id) { PlayerLinkAidWaitList.Add(_player_id); }
    }

    //============================
    // local
    //============================
    private List<OrderMember> member_list = new List<OrderMember>();
    /// <summary>
    /// Fields of the current order. The Start event puts exactly one entry here, on_comeback
    /// replaces the list with the server's field ids, and the comeback step reads the first entry.
    /// </summary>
    private List<FieldId> order_field_id_list = new List<FieldId>();
    private List<OrderResultMember> result_member_list = new List<OrderResultMember>();
    private Score score = new Score();
    private bool is_enable;
    /// <summary>
    /// Absolute deadline of the order; DateTime.MaxValue stands for an order without a time limit.
    /// </summary>
    private DateTime limitDateTime;

    /// <summary>
    /// Field the player returns to when the order ends. It is captured from the current field when
    /// the Start move succeeds, and on_comeback sets it to the permanent PublicA field.
    /// </summary>
    private FieldId order_finish_return_field_id;

    public enum RetireGoToScene
    {
        Field,
        MainMenu,
        Title,
    }
    /// <summary>
    /// Destination used by FinishFailureTicker after a successful result; it keeps the enum default
    /// Field until a retire is accepted.
    /// </summary>
    private RetireGoToScene retire_go_to_scene;
    /// <summary>
    /// Destination requested by RequestRetire; send_retire copies it into retire_go_to_scene only
    /// when the server accepts the retire, so a refused retire does not change the destination.
    /// </summary>
    private RetireGoToScene retire_go_to_scene_req;

    private void Awake()
    {
        // Reparents this singleton under the object named "GameManager" as soon as it is created.
        SetParent("GameManager");
    }

    private void Start()
    {

    }

    /// <summary>
    /// Refreshes the countdown while the local player is in battle, then advances the comeback
    /// machine and, if that is idle, the main machine.
    /// </summary>
    private void Update()
    {
        //タイム設定
        if (SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderBattle)
        {
            // Example: an order with a 90 second limit started 30 seconds ago gives a 60 second
            // gap, so LimitTime is 60; once the deadline passes the gap is negative and is clamped
            // to 0.
            if (limitDateTime != DateTime.MaxValue)
            {
                var timeDelta = limitDateTime - DateTime.Now;
                score.LimitTime = (float)timeDelta.TotalSeconds;
                if (score.LimitTime < 0f)
                {
                    score.LimitTime = 0f;
                }
            }
            else
            {
                // Orders without a time limit report 0 seconds left.
                score.LimitTime = 0f;
            }
        }


        // update_comeback_state returns true for every value except None, including the SendWait
        // values, so update_state waits until the comeback sequence ends.
        if (update_comeback_state()) { return; }

        update_state();
    }

    //============================
    // State Change
    //============================
    private bool update_comeback_state()
    {
        switch (comeback_state)
        {
            case ComebackState.None: return false;

            case ComebackState.ComebackGetProgress_Send:
                // The state moves to SendWait before the request so the next frame does not send
                // again; the reply callback then sets the next value.
                comeback_state = ComebackState.ComebackGetProgress_SendWait;
                update_state_send_get_progress();
                break;

            case ComebackState.ComebackField_Send:
                comeback_state = ComebackState.ComebackField_SendWait;
                update_state_send_comeback_field();
                break;

            // Relogin shares the progress request; the callback tells the two cases apart by which
            // SendWait value is current.
            case ComebackState.ReloginGetProgress_Send:
                comeback_state = ComebackState.ReloginGetProgress_SendWait;
                update_state_send_get_progress();
                break;

            case ComebackState.ComebackCancel_Send:
                comeback_state = ComebackState.ComebackCancel_SendWait;
                update_comeback_state_send_cancel();
                break;
        }

        return true;
    }

    /// <summary>
    /// Only the two Send values do anything here; None and the SendWait values leave the state
    /// alone until a callback changes it.
    /// </summary>
    private void update_state()
    {
        switch (state)
        {
            case State.CompleteResult_Send:
                state = State.CompleteResult_SendWait;
                update_state_send_result();
                break;

            case State.Retire_Send:
                state = State.Retire_SendWait;
                update_state_send_retire();
                break;
        }
    }

    /// <summary>
    /// On success the state is cleared, isOrderResult is set, the field order is ended, a recovery
    /// request is sent and the Result scene is loaded; the result data was already stored by
    /// send_complete_result before this callback runs.
    /// </summary>
    private void update_state_send_result()
    {
        send_complete_result((_send_result) =>
        {
            switch (_send_result)
            {
                case SendResult.Success:                //状態を解除して、リザルトへ
                    state = State.None;
                    isOrderResult = true;
                    if (SingletonDeletableMonoBehaviour<FieldOrderManager>.IsEntityInstance)
                    {
                        SingletonDeletableMonoBehaviour<FieldOrderManager>.Instance.OrderEnd();
                    }

                    {
                        // Percent recovery request sent without waiting for its reply, before the
                        // scene change.
                        Geo.Common.Packet.RecoveryReq _recoveryReq = new Geo.Common.Packet.RecoveryReq();
                        _recoveryReq.RecoveryType = Geo.Common.GameParameter.RecoveryType.gf_Percent;
                        Geo.Client.Comm.CommunicationBehaviour.Instance.Send(_recoveryReq, CommunicationBehaviour.RequestOptionFlags.None);
                    }

                    SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.Result, SceneManager.ChangeType.Normal);
                    break;

                // A refused result shows an error box whose confirm action goes to the title;
                // TimeOut has no case, so the state stays CompleteResult_SendWait.
                case SendResult.Fail:
                    OrderMessageBox.ShowCommon(TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxErrorToTitle), () =>
                    {
                        SingletonMonoBehaviour<SubMenuManager>.Instance.GoToTitleExec();
                    });
                    break;
            }
        });
    }

    /// <summary>
    /// An accepted retire only clears the state; no scene change happens here, and the destination
    /// chosen by RequestRetire is already stored in retire_go_to_scene when this callback runs.
    /// </summary>
    private void update_state_send_retire()
    {
        send_retire((_send_result) =>
        {
            //リタイア出来ない場合は、正しく帰すため、SetResultに任せる
            switch (_send_result)
            {
                case SendResult.Success:                //状態を解除
                    state = State.None;
                    break;

                case SendResult.Fail:
                    OrderMessageBox.ShowCommon(TextDataManager.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxErrorToTitle), () =>
                    {
                        SingletonMonoBehaviour<SubMenuManager>.Instance.GoToTitleExec();
                    });
                    break;
            }
        });
    }


    /// <summary>
    /// An order is active exactly when orderId is nonzero; order_release sets it to 0, and every
    /// my-progress property returns false or the default while it is 0.
    /// </summary>
    public bool isEnable { get { return (orderId != 0); } }
    public int orderId { get; private set; }

    public float limitTime
    {
        get
        {
            return score.LimitTime;
        }
    }

    public List<OrderMember> orderMemberList { get { return member_list; } }
    /// <summary>
    /// Returns a copy of the member list reordered so that the local player comes first. Example:
    /// members [A, B, C] with the local player C: the first step moves A, the entry at index 0,
    /// back to index 0, and the second step moves C to the front, giving [C, A, B].
    /// </summary>
    public List<OrderMember> orderMemberMyTop
    {
        get
        {
            // A new list, so reordering does not change member_list; the OrderMember objects
            // themselves are shared.
            var _order_member_list = new List<OrderMember>(orderMemberList);

            if (_order_member_list.Count > 0)
            {
                int _leader_player_id = _order_member_list[0].PlayerId;
                var _leader = _order_member_list.Find((_a) => { return _a.PlayerId == _leader_player_id; });
                if (_leader != null)
                {
                    _order_member_list.Remove(_leader);
                    _order_member_list.Insert(0, _leader);
                }

                int _my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
                var _my = _order_member_list.Find((_a) => { return _a.PlayerId == _my_player_id; });
                if (_my != null)
                {
                    _order_member_list.Remove(_my);
                    _order_member_list.Insert(0, _my);
                }
            }

            return _order_member_list;
        }
    }

    //パーティーのCallback
    public void PartyEvent(PartyManager.Event _event)
    {
        // Release needs no action here; UpdateMember rebuilds member_list from the current party.
        switch (_event)
        {
            case PartyManager.Event.Release:
                break;

            case PartyManager.Event.UpdateMember:
                update_order_member();
                break;
        }
    }

    //パーティーから受けるイベント
    private void update_order_member()
    {
        //パーティーメンバーによる更新
        List<OrderMember> _now_member_list = new List<OrderMember>(member_list);

        // The list is cleared before the isEnable check, so with no active order it ends empty;
        // with an active order, members still in the party keep their OrderMember object and
        // progress, new ones start NotReady, and players who left are dropped.
        member_list.Clear();

        if (!isEnable) { return; }

        if (SingletonMonoBehaviour<PartyManager>.Instance.partyMember.Count > 0)
        {
            foreach (var _member in SingletonMonoBehaviour<PartyManager>.Instance.partyMember)
            {
                IPartyMember _party_member = _member;

                // Matched by player id against the copy taken before the list was cleared.
                var _found = _now_member_list.Find((_find) => { return (_find.PlayerId == _party_member.PlayerId); });

                if (_found != null)
                {
                    member_list.Add(_found);
                }
                else
                {
                    var _order_member = new OrderMember(_party_member.PlayerId);

                    member_list.Add(_order_member);
                }
            }
        }
    }

    //============================
    // Order Req
    //============================
    private void order_release()
    {
        //キャンセル処理系確認
        if (isMyProgressNotReady || isMyReady)
        {
            // Both checks above run before orderId is cleared, because both properties return
            // false once isEnable is false; the cancel message is added to chat only outside the
            // tutorial.
            if (!OrderCommon.isOrderTutorial)
            {
                SingletonMonoBehaviour<ChatTextManager>.Instance.AddText(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatOrderRreceiveCancel), FilterMenuManager.FILTER.System);
            }
        }

        // Clearing orderId makes isEnable false, which the member and progress properties rely on.
        orderId = 0;
        member_list.Clear();

        if (SingletonDeletableMonoBehaviour<FieldOrderManager>.IsEntityInstance)
        {
            SingletonDeletableMonoBehaviour<FieldOrderManager>.Instance.RemoveReadyCollision();
        }

        //準備OKを消します。
        if (SingletonMonoBehaviour<UIBtlMemberInfoParty>.IsEntity)
        {
            SingletonMonoBehaviour<UIBtlMemberInfoParty>.Instance.SetPlayerReady(0, false);
        }

        //Field3Dの使用を許可する
        SingletonMonoBehaviour<SubMenuManager>.Instance.SetField3DUsable();
    }

    //依頼受託
    public void SetOrderReceiveEvent(OrderReceiveEvent _packet)
    {
        // The score is reset even when the event releases the order.
        score.Reset();

        // Order id 0 in a receive event means the order is released.
        if (_packet.OrderId == 0)
        {
            order_release();
            return;
        }

        orderId = _packet.OrderId;

        // Members come from the party, or the local player alone when there is no party; every
        // member starts NotReady.
        if (SingletonMonoBehaviour<PartyManager>.Instance.partyMember.Count > 0)
        {
            member_list.Clear();

            foreach (var _member in SingletonMonoBehaviour<PartyManager>.Instance.partyMember)
            {
                var _order_member = new OrderMember(_member.PlayerId);

                member_list.Add(_order_member);
            }
        }
        else
        {
            member_list.Clear();

            var _order_member = new OrderMember(SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId);

            member_list.Add(_order_member);
        }

        //Log表示
        if (SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition() == PartyManager.Position.Guest)
        {
            // Only a party guest gets the chat line announcing the received order.
            SingletonMonoBehaviour<ChatTextManager>.Instance.AddText(Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatOrderRreceive), FilterMenuManager.FILTER.System);
        }

        //クレームのため、受注OKになったら、受注可能マークを外す
        if (SingletonDeletableMonoBehaviour<FieldOrderManager>.IsEntityInstance &&
            SingletonDeletableMonoBehaviour<FieldOrderManager>.Instance.IsGenerateReadyCollision())
        {
            SingletonDeletableMonoBehaviour<FieldOrderManager>.Instance.GenerateReadyCollision(true);
        }
    }

    //進行状況
    public void SetOrderProgressEvent(OrderProgressEvent _packet)
    {
        // Progress events that arrive while no order is active are dropped.
        if (orderId == 0) { return; }

        // Progress is stored before exec runs, so the my-progress properties already reflect this
        // event inside exec; Message events leave progress untouched.
        update_progress(_packet);

        exec(_packet);
    }
	

	//依頼PacketからのProgress反映
	private void update_progress(Geo.Common.Packet.OrderProgressEvent _packet)
	{
        // Message events carry notifications rather than a progress change, so they must not
        // overwrite a member's code.
        if (_packet.Progress == OrderProgressResultCode.Message) { return; }

		update_progress(_packet.PlayerId, _packet.Progress);
	}
	
    //依頼Packetの反映
	private void update_progress(int _player_id, OrderProgressResultCode _progress)
	{
		//リクエスト失敗の場合 (全員更新)
		if ( _player_id == 0 )
		{
			// Player id 0 applies the code to every member. Example: members A Ready and B
			// NotReady receiving Fail with id 0: A's ready mark is cleared, B has no mark change,
			// and both end as Fail.
			for (int _order_member_index = 0; _order_member_index < member_list.Count; _order_member_index++)
			{
				// The old code is passed before it is overwritten so the UI sees the transition.
				update_progress_exec(member_list[_order_member_index], member_list[_order_member_index].Progress, _progress);
				
				member_list[_order_member_index].Progress = _progress;
			}
			
			return;
		}
		
		//送られてきたプレイヤーの更新
		var _member = member_list.Find( ( _member_find ) => { return _member_find.PlayerId == _player_id; } );
		
		// An id that is not in member_list is ignored.
		if ( _member != null )
		{
			update_progress_exec(_member, _member.Progress, _progress);
			
			_member.Progress = _progress;
		}
	
	}

    private void update_progress_exec(OrderMember _member, OrderProgressResultCode progress_before, OrderProgressResultCode progress_after)
    {
        // Ready marks exist only while the battle party UI is present; the progress value itself
        // is still stored by the caller.
        if (!SingletonMonoBehaviour<UIBtlMemberInfoParty>.IsEntity)
        {
            //Battle外であれば、無視
            return;
        }

        // A change to Ready sets the member's mark, a change away from Ready clears it, and
        // changes between other codes leave the mark alone.
        if (progress_after == OrderProgressResultCode.Ready)
        {
            SingletonMonoBehaviour<UIBtlMemberInfoParty>.Instance.SetPlayerReady(_member.PlayerId, true);
        }
        else if (progress_before == OrderProgressResultCode.Ready)
        {
            //戻った場合
            SingletonMonoBehaviour<UIBtlMemberInfoParty>.Instance.SetPlayerReady(_member.PlayerId, false);
        }
    }

    //進行系は行動で行う。
    private void exec(OrderProgressEvent _progress_event_packet)
    {
        // Only Start moves the player; Complete does nothing here, Fail posts notices for other
        // players, and Message updates the score and notices.
        switch (_progress_event_packet.Progress)
        {
            case OrderProgressResultCode.Start:
                //ここから依頼部屋スタート
                FieldId _field_id = _progress_event_packet.FieldPair[0].FieldId;

                //Comebackリクエスト用にField情報を一時的に保持する
                order_field_id_list.Clear();
                // Only the first field pair is kept, so the list holds exactly one field after a
                // Start event.
                order_field_id_list.Add(_field_id);

                //Field移動
                SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter
                (	_field_id
                ,	FieldPlayerSpawnID.Invalid	//今は入り口移動
                ,	() =>	//OK
                    {
                        if( this.orderId != 1 )
                        {
                            Singleton<PlayerPrefsManager>.Instance.AddAndSaveOrderHistoryData(orderId); //DLするOrderのID設定
                        }
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_START3);

                        // The time limit comes from the order's master data; zero or a negative
                        // value sets MaxValue, which Update reports as 0 seconds left.
                        OrderData _order = OrderCommon.GetOrderData(SingletonMonoBehaviour<OrderManager>.Instance.orderId);
                        int _timeSec = _order.LimitTimeSeconds;
                        if (_timeSec > 0)
                        {
                            // Example: a 600 second limit sets the deadline ten minutes after the
                            // field enter succeeds, not after the Start event arrived.
                            limitDateTime = DateTime.Now.AddSeconds(_timeSec);
                        }
                        else
                        {
                            limitDateTime = DateTime.MaxValue;
                        }

                        //依頼は失敗OR完了したら帰還する場所はフィールドとする
                        order_finish_return_field_id = FieldManager.CurrentFieldId();
                        // The current field was captured just above as the return point before the
                        // scene change; jumpFieldId then holds the order field for the field scene
                        // to enter.
                        jumpFieldId = _field_id;
                        SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
                    }
                ,	() =>	//失敗
                    {
                        // If the field enter fails, the order is cancelled, and the cancel
                        // callback does nothing.
                        OrderCommon.SendOrderCancel(() =>
                        {
                        });
                    }
                );

                break;

            // Completion needs no action on this event; the result is sent when
            // FinishCompleteCountDown sets CompleteResult_Send.
            case OrderProgressResultCode.Complete:
                break;

            case OrderProgressResultCode.Fail:
                // Player id 0 or the local player is skipped here; notices are shown only when
                // another party member retires.
                int _my_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
                if (_progress_event_packet.PlayerId == 0 ||
                    _progress_event_packet.PlayerId == _my_player_id)
                {
                    //自分、または、全員リタイア処理はResultに記録されるので、Toastを表示しない
                }
                else
                {
                    IPartyMember _party_member = SingletonMonoBehaviour<PartyManager>.Instance.GetPartyMember(_progress_event_packet.PlayerId);
                    // No notice is shown for a player who is not found in the party.
                    if (_party_member != null)
                    {
                        string _toast_message =
                            string.Format(
                                Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.OrderPlayerRetire),
                                _party_member.PlayerName);

                        //パーティーメンバーのリタイア
                        SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(_toast_message);

                        //ChatTextに表示
                        SingletonMonoBehaviour<ChatTextManager>.Instance.AddText
                        (	string.Format(TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatPlayerRetire), _party_member.PlayerName)
                        ,	FilterMenuManager.FILTER.System
                        );
                    }
                }
                break;

            case OrderProgressResultCode.Message:
                switch(_progress_event_packet.Message)
                {
                    case OrderProgressMessageCode.NoDeath: break;
                    // The faint is recorded in the score before the party lookup, so it counts
                    // even when no notice can be shown.
                    case OrderProgressMessageCode.VergeOfDeath:

                        //スコアに気絶者追加
                        score.PlayerLinkAidWait(_progress_event_packet.PlayerId);

                        //パーティーメンバーの気絶を通知
                        IPartyMember _party_member = SingletonMonoBehaviour<PartyManager>.Instance.GetPartyMember(_progress_event_packet.PlayerId);
                        if (_party_member != null)
                        {
                            string _toast_message =
                                string.Format(
                                    Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.OrderPlayerVergeOfDeath),
                                    _party_member.PlayerName);

                            //パーティーメンバーの気絶
                            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(_toast_message);

                            //ChatTextに表示
                            SingletonMonoBehaviour<ChatTextManager>.Instance.AddText
                            (	string.Format(TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.ChatPlayerVergeOfDeath), _party_member.PlayerName)
                            ,	FilterMenuManager.FILTER.System
                            );
                        }
                        break;

                    // The kill is recorded first, so the count read below includes this kill.
                    case OrderProgressMessageCode.EnemyKill:
                        //スコアに記録
                        score.EnemyKill(_progress_event_packet.EnemyId);

                        //討伐対象ならばトースト通知
                        int _enemy_speacies_id = _progress_event_packet.EnemyId;
                        int _kill_num = GetEnemyKillNum(_enemy_speacies_id);
                        var _order_data = OrderCommon.GetOrderData(orderId);
                        int _target_num = OrderCommon.GetTargetEnemyCount(_order_data, _enemy_speacies_id);
                        // Example: target 3 of this species: kills 1, 2 and 3 each show a count
                        // notice, the third also shows the all-killed notice, and a fourth kill
                        // shows nothing. If the target count is 0, the count of at least 1 exceeds
                        // it and no notice appears.
                        if (_kill_num <= _target_num)
                        {
                            //倒したモンスター数表示
                            string _enemyName = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Enemy, _enemy_speacies_id);
                            string _toast_message =
                                string.Format(
                                    Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.OrderTargetEnemyKill),
                                    _enemyName, _kill_num);
                            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(_toast_message);

                            //全て倒したかチェック
                            if (_kill_num == _target_num)
                            {
                                //全て倒しました トーストを表示
                                var all_kill_message = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.OrderTargetEnemyAllKill);
                                SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(all_kill_message);
                            }
                        }
                        break;
                }
                break;
        }
    }

    //============================
    // Progress Req
    //============================
    public void FinishCompleteCountDown()
    {
        // Only sets the state; Update sends the result on a later frame, unless a comeback
        // sequence is running.
        state = State.CompleteResult_Send;
    }

    public void FinishFailureTicker()	//リザルト送信して帰還
    {
        // This path sends the result request directly, not through the state machine; a null reply
        // or an unreadable packet returns without any change.
        SingletonDeletable<OrderCommManager>.Instance.OrderResultRequest((_res_packet) =>
        {
            if (_res_packet == null) 
            { 
                //タイムアウト
                return; 
            }

            OrderResultRes _packet = _res_packet.CreateOrderPacket<OrderResultRes>();
            if (_packet == null)
            {
                return;
            }

            switch (_packet.Result)
            {
                // On success the local order is released, the field order ended and a recovery
                // request sent, then the player is routed by retire_go_to_scene.
                case OrderResultCode.Success:
                    order_release();
                    if (SingletonDeletableMonoBehaviour<FieldOrderManager>.IsEntityInstance)
                    {
                        SingletonDeletableMonoBehaviour<FieldOrderManager>.Instance.OrderEnd();
                    }
                    //HPが減っている可能性ある為、Recovery要求を投げる	//条件付けするにはOrderStatus見る必要あるし、いろんなパターン確かめるのめんどうなので。　最終防壁
                    {
                        Geo.Common.Packet.RecoveryReq _recoveryReq = new Geo.Common.Packet.RecoveryReq();
                        _recoveryReq.RecoveryType = Geo.Common.GameParameter.RecoveryType.gf_Percent;
                        Geo.Client.Comm.CommunicationBehaviour.Instance.Send(_recoveryReq, CommunicationBehaviour.RequestOptionFlags.None);
                    }
                    {   //Community復帰
                        switch (retire_go_to_scene)
                        {
                            // Any unlisted value takes the Field route as well.
                            default:
                            case RetireGoToScene.Field:
                                //Fieldへ戻る
                                SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter
                                    (order_finish_return_field_id
                                , FieldPlayerSpawnID.Invalid
                                , () =>
                                {
                                    // The return field is set as jumpFieldId before ChangeToField
                                    // so the field scene enters it; in the result tutorial it is
                                    // the tutorial finish field instead.
                                    SingletonMonoBehaviour<OrderManager>.Instance.RequestSetFinishReturnFieldId();
                                    SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
                                }
                                , () =>
                                {
                                    SingletonMonoBehaviour<SceneManager>.Instance.ChangeToMainMenuWithFieldExit();
                                }
                                );
                                break;
                            case RetireGoToScene.MainMenu:
                                //MainMenuへ帰る
                                SingletonMonoBehaviour<SceneManager>.Instance.ChangeToMainMenuWithFieldExit();
                                break;
                            case RetireGoToScene.Title:
                                //Titleに戻る
                                SingletonMonoBehaviour<SubMenuManager>.Instance.GoToTitleExec();
                                break;
                        }
                    }
                    break;

                default:
                    // A refused result shows the server's message and then returns to the finish
                    // field the same way as the Field route; order_release is not called on this
                    // path.
                    OrderMessageBox.ShowReceiveCommon(_packet.Result, () =>
                    {
                        SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter
                            (order_finish_return_field_id
                        , FieldPlayerSpawnID.Invalid
                        , () =>
                        {
                            SingletonMonoBehaviour<OrderManager>.Instance.RequestSetFinishReturnFieldId();
                            SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
                        }
                        , () =>
                        {
                            SingletonMonoBehaviour<SceneManager>.Instance.ChangeToMainMenuWithFieldExit();
                        }
                        );
                    }, string.Empty);
                    break;
            }
        });
    }

    //============================
    // Result Req
    //============================
    //状態
    public bool isOrderResult { get; private set; }
    /// <summary>
    /// Clears the flag set by a successful result, and by DebugSetOrderResult.
    /// </summary>
    public void ResetOrderResult() { isOrderResult = false; }

    //Expのデバック用
    public void DebugSetOrderResult()
    {
        // Sets the result flag and fills the three remuneration properties with new
        // OrderRemuneration(1, 1); the player, event and friendship arrays keep their previous
        // values.
        isOrderResult = true;

        resultBasicRemuneration = new OrderRemuneration(1, 1);
        resultNoDeathRemuneration = new OrderRemuneration(1, 1);
        resultSubTargetRemuneration = new OrderRemuneration(1, 1);
    } 
    
    /// <summary>
    /// Like the other my-properties below, finds the local player by playerController.PlayerId and
    /// returns false when no order is active or the player is not a member.
    /// </summary>
    public bool isMyProgressNotReady
    {
        get
        {
            if (!isEnable) { return false; }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                if (_find.Progress == OrderProgressResultCode.NotReady)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool isMyReady
    {
        get
        {
            if (!isEnable) { return false; }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                if (_find.Progress == OrderProgressResultCode.Ready)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Picks the field the player returns to after an order; during the result tutorial a fixed
    /// permanent field replaces the stored return field.
    /// </summary>
    public void RequestSetFinishReturnFieldId()
    {
        if ((OrderCommon.isOrderResultTutorial))
        {
            //チュートリアル用のField帰還先
            jumpFieldId = FieldId.CreatePermanenceFieldId((ushort)CommunityMenuManager.FieldArea.FinishTutorial);
            return;
        }

        jumpFieldId = order_finish_return_field_id;
    }
    /// <summary>
    /// A jump is pending whenever jumpFieldId differs from InvalidFieldId; ResetFieldJump clears
    /// it.
    /// </summary>
    public bool isFieldJumpRequest { get { return (jumpFieldId != FieldId.InvalidFieldId); } }
    public FieldId jumpFieldId { get; private set; }
    public void ResetFieldJump() { jumpFieldId = FieldId.InvalidFieldId; }

    /// <summary>
    /// True once the order has started, including after it completed or failed.
    /// </summary>
    public bool isMyOrderStart
    {
        get
        {
            if (!isEnable) { return false; }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                switch (_find.Progress)
                {
                    case OrderProgressResultCode.Start:
                    case OrderProgressResultCode.Complete:
                    case OrderProgressResultCode.Fail:
                        return true;

                    default:
                        break;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// True only while the order is running; Update uses it to decide whether to refresh the
    /// countdown.
    /// </summary>
    public bool isMyOrderBattle
    {
        get
        {
            if (!isEnable) { return false; }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                if (_find.Progress == OrderProgressResultCode.Start)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// True for either ending, Complete or Fail.
    /// </summary>
    public bool isMyOrderFinish
    {
        get
        {
            if (!isEnable) { return false; }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                switch (_find.Progress)
                {
                    case OrderProgressResultCode.Complete:
                    case OrderProgressResultCode.Fail:
                        return true;

                    default:
                        break;
                }
            }
            return false;
        }
    }

    public bool isMyOrderComplete
    {
        get
        {
            if (!isEnable) { return false; }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                if (_find.Progress == OrderProgressResultCode.Complete)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool isMyOrderFail
    {
        get
        {
            if (!isEnable) { return false; }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                if (_find.Progress == OrderProgressResultCode.Fail)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Returns the enum's default (zero) value when no order is active or the local player is not a
    /// member.
    /// </summary>
    public OrderProgressResultCode myProgress
    {
        get
        {
            if (!isEnable) { return default(OrderProgressResultCode); }
            var _find = member_list.Find((_member) => { return _member.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId; });
            if (_find != null)
            {
                return _find.Progress;
            }
            return default(OrderProgressResultCode);
        }
    }

    /// <summary>
    /// Does not check isEnable; after order_release the list is empty, so the default value is
    /// returned.
    /// </summary>
    public OrderProgressResultCode GetMemberProgress(int _player_id)
    {
        var _find = member_list.Find((_member) => { return _member.PlayerId == _player_id; });
        if (_find != null)
        {
            return _find.Progress;
        }
        return default(OrderProgressResultCode);
    }
    
    public RetireGoToScene retireGoToScene { get { return retire_go_to_scene; } }

    /// <summary>
    /// Stores the destination and leaves the retire request to Update; the destination takes effect
    /// only if the server accepts the retire.
    /// </summary>
    public void RequestRetire(RetireGoToScene _go_to_scene = RetireGoToScene.MainMenu)
    {
        retire_go_to_scene_req = _go_to_scene;
        state = State.Retire_Send;
    }

    /// <summary>
    /// FindAll returns a list, possibly empty, so the count is the number of kills recorded for
    /// this species.
    /// </summary>
    public int GetEnemyKillNum(int _enemy_speacies_id)
    {
        var _list = score.EnemyKillList.FindAll(_id => { return _enemy_speacies_id == _id; });
        if (_list != null)
        {
            return _list.Count;
        }

        return 0;
    }

    public int GetPlayerLinkAidWaitNum(int _player_id)
    {
        var _list = score.PlayerLinkAidWaitList.FindAll(_id => { return _player_id == _id; });
        if (_list != null)
        {
            return _list.Count;
        }

        return 0;
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the stored field list.
    /// </summary>
    public FieldId[] fieldIds { get { return order_field_id_list.ToArray(); } }

    /// <summary>
    /// Returns null when the player is not a member.
    /// </summary>
    public OrderMember GetOrderMember(int _player_id) { return member_list.Find((_member) => { return (_member.PlayerId == _player_id); }); }

    public OrderRemuneration resultBasicRemuneration { get; private set; }
    public OrderPlayerRemuneration[] a_resultPlayerRemuneration { get; private set; }
    public OrderRemuneration resultNoDeathRemuneration { get; private set; }
    public OrderRemuneration resultSubTargetRemuneration { get; private set; }
    public OrderEventRemuneration[] a_resultEventRemuneration { get; private set; }
    public OrderFriendly[] a_resultFriendly { get; private set; }
    public List<OrderResultMember> resultMemberList { get { return result_member_list; } }

    /// <summary>
    /// Stores references from the reply as they are; a field missing from the reply is stored as
    /// null and read as null by set_result_member.
    /// </summary>
    private void set_result_remuneration(OrderResultRes _packet)
    {
        //基本報酬
        resultBasicRemuneration = _packet.BasicRemuneration;
        if (resultBasicRemuneration != null)
        {
        }

        //個人報酬
        a_resultPlayerRemuneration = _packet.PlayerRemuneration;
        if (a_resultPlayerRemuneration != null)
        {
            foreach (var _member_remuneration in a_resultPlayerRemuneration)
            {
            }
        }

        //ボーナス
        resultNoDeathRemuneration = _packet.NoDeathRemuneration;
        if (resultNoDeathRemuneration != null)
        {
        }

        //ボーナス
        resultSubTargetRemuneration = _packet.SubTargetRemuneration;
        if (resultSubTargetRemuneration != null)
        {
        }

        //ボーナス(特殊)
        a_resultEventRemuneration = _packet.EventRemuneration;
        if (a_resultEventRemuneration != null)
        {
            foreach (var _remuneration in a_resultEventRemuneration)
            {
            }
        }

        //友愛度更新
        a_resultFriendly = _packet.Friendly;
        if (a_resultFriendly != null)
        {
            foreach (var _friendly in a_resultFriendly)
            {
            }
        }
    }
    
    /// <summary>
    /// Builds one result row per party member, in partyMemberMyTop order, pairing each by player id
    /// with its remuneration and friendship entry; an entry missing from the reply stays null. It
    /// reads the arrays set by set_result_remuneration, so it must run after it.
    /// </summary>
    private void set_result_member()
    {
        result_member_list.Clear();

        //自分の報酬
        //パーティーメンバー - 情報を貰おうかすごく迷ったからこうしました
        List<IPartyMember> _party_member_list = new List<IPartyMember>(SingletonMonoBehaviour<PartyManager>.Instance.partyMemberMyTop);

        // Stays null when the reply had no per-player remuneration, and then every row gets a null
        // remuneration.
        List<OrderPlayerRemuneration> _player_remuneration_list = null;
        if (a_resultPlayerRemuneration != null)
        {
            _player_remuneration_list = new List<OrderPlayerRemuneration>(a_resultPlayerRemuneration);
        }

        List<OrderFriendly> _friendly_list = null;
        if (a_resultFriendly != null)
        {
            _friendly_list = new List<OrderFriendly>(a_resultFriendly);
        }

        // Each party member gets a row even when the reply has no entry for them.
        for (int _i = 0; _i < _party_member_list.Count; _i++)
        {
            OrderRemuneration _remuneration = null;
            if (_player_remuneration_list != null)
            {
                //パーティーリストがない場合のために、PlayerのIDから生成
                var _player_remuneration = _player_remuneration_list.Find(_this => { return (_this.PlayerId == _party_member_list[_i].PlayerId); });
                if (_player_remuneration != null)
                {
                    _remuneration = _player_remuneration.Remuneration;
                }
            }

            //パーティーリストがない場合のために、PlayerのIDから生成
            OrderFriendly _friendly = null;
            if (_friendly_list != null)
            {
                var _order_friendly = _friendly_list.Find(_this => { return (_this.PlayerId == _party_member_list[_i].PlayerId); });
                if (_order_friendly != null)
                {
                    _friendly = _order_friendly;
                }
            }
            //ファニメンバーを作成
            var _member = new OrderResultMember(_party_member_list[_i], _remuneration, _friendly);
            result_member_list.Add(_member);
        }

        // Without a party, a single row is built for the local player from their remuneration,
        // with no friendship entry.
        if (result_member_list.Count == 0)
        {
            //パーティーがないので、フィールドにいる自分のExpを表示
            OrderRemuneration _remuneration = null;
            if (_player_remuneration_list != null)
            {
                var _player_remuneration = _player_remuneration_list.Find(_this => { return (_this.PlayerId == SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId); });
                if (_player_remuneration != null)
                {
                    _remuneration = _player_remuneration.Remuneration;
                }
            }
            //フィールドに行く場合は、Friendlyの反映はありません。
            //パーティーメンバーを作成
            var _member = new OrderResultMember(SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId, GameManager.PlayerName, _remuneration);
            result_member_list.Add(_member);
        }
    }

    /// <summary>
    /// Releases the order and clears the main state, then sets the mission timer to 0 seconds;
    /// comeback_state is not changed here.
    /// </summary>
    public void ResetTitle()
    {
        order_release();
        state = State.None;
        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.SetMissionTimeTotalSecond(0);        
    }

    //============================
    // Send
    //============================
    private void send_complete_result(Action<SendResult> _send_result)
    {
        // Without a callback no request is sent.
        if (_send_result == null) { return; }

        SingletonDeletable<OrderCommManager>.Instance.OrderResultRequest((_res_packet) =>
        {
            if (_res_packet == null)
            {
                _send_result(SendResult.TimeOut);
                return;
            }

            OrderResultRes _packet = _res_packet.CreateOrderPacket<OrderResultRes>();
            if (_packet == null)
            {
                _send_result(SendResult.TimeOut);
                return;
            }

            //成功
            if (_packet.Result == OrderResultCode.Success)
            {
                // Result data is stored before the callback reports success, so the Result scene
                // loaded by the callback can read it.
                set_result_remuneration(_packet);
                set_result_member();

                _send_result(SendResult.Success);
            }
            else
            {
                _send_result(SendResult.Fail);
            }
        });
    }

    /// <summary>
    /// Sends the retire request and reports Success, Fail or TimeOut; the requested destination is
    /// committed only on Success.
    /// </summary>
    private void send_retire(Action<SendResult> _send_result)
    {
        if (_send_result == null) { return; }

        SingletonDeletable<OrderCommManager>.Instance.OrderRetireRequest((_res_packet) =>
        {
            if (_res_packet == null)
            {
                _send_result(SendResult.TimeOut);
                return;
            }

            OrderRetireRes _packet = _res_packet.CreateOrderPacket<OrderRetireRes>();
            if (_packet == null)
            {
                _send_result(SendResult.TimeOut);
                return;
            }

            switch (_packet.Result)
            {
                case OrderResultCode.Success:
                    // Copied before the callback runs, so update_state_send_retire and later
                    // readers see the accepted destination.
                    retire_go_to_scene = retire_go_to_scene_req;
                    _send_result(SendResult.Success);
                    break;

                default:
                    _send_result(SendResult.Fail);
                    break;
            }
        });
    }

    //============================
    // debug
    //============================
    [Conditional("DEBUG")]
    private void debug_order_member_log(string _title, List<IPartyMember> _member_list)
    {
    }
    
    //============================
    // ComebackReq
    //============================
    public void ComebackReq(Action<bool> _finish)
    {
        // Stores the callback and starts with a progress request on the next Update; the main
        // state machine is held until the sequence ends.
        comeback_req_finish = _finish;
        comeback_state = ComebackState.ComebackGetProgress_Send;
    }

    /// <summary>
    /// Shared by the comeback and relogin paths; the reply is handled according to which SendWait
    /// value is current.
    /// </summary>
    private void update_state_send_get_progress()
    {
        SingletonDeletable<OrderCommManager>.Instance.OrderProgressRequest((_res_packet) =>
        {
            //分岐
            if (_res_packet == null)
            {
                // A null reply ends the sequence without calling the finish callback.
                comeback_state = ComebackState.None;	//何もしない
                return;
            }
            var _progres_res = _res_packet.CreateOrderPacket<OrderProgressRes>();
            if (_progres_res == null)
            {
                comeback_state = ComebackState.None;	//何もしない
                return;
            }

            //失敗
            if( _progres_res.Result == OrderProgressRes.ResultType.FAIL || _progres_res.OrderId == 0 )
            {
                //リセット
                order_release();

                //復帰処理
                switch (comeback_state)
                {
                    // The server has no order or refused: the local order is released, and only
                    // the comeback path reports false to its caller.
                    case ComebackState.ComebackGetProgress_SendWait:
                        comeback_state = ComebackState.None;

                        comeback_req_finish(false);
                        return;
                    
                    // The relogin path ends quietly after the release.
                    default:
                        comeback_state = ComebackState.None;	//何もしない
                        break;
                }
                return;
            }
            
            // When the death penalty has been paid and the order is in action, the server state is
            // not applied; the next frame sends a cancel instead.
            if(SingletonDeletableMonoBehaviour<DeadStateManager>.Instance.isPaidDeathPenalty)
            {
                switch (_progres_res.OrderStatus)
                {
                    case OrderStatusType.Action:
                        comeback_state = ComebackState.ComebackCancel_Send;
                        return;
                }
            }
            
            // Applied before the switch because on_comeback can change a relogin into
            // ComebackGetProgress_SendWait, which sends it into the comeback branch below.
            on_comeback(_progres_res);

            //復帰処理
            switch (comeback_state)
            {
                case ComebackState.ComebackGetProgress_SendWait:

                    // A started order returns the player to the first order field; a member that
                    // is only Ready goes to the return field set by on_comeback; anyone else gets
                    // false.
                    if (isMyOrderStart)
                    {
                        comeback_field_id = order_field_id_list[0];
                        comeback_state = ComebackState.ComebackField_Send;
                    }
                    else if(isMyReady)
                    {
                        comeback_field_id = order_finish_return_field_id;
                        comeback_state = ComebackState.ComebackField_Send;
                    }
                    else
                    {
                        comeback_state = ComebackState.None;	//何もしない
                        comeback_req_finish(false);
                    }

                    break;

                // Relogin normally ends here with the server state applied and no field move.
                case ComebackState.ReloginGetProgress_SendWait:

                default:
                    comeback_state = ComebackState.None;	//何もしない
                    break;
            }
        });
    }

    //依頼を受けているかどうかの部分をサーバーから貰うようにした
    //よくよく考えればここまで条件付けする必要も無いかもなので、少し節約できるかもしれない
    private void on_comeback(OrderProgressRes _packet)
    {
        //概要の反映
        orderId = _packet.OrderId;
        
        

        //メンバーの反映
        member_list.Clear();

        // PlayerIds is the index shared by PlayerDeadCounts and PlayerProgress below.
        for (int _i = 0; _i < _packet.PlayerIds.Length; _i++)
        {
            var _order_member = new OrderMember(_packet.PlayerIds[_i]);
            member_list.Add(_order_member);
        }
        // An empty player list still leaves the local player as the one member.
        if (member_list.Count <= 0)
        {
            //呼ばれる可能性はほとんど無いが
            //一応遅延発生や問題がある場合を考慮して、最低限自分を入れとく
            var _order_member = new OrderMember(SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId);
            member_list.Add(_order_member);
        }

        //スコアの反映
        score.Reset();
        // Example: PlayerIds [11, 12] with dead counts [0, 2] adds player 12 twice, so
        // GetPlayerLinkAidWaitNum(12) returns 2.
        for (int _i = 0; _i < _packet.PlayerDeadCounts.Length; _i++)
        {
            for (int _k = 0; _k < _packet.PlayerDeadCounts[_i]; _k++)
            {
                score.PlayerLinkAidWait(_packet.PlayerIds[_i]);
            }
        }
        if(_packet.EnemyDefeatCounts != null)
        {
            for (int _i = 0; _i < _packet.EnemyDefeatCounts.Length; _i++)
            {
            }
        }
        for (int _i = 0; _i < _packet.EnemySpeaciesIds.Length; _i++)
        {
        }
        // EnemyDefeatCounts is read in parallel with EnemySpeaciesIds. Example: ids [10, 20] with
        // counts [3, 1] add species 10 three times and species 20 once.
        if (_packet.EnemyDefeatCounts != null)
        {
            for (int _i = 0; _i < _packet.EnemyDefeatCounts.Length; _i++)
            {
                for (int _k = 0; _k < _packet.EnemyDefeatCounts[_i]; _k++)
                {
                    score.EnemyKill(_packet.EnemySpeaciesIds[_i]);
                }
            }
        }
        //Progressの反映
        limitDateTime = _packet.LimitDateTime();
        // Progress goes through update_progress so the ready marks in the battle UI follow the
        // server values.
        for (int _i = 0; _i < _packet.PlayerProgress.Length; _i++)
        {
            OrderProgressResultCode _progress = (OrderProgressResultCode)_packet.PlayerProgress[_i];
            update_progress(_packet.PlayerIds[_i], _progress);
        }
        // The order status then overrides every member: Action becomes Start, Complete and Fail
        // carry over, and Receive keeps the per-player values.
        OrderProgressResultCode _order_status = default(OrderProgressResultCode);
        switch(_packet.OrderStatus)
        {
            case OrderStatusType.Receive: break;
            case OrderStatusType.Action: _order_status = OrderProgressResultCode.Start; break;
            case OrderStatusType.Complete: _order_status = OrderProgressResultCode.Complete; break;
            case OrderStatusType.Fail: _order_status = OrderProgressResultCode.Fail; break;
        }
        if (_order_status != default(OrderProgressResultCode))
        {
            for (int _i = 0; _i < member_list.Count; _i++)
            {
                update_progress(member_list[_i].PlayerId, _order_status);
            }
        }

      

        for (int _i = 0; _i < _packet.PlayerFieldIds.Length; _i++)
        { 
        }
     
        //Fieldの反映
        order_field_id_list.Clear();
        // Replaced with the server's field ids, whose first entry is the field used for a
        // comeback.
        order_field_id_list = new List<FieldId>(_packet.PlayerFieldIds);

        // After a comeback the return field is the permanent PublicA field rather than the field
        // captured at Start.
        order_finish_return_field_id = FieldId.CreatePermanenceFieldId((ushort)CommunityMenuManager.FieldArea.PublicA);

        // A relogin during an active order, while the player is in none of the order's fields, is
        // switched to the comeback state so the caller's switch moves the player into the first
        // order field.
        if (comeback_state == ComebackState.ReloginGetProgress_SendWait)
        {
            if (_packet.OrderStatus == OrderStatusType.Action)
            {
                //リランはマップ移動して画面が隠れてない時に呼ばれるので、Battle中なら、無理やりリランを完了させる
                FieldId _current_field = FieldManager.CurrentFieldId();
                FieldId _find_field = order_field_id_list.Find(_field_id => _field_id == _current_field);
                if (_find_field == FieldId.InvalidFieldId)
                {

                    comeback_state = ComebackState.ComebackGetProgress_SendWait;
                }
            }
        }
    }

    /// <summary>
    /// On a successful enter, jumpFieldId is set, the field scene is loaded, true is reported and
    /// the state cleared; on failure the state is cleared and the game goes to the title without
    /// calling the finish callback.
    /// </summary>
    private void update_state_send_comeback_field()
    {
        SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter
        (	comeback_field_id
        ,	FieldPlayerSpawnID.Invalid	//今は入り口移動
        ,	() =>	//OK
            {
                jumpFieldId = comeback_field_id;

                SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();

                if (comeback_req_finish != null) { comeback_req_finish(true); }
                comeback_state = ComebackState.None;
            }
        ,	() =>	//失敗
            {
                comeback_state = ComebackState.None;

                SingletonMonoBehaviour<SubMenuManager>.Instance.GoToTitleExec();
            }
        );
    }

    //============================
    // ComebackCancel
    //============================
    private void update_comeback_state_send_cancel()
    {
        //依頼受託キャンセル
        SingletonDeletable<OrderCommManager>.Instance.OrderRecieveRequest(0, (_res_packet) =>
        {
            // Cleared before the checks, so any reply ends the cancel step; the finish callback
            // gets false only when the reply could be parsed.
            comeback_state = ComebackState.None;

            if (_res_packet == null)
            {
                return;
            }

            OrderReceiveRes _receive_res = _res_packet.CreateOrderPacket<OrderReceiveRes>();
            if (_receive_res == null)
            {
                return;
            }

            comeback_req_finish(false);
        });
    }

    //============================
    // Tutorial
    //============================
    public void TutorialClear(Action _finish_success, Action _finish_fail)
    {
        // Sends the same receive request with order id 0; success only needs a reply that parses,
        // and its result code is not checked.
        SingletonDeletable<OrderCommManager>.Instance.OrderRecieveRequest(0, (_res_packet) =>
        {
            if (_res_packet == null)
            {
                if (_finish_fail != null) { _finish_fail(); }
                return;
            }

            OrderReceiveRes _receive_res = _res_packet.CreateOrderPacket<OrderReceiveRes>();
            if (_receive_res == null)
            {
                if (_finish_fail != null) { _finish_fail(); }
                return;
            }

            if (_finish_success != null) { _finish_success(); }
        });
    }

    //============================
    // Relogin
    //============================
    public void ReloginReq() //依頼受けていたらカウントダウン
    {
        // Only sets the state; Update sends the progress request on the next frame, and no finish
        // callback is involved.
        comeback_state = ComebackState.ReloginGetProgress_Send;
    }

}
