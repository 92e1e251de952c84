/*
 * Handles the client side of taking on a mission. MissionOrderReq finds the master data, sends the
 * receive request through MissionCommManager and shows the loading screen. recv_mission_recieve
 * then either passes the data to the MissionProgress owned here, through mission_order, or reports
 * the failure with a message box, a re-order prompt or an MP purchase flow. When MissionProgress
 * accepts an order, a flag is raised and Update sends one FieldEnter progress request once the 3D
 * field is idle. The pending master data, reserve state and callbacks are fields shared between a
 * request and its response, so a second request made before the response arrives replaces them.
 * Most other public members pass straight through to MissionProgress.
 */
#region

using System;
using System.Collections;
using Garnorex.Photon.Packet;
using Geo.Client;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.Packet.Billing;
using Geo.Common.Payment;
using UnityEngine;
using UnityEngine.UI;
using RequestResult = Geo.Common.GameParameter.RequestResult;


#endregion

/// <summary>
///     ミッションで選択中のものと、ミッション進捗状況のクラス
/// </summary>
public class MissionManager : SingletonMonoBehaviour<MissionManager>
{
    /// <summary>
    /// Passed to ReqResTimeoutTask.Create with the FieldEnter MissionProgressReq as the code of the
    /// response it waits for.
    /// </summary>
    private const int MISSION_PROGRESS_RES_CODE = 33;

    /// <summary>
    /// Set only on the server path of MissionOrderReq and called from recv_mission_recieve with
    /// whether the receive succeeded. The EndStoryPart shortcut calls the caller's action directly
    /// and leaves this field unchanged.
    /// </summary>
    private Action<bool> mission_order_req_action;
    /// <summary>
    /// Run from the Close button of the generic error box after a failed receive. It is not run
    /// when the failure leads to the re-order prompt or to the MP purchase flow.
    /// </summary>
    private Action recieve_fail_button_action;
    /// <summary>
    /// Master data of the pending order, held between the request and its response so that
    /// mission_order can use it. It is cleared in both branches of a non-null response.
    /// </summary>
    private MissionMasterData misson_order_req_master;
    /// <summary>
    /// State that MissionProgress.MissionOrder starts in. It is StartStoryPart unless the caller
    /// passes another state.
    /// </summary>
    private MissionProgress.MissionState reserved_start_mission_state;
    /// <summary>
    /// Set by ChangeMissionFieldRequest and read only through isLocalInstanceMission, which also
    /// requires a mission in progress.
    /// </summary>
    private bool is_local_instance_mission;
    private MissionProgress mission_progress = null;
    /// <summary>
    /// Raised when MissionProgress accepts an order. Update then tries each frame to send the
    /// FieldEnter request, and the flag stays raised until that send happens.
    /// </summary>
    private bool b_is_mission_ordered_comm = false;
    private ForceMissionStart force_mission_start = null;

    private void Awake()
    {
        SetParent("GameManager");

        this.mission_progress = new MissionProgress();
        this.force_mission_start = new ForceMissionStart(); ;
        // The same ForceMissionStart object is given to ForceTutorialMission and is later driven
        // by ShowMissionAgainMessageBoxCoroutine.
        Singleton<ForceTutorialMission>.Instance.SetMissionStarter(this.force_mission_start);

        SingletonMonoBehaviour<MissionCommManager>.Instance.Create();
    }

    private void Update()
    {
        // The state machine advances before the pending FieldEnter send is tried, so both run in
        // the same frame.
        this.mission_progress.Update();

        // The flag stays true across frames until mission_begin_comm_work finds the 3D field
        // loaded and the scene manager idle. The request therefore waits for the field scene
        // change started when the mission enters Begin.
        if (this.isMissionOrderedComm)
        {
            this.mission_begin_comm_work();
        }
    }

    /// <summary>
    ///     ミッションの開始時の通信を行います。
    /// </summary>
    private void mission_begin_comm_work()
    {
        // Returning without clearing the flag makes Update try again next frame.
        if (!SingletonMonoBehaviour<SceneManager>.Instance.isCurrentField3D())
        {
            return;
        }

        if (!SingletonMonoBehaviour<SceneManager>.Instance.isIdle)
        {
            return;
        }

        var _progress_req = new MissionProgressReq { ProgressType = MissionProgressRequestType.FieldEnter };
        // Only a successful, well-typed response reaches the start text and timer in
        // progress_response_callback.
        ReqResTimeoutTask.Create(_progress_req, MISSION_PROGRESS_RES_CODE, SingletonMonoBehaviour<MissionManager>.Instance.progress_response_callback);

        // The flag is cleared right after sending, so a timeout or failed response is not retried.
        this.ClearMissionOrderComm();
    }

