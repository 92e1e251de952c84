/*
 * Handles the client's mission traffic with the server. Start registers the packet creators for
 * mission responses and events, and routes the rest time and result events to handlers on this
 * instance. Request methods send packets through ReqResTimeoutTask, each naming a callback that
 * receives the outcome and the response packet. Callbacks cast the packet and hand the data to
 * MissionManager, MissionDataManager, ResultManager or a caller-supplied action. Requests that
 * show the loading overlay hide it again as soon as their callback runs, and only the mission
 * receive request is limited to one outstanding at a time.
 */
using System;

using UnityEngine;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;
using Geo.Client.Comm;


// ミッション用の通信に関することは全てこのクラスで行う
public class MissionCommManager : SingletonMonoBehaviour<MissionCommManager>
{
    /// <summary>
    /// ミッションレシーブ送信したか
    /// </summary>
    bool b_is_send_mission_recv = false;

    /// <summary>
    /// Holds the caller's handler for the pending receive request. It runs once and is cleared
    /// after a usable response.
    /// </summary>
    private System.Action<MissionReceiveRes> action_mission_recv;

    /// <summary>
    /// Set false when a list request is sent and true when its answer arrives, whether or not it
    /// succeeded. It tells that the request has finished, not that the list was updated.
    /// </summary>
    public bool isRecvMissionList;

    #region Unity
    private void Awake()
    {
        SetParent( "MissionManager" );
    }

    private void Start()
    {
        // レスポンスパケット登録
        PacketFactory.RegisterResponsePacket( PacketCode.ResponseCode.MissionProgress, new MissionProgressPacketCreator() );
        // Creators let the packet layer build the right packet type for each incoming code. The
        // two events also get handlers on this instance below.
        PacketFactory.RegisterEventPacket(PacketCode.EventCode.MissionRestTime,new MissionRestTimePacketCreator());
        PacketFactory.RegisterEventPacket(PacketCode.EventCode.MissionResult,new MissionResultPacketCreator());
        PacketFactory.RegisterResponsePacket( PacketCode.ResponseCode.MissionReward, new MissionRewardPacketCreator() );

        // イベント受信先登録
        MissionRestTimePacketCreator.RegisterEventDelegate(SingletonMonoBehaviour<MissionCommManager>.Instance.mission_rest_time_event);
        MissionResultPacketCreator.RegisterEventDelegate(SingletonMonoBehaviour<MissionCommManager>.Instance.mission_result_event);
    }
    #endregion

    /// <summary>
    /// ミッションカットシーン要求
    /// </summary>
    /// <param name="_mission_id"></param>
    public void SendMissionRecieve(int _mission_id, System.Action<MissionReceiveRes> _action)
    {
        // A second request made while one is outstanding is dropped, and its action is not stored.
        if (b_is_send_mission_recv){
            return;
        }

        MissionReceiveReq req = new MissionReceiveReq();
        req.MissionId = _mission_id;
        // The callback receives the MissionReceive response or the timeout result.
        ReqResTimeoutTask.Create(req, (ushort)PacketCode.ResponseCode.MissionReceive, mission_recieve_res );

        b_is_send_mission_recv = true;
        action_mission_recv = _action;
    }

    /// <summary>
    /// ミッションレシーブレスポンス受信
    /// </summary>
    /// <param name="_result"></param>
    /// <param name="_packet_base"></param>
    void mission_recieve_res(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        // Cleared on every answer, a timeout included, so a later SendMissionRecieve is sent.
        b_is_send_mission_recv = false;
        MissionReceiveRes res_packet = ReqResTimeoutTask.ResponsePacketCast<MissionReceiveRes>(_packet_base);
        // With no usable packet, the action isn't called. It stays stored until the next send
        // replaces it.
        if (res_packet == null) {
            return;
        }
     
        if ( action_mission_recv != null) {
            action_mission_recv(res_packet);
        }
        action_mission_recv = null;
    }

    /// <summary>
    /// ミッション残り時間イベント受信
    /// </summary>
    /// <param name="_packet"></param>
    void mission_rest_time_event( MissionRestTimeEvent _packet )
    {
        // Adding 0.5 before truncating rounds a non-negative value to the nearest second: 12.5
        // shows 13 and 12.4 shows 12.
        SingletonMonoBehaviour<UIBtlMissionTime>.Instance.SetMissionTimeCurrentSecond( (int)(_packet.RestTimeSecond + 0.5f) );
    }

    /// <summary>
    /// ミッション結果イベント受信
    /// </summary>
    /// <param name="_packet"></param>
    void mission_result_event( MissionResultEvent _packet )
    {
        // Success turns the event's result data, reward data, random reward count and Fc into a
        // ResultParameter. Failure calls MissionFailure with false, while a retirement passes
        // true.
        if( _packet.IsSuccess ) {
            IRewardDataPacket reward_data = _packet;
            ResultParameter param = MissionProgress.CreateResultParameter( _packet.ResultParameter, reward_data, _packet.RandomRwardsCount, _packet.Fc );
            SingletonMonoBehaviour<MissionManager>.Instance.MissionSuccess( param, _packet.ResultParameter.EnemyLastDeadPopId);
        } else {
            SingletonMonoBehaviour<MissionManager>.Instance.MissionFailure(false);
        }
    }