    private void progress_response_callback(ReqResTimeoutResult _result, PacketBase _base_packet)
    {
        // A timeout, a failed cast or a non-success result ends here without any UI change. Only
        // success plays the start text and sets the timer total from LimitTimeSecond.
        if (_result != ReqResTimeoutResult.Success)
        {
            return;
        }

        MissionProgressRes _packet = ReqResTimeoutTask.ResponsePacketCast<MissionProgressRes>(_base_packet);
        if (_packet == null)
        {
            return;
        }

        if (_packet.ResultCode != MissionProgressRes.Result.Success)
        {
            string _error = "### MissionProgressRes error. Code= " + _packet.ResultCode;
            return;
        }

        SingletonMonoBehaviour<UIMissionText>.Instance.RunAnimation(MissionTextType.Start);

        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.SetMissionTimeTotalSecond(_packet.LimitTimeSecond);
    }


    #region Mission System methods

    /// <summary>
    ///     ミッション開始注文を送る処理。成功すると、受取りパケット受信時に MissionProgress.MissionOrder() が呼ばれます。
    /// </summary>
    /// <param name="_mission_id"></param>
    /// <param name="_receieve_action"></param>
    /// <param name="_reserve_state">
    ///     ストーリーパートを再生させずにミッション失敗した場合に使用するキー（現状チュートリアルのみ使用）。
    ///     対戦相手パートを実施し、失敗ならこの値を指定しタイトルへ。成功ならデフォルトの値で。
    /// </param>
    /// <returns></returns>
    public bool MissionOrderReq(int _mission_id, Action<bool> _receieve_action, Action _receieve_fail_button_action,
        MissionProgress.MissionState _reserve_state = MissionProgress.MissionState.StartStoryPart)
    {
        // An unknown mission ID returns false before any field changes, and neither caller action
        // is called.
        MissionMasterData _master_data = Singleton<MissionDataManager>.Instance.FindMasterData(_mission_id);
        if (_master_data == null)
        {
            return false;
        }

        this.misson_order_req_master = _master_data;
        this.reserved_start_mission_state = _reserve_state;

        // 対戦相手パート開始前で終了する場合、受信通信せずミッション開始できればよい。
        //
        if (this.reserved_start_mission_state == MissionProgress.MissionState.EndStoryPart)
        {
            // On this path the caller's action runs before mission_order. The stored callbacks and
            // the loading screen are left as they were.
            _receieve_action(true);
            this.mission_order(_master_data);
            return true;
        }

        // These are stored only for the server path, where recv_mission_recieve reads them when
        // the response arrives.
        this.mission_order_req_action = _receieve_action;
        this.recieve_fail_button_action = _receieve_fail_button_action;
        SingletonMonoBehaviour<MissionCommManager>.Instance.SendMissionRecieve(_master_data.missionID, this.recv_mission_recieve);
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

        return true;
    }

    private void recv_mission_recieve(MissionReceiveRes _packet)
    {
        // MissionReceiveReq送信時に表示したロード画面を外す
        //
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        // A null packet hides the loading screen but calls neither callback and leaves the pending
        // master data in place.
        if (_packet == null)
        {
            return;
        }

        // Any result other than Success, including HasReceivingMission, is reported to the caller
        // as false before the branches below run.
        bool _result_success = _packet.Result == RequestResult.Success;

        if (this.mission_order_req_action != null)
        {
            this.mission_order_req_action(_result_success);
        }

        if (_result_success)
        {
            //成功
            SetRecievingMissionId(_packet.MissionId);
            SingletonMonoBehaviour<PlayerStatusManager>.Instance.UseMissionPoint(_packet.MissionPointCurrent);

            // Stored for ChangeMissionFieldRequest, which requests entry to this field when the
            // mission reaches Begin on the server path.
            receiveMissionFieldId = _packet.FieldId();

            // ミッションを受けてから、戦闘が始まるまで
            this.mission_order(this.misson_order_req_master);
            // mission_order ignores null, so a second success response cannot start the mission
            // again.
            this.misson_order_req_master = null;
        }
        else
        {
            //エラー処理

            misson_order_req_master = null;

            // 受注済みのクエストのパケットを返した場合
            if (_packet.Result == RequestResult.HasReceivingMission)
            {
                // The server's ID of the mission already held is stored. If it is non-zero, the
                // re-order prompt replaces the error box and the fail action is not called.
                SetRecievingMissionId(_packet.ReceivingMissionId);

                if (CheckMissionAgain())
                {
                    this.StartCoroutine(this.ShowMissionAgainMessageBoxCoroutine(false));
                    return;
                }
            }

            // Too few mission points opens the purchase flow instead of the error box, so the fail
            // button action does not run on this path.
            if (_packet.Result == RequestResult.NotEnoughMPError)
            {
                this.request_fullmp_purchase();
                return;
            }

            // エラー文章表示
            string _error = request_result_to_error_message(_packet.Result);
            var _param = new ParamMessageBox();
            _param.SetParameters(MessageBoxType.Selections1, _error, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
            _param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), true,
                () =>
                {
                    // The fail action runs only when the player presses Close, after the click
                    // sound.
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
                    if (this.recieve_fail_button_action != null)
                    {
                        this.recieve_fail_button_action();
                    }
                }, false);
            _param.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
            SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(_param);

            // エラー時のSE
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ERROR2);
        }
    }

    /// <summary>
    /// Maps a failed receive result to menu text. NotEnoughMPError is mapped too, but
    /// recv_mission_recieve returns before calling this for that result.
    /// </summary>
    private static string request_result_to_error_message(RequestResult _result)
    {
        // Starts with the generic error text, which any unmatched result keeps.
        var _message_id = WordsAndText.MenuTextID.Mission_ErrorOther;
        switch (_result)
        {
            case RequestResult.NotEnoughMPError:
                _message_id = WordsAndText.MenuTextID.Mission_ErrorNotEnoughMP;
                break;

            case RequestResult.NotHaveMissionCapability:
                _message_id = WordsAndText.MenuTextID.Mission_ErrorHasNoMissionCapability;
                break;
            case RequestResult.ExceededMaxOwnableCount:
                _message_id = WordsAndText.MenuTextID.Mission_ErrorInventoryFull;
                break;

            case RequestResult.NotHaveMissionGun:
                _message_id = WordsAndText.MenuTextID.Mission_ErrorGunBroken;
                break;
        }

        return Singleton<TextDataManager>.Instance.GetMenuTextData(_message_id);
    }

    /// <summary>
    ///     ローカルインスタンスでプレイ中かどうかを取得します
    /// </summary>
    /// <returns></returns>
    public bool isLocalInstanceMission
    {
        get
        {
            // The stored flag is not reset when a mission ends, so this check makes the property
            // false outside a mission.
            if (!this.mission_progress.isMission)
            {
                return false;
            }

            return this.is_local_instance_mission;
        }
    }

    /// <summary>
    ///     フィールドへ移動するミッションをスタートさせる。
    /// </summary>
    public void ChangeMissionFieldRequest(FieldPlayerSpawnID _id, bool _is_local_instance_request)
    {
        // MissionProgress calls this with false when it enters the Begin state.
        this.is_local_instance_mission = _is_local_instance_request;

        if (_is_local_instance_request)
        {
            // A local instance skips server field entry: the spawn point is set on the entrant
            // controller and the scene changes at once.
            SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.fieldEntrantController.SetLocalEntrantSpawnData(_id);

            SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
            return;
        }

        // Otherwise the field ID stored from the receive response is requested. Success changes to
        // the field scene, and failure shows an error dialog.
        SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter(this.receiveMissionFieldId, _id,
            this.callback_field_entrant_success, this.callback_field_entrant_fail);
    }

    private void callback_field_entrant_success()
    {
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeToField();
    }

    private void callback_field_entrant_fail()
    {
        // Field entry failure is shown through ErrorDialogManager. Its Confirm button forces a
        // logout scene change, so the mission is not retried from here.
        string _title = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.FilledFieldErrorTitle);
        string _description = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.FieldEntrantErrorGoToTitle);
        var _dialog_param = new DialogBoxParameter(_title, _description);

        var _ok_button = new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Confirm),
            () =>
            {
                SingletonMonoBehaviour<SceneManager>.Instance.LogoutSceneChange(SceneManager.ChangeType.Force, null);
            }, true);
        _dialog_param.AddButtonParameter(_ok_button);

        SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox(_dialog_param);
    }

    /// <summary>
    ///     受注したミッションフィールドID
    /// </summary>
    public FieldId receiveMissionFieldId { get; private set; }

    public void ResetReceiveMissionFieldId()
    {
        // After this, a server-path Begin requests a default FieldId until the next successful
        // receive response stores a new one.
        this.receiveMissionFieldId = new FieldId();
    }

    /// <summary>
    ///     ミッション成功結果のパラメーターを取得します
    /// </summary>
    public ResultParameter resultParameter
    {
        get
        {
            return this.mission_progress.resultParameter;
        }
    }

    /// <summary>
    ///     現在受注しているミッションのIDを取得します
    /// </summary>
    public int missionID
    {
        get
        {
            return this.mission_progress.missionID;
        }
    }

    /// <summary>
    ///     現在ミッション中かどうかを取得します
    /// </summary>
    public bool isMission
    {
        get
        {
            return this.mission_progress.isMission;
        }
    }

    /// <summary>
    ///     ミッションの成功判定後、演出が実施されていておかどうかを取得します
    /// </summary>
    public bool isWaitClear
    {
        get
        {
            return this.mission_progress.isWaitClear;
        }
    }

    public bool isWaitStartStoryPart
    {
        get
        {
            return this.mission_progress.isWaitStartStoryPart;
        }
    }

    //ミッションスキップの設定を取得・設定します
    public bool isSkipStoryPartUserSelect { get; private set; }

    /// <summary>
    /// Copied in mission_order from the user's choice, but forced to false for a mission whose
    /// enable data is flagged new. MissionProgress reads it to skip both the start and the end
    /// story part.
    /// </summary>
    public bool isSkipStoryPartAfterOrderMission { get; private set; }

    /// <summary>
    /// ミッション開始通信が来ているかどうか
    /// </summary>
    public bool isMissionOrderedComm
    {
        get
        {
            return this.b_is_mission_ordered_comm;
        }
    }

    public void ClearMissionOrderComm()
    {
        this.b_is_mission_ordered_comm = false;
    }

    /// <summary>
    ///     ミッション受注
    /// </summary>
    /// <param name="_mission_master_data">MissionReceiveResから来る</param>
    private void mission_order(MissionMasterData _mission_master_data)
    {
        if (_mission_master_data == null)
        {
            // Null arrives when the pending master data was already cleared, for example by an
            // earlier response.
            return;
        }

        // If no enable data is found, the skip flag keeps the value it had from the previous
        // order.
        MissionEnableData _mission_enable_data = Singleton<MissionDataManager>.Instance.FindEnableMissionData(_mission_master_data.missionID);
        if (_mission_enable_data != null)
        {
            // 新規のクエストならスキップできないようにする
            this.isSkipStoryPartAfterOrderMission = _mission_enable_data.isNew ? false : this.isSkipStoryPartUserSelect;
        }

        // MissionProgress returns true only when it accepted the order and entered the start
        // state. If a mission is already running, the data is null or the start spawn ID is 0, it
        // returns false and no FieldEnter request is queued.
        bool _is_comm_reserved = this.mission_progress.MissionOrder(_mission_master_data, this.reserved_start_mission_state);

        if (_is_comm_reserved)
        {
            this.b_is_mission_ordered_comm = true;
        }
    }

    /// <summary>
    ///     必要なら、外部からMissionを中断させる。
    /// </summary>
    public void MissionCancel()
    {
        // Clears the mission at once without mission_finish, so no mission is passed to
        // NextEnableMission and no scene change is made here.
        this.mission_progress.MissionCancel();
    }

    public void ResultFinish()
    {
        this.mission_progress.ResultFinish();
    }

    /// <summary>
    /// ストーリーパート初期化が完了した
    /// </summary>
    public void FinishInitalizeStoryPart()
    {
        this.mission_progress.FinishInitalizeStoryPart();
    }

    /// <summary>
    ///     ミッションに成功した時に呼び出します
    /// </summary>
    public void MissionSuccess(ResultParameter _result_parameter, int _enemy_pop_id)
    {
        this.mission_progress.MissionSuccess(_result_parameter, _enemy_pop_id);
    }

    /// <summary>
    ///     ミッションに失敗した時に呼び出します
    /// </summary>
    public void MissionFailure(bool _is_own_retire)
    {
        this.mission_progress.MissionFailure(_is_own_retire);
    }

    /// <summary>
    ///     カウントダウンが終了した時に呼び出します
    /// </summary>
    public void FinishCountDown()
    {
        this.mission_progress.FinishCountDown();
    }

    /// <summary>
    ///     カウントダウンをスキップする時に呼び出します
    /// </summary>
    public void SkipCountDown()
    {
        this.mission_progress.SkipCountDown();
    }


    /// <summary>
    ///     フィールドが初期化された時に呼び出します
    /// </summary>
    public void InitField3D()
    {
        this.mission_progress.InitField3D();
    }

    /// <summary>
    ///     ミッションの状態が変更された時に呼び出すイベント項目を追加します
    /// </summary>
    public void AddMissionChangeStateEvent(Action<MissionProgress.MissionState> _add_event)
    {
        this.mission_progress.AddStateChangeEvent(_add_event);
    }

    /// <summary>
    ///     ミッションの状態が変更された時に呼び出すイベント項目を削除します
    /// </summary>
    public void RemoveMissionChangeStateEvent(Action<MissionProgress.MissionState> _remove_event)
    {
        this.mission_progress.RemoveStateChangeEvent(_remove_event);
    }

    /// <summary>
    ///     死亡回数をインクリメントして、失敗であるかどうか判定
    /// </summary>
    /// <returns>続行中であるか</returns>
    public bool IncrementDeadCount()
    {
        return this.mission_progress.IncrementDeadCount();
    }

    public void SetSkipStoryPart(bool _is_skip)
    {
        // The choice takes effect only at the next order, when mission_order copies it into
        // isSkipStoryPartAfterOrderMission.
        this.isSkipStoryPartUserSelect = _is_skip;
    }

    #endregion



    #region 再受注時チェック関係

    /// <summary>
    /// Non-zero means a mission is held. Zero is the empty value written by
    /// InitalizeRecievingMissionId.
    /// </summary>
    public int receivingMissionId { get; private set; }

    /// <summary>
    /// 複数ミッション回避のための保存
    /// </summary>
    /// <param name="_mission_id"></param>
    public void SetRecievingMissionId(int _mission_id)
    {
        this.receivingMissionId = _mission_id;
    }

    public void InitalizeRecievingMissionId()
    {
        this.SetRecievingMissionId(0);
    }

    /// <summary>
    /// ミッション再受注確認しなければならないか
    /// </summary>
    /// <returns></returns>
    public bool CheckMissionAgain()
    {
        // Any non-zero ID asks for the prompt, including the ID stored after a successful receive.
        if (this.receivingMissionId == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 再受注確認メッセージ
    /// </summary>
    /// <param name="_is_only_yes"></param>
    /// <returns></returns>
    public IEnumerator ShowMissionAgainMessageBoxCoroutine(bool _is_only_yes)
    {
        // The coroutine ends once ForceMissionStart reports isFinish, checking again each frame.
        this.force_mission_start.ShowMissionAgainMessageBox(this.receivingMissionId, _is_only_yes);

        while (!this.force_mission_start.isFinish)
        {
            yield return null;
        }
    }

    #endregion
    #region OrbShop System methods


    /// <summary>
    ///     MP回復購入UIした時の処理
    /// </summary>
    private void request_fullmp_purchase()
    {
        this.StartCoroutine(this.coroutine_request_fullmp_purchase());
    }

    /// <summary>
    /// Shows the loading screen while the product details load, then starts the purchase. The wait
    /// checks hasProductDetail each frame with no frame limit.
    /// </summary>
    private IEnumerator coroutine_request_fullmp_purchase()
    {
        // ロード画面表示
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();

        var _purchase_controller = new ProductPurchaseController(SystemProductId.BILLION15);
        _purchase_controller.RequestProductDetail(this.callback_purchase_detail);

        // 購入情報受信待ち
        while (!_purchase_controller.hasProductDetail)
        {
            yield return null;
        }

        // ロード画面非表示
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        _purchase_controller.Begin(this.callback_on_finish_fullmp_purchase, this.callback_on_cancel_fullmp_purchase);
    }

    private void callback_purchase_detail(bool _is_success)
    {
        if (!_is_success)
        {
            // 購入詳細情報失敗エラー
            return;
        }
    }

    private void callback_on_finish_fullmp_purchase(OrbShopErrorCode _orbshop_result, ApplyStoreProductRes.ResultCode _apply_result,
        SystemProductId[] _applied_product_ids)
    {
        // Mission points are refreshed only when both the store purchase and applying the product
        // succeed. Any other outcome returns at once.
        if (_orbshop_result != OrbShopErrorCode.PurchaseProductSuccess)
        {
            //購入エラー等処理
            return;
        }

        if (_apply_result != ApplyStoreProductRes.ResultCode.Success)
        {
            //反映失敗エラー処理
            return;
        }

        SingletonMonoBehaviour<PlayerStatusManager>.Instance.RequestRefreshMissionPoint();
    }

    private void callback_on_cancel_fullmp_purchase()
    {
    }

    #endregion
}