    /// <summary>
    /// ミッションリザルトの報酬フレーム選択送信
    /// </summary>
    /// <param name="_selected_number"></param>
    public void SendSelectRewardFrame( int _selected_number )
    {
        // The selected frame is sent as a Randam-type reward request. Its response goes to the
        // same handler as SendMissionRewardSimpleReq.
        MissionRewardReq.RequestType type = MissionRewardReq.RequestType.Randam;
        MissionRewardReq req = new MissionRewardReq(type);
        req.SlectNumber = _selected_number;
        ReqResTimeoutTask.Create(
            req,
            (ushort)PacketCode.ResponseCode.MissionReward,
            mission_reward_res );
    }

    /// <summary>
    /// 報酬要求 (追加データなし)
    /// </summary>
    /// <param name="_req_type">要求種別</param>
    public void SendMissionRewardSimpleReq( MissionRewardReq.RequestType _req_type )
    {
        MissionRewardReq req = new MissionRewardReq(_req_type);
        ReqResTimeoutTask.Create(
            req,
            (ushort)PacketCode.ResponseCode.MissionReward,
            mission_reward_res );
    }

    /// <summary>
    /// レシーブレスポンス受信
    /// </summary>
    /// <param name="_result">_result.</param>
    /// <param name="_packet_base">パケット.</param>
    void mission_reward_res(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        MissionRewardRes res_packet = ReqResTimeoutTask.ResponsePacketCast<MissionRewardRes>(_packet_base);
        if (res_packet == null) {
            return;
        }

        // Both kinds of reward request end here, and the response goes to ResultManager.
        SingletonDeletableMonoBehaviour<ResultManager>.Instance.SetReceivedData( res_packet );
    }

    private void progress_response_callback(ReqResTimeoutResult _result, PacketBase _base_packet)
    {
        // レスポンスパケット
        MissionProgressRes res_packet = ReqResTimeoutTask.ResponsePacketCast<MissionProgressRes>(_base_packet);
        if( res_packet == null ) {
            return;
        }
    }

    /// <summary>
    /// ミッションリスト取得
    /// </summary>
    public void MissionListReq()
    {
        isRecvMissionList = false;

        MissionListReq req = new MissionListReq();
        ReqResTimeoutTask.Create(req, (ushort)PacketCode.ResponseCode.MissionList,
            mission_list_response_callback);
    }
    void mission_list_response_callback(ReqResTimeoutResult _result, PacketBase _base_packet)
    {
        isRecvMissionList = true;

        // On failure, the stored mission list and receiving mission ID are left as they were.
        if (_result != ReqResTimeoutResult.Success) {
            return;
        }
        // ミッションリスト取得レスポンス
        MissionListRes res_packet = ReqResTimeoutTask.ResponsePacketCast<MissionListRes>(_base_packet);
        if (res_packet == null) {
            return;
        }

        Singleton<MissionDataManager>.Instance.SetMissionList(res_packet.GetMissionData());
        SingletonMonoBehaviour<MissionManager>.Instance.SetRecievingMissionId(res_packet.ReceivingMissionId);
    }

    /// <summary>
    /// ミッション破棄
    /// </summary>
    public void MissionDisposeReq(int _mission_id)
    {
        // The loading overlay stays up until mission_dispose_callback runs.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
        MissionDisposeReq req = new MissionDisposeReq(_mission_id);
        ReqResTimeoutTask.Create(req, (ushort)PacketCode.ResponseCode.MissionDispose, mission_dispose_callback);
    }
    void mission_dispose_callback(ReqResTimeoutResult _result, PacketBase _base_packet)
    {
        // The overlay is hidden before the result check, so a failed or timed-out request still
        // clears it.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        if (_result != ReqResTimeoutResult.Success) {
            return;
        }
        // ミッション破棄レスポンス
        MissionDisposeRes res_packet = ReqResTimeoutTask.ResponsePacketCast<MissionDisposeRes>(_base_packet);
    }

    /// <summary>
    /// ミッションリタイア要求
    /// </summary>
    public void MissionRetireReq()
    {
        SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
        MissionRetireReq req = new MissionRetireReq();
        ReqResTimeoutTask.Create(req, (ushort)PacketCode.ResponseCode.MissionRetire, on_mission_retire_res);
    }

    /// <summary>
    /// ミッションリタイアレスポンス
    /// </summary>
    void on_mission_retire_res(ReqResTimeoutResult _result, PacketBase _base_packet)
    {
        // The overlay is handled the same way as for the dispose request, hidden before the result
        // check.
        SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

        if (_result != ReqResTimeoutResult.Success) {
            return;
        }
        MissionRetireRes res = ReqResTimeoutTask.ResponsePacketCast<MissionRetireRes>(_base_packet);
        // Both a successful retire and a mission that had already succeeded end as
        // MissionFailure(true). Any other code changes nothing.
        switch (res.Result) {
            case MissionRetireRes.ResultCode.Successful:
                SingletonMonoBehaviour<MissionManager>.Instance.MissionFailure(true);
                break;
            case MissionRetireRes.ResultCode.ErrorAlreadySucceeded:
                SingletonMonoBehaviour<MissionManager>.Instance.MissionFailure(true);
                break;
            default:
                break;
        }
    }

}
