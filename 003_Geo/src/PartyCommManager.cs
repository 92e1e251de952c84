/*
 * Sends party requests to the server and passes each reply to a callback from the caller. Every
 * public request first reserves the single response_callback slot through set_callback_response,
 * which refuses while another request is pending. It then wraps its own request packet in a
 * PartyReq and starts a ReqResTimeoutTask under the Party response code. on_receive_party_response
 * empties the slot before calling the stored callback, with null on any failure or the PartyRes on
 * success. RequestIsParty and RequestIsRecruit build on the member-list and register-info requests
 * and turn the reply into a bool.
 */
using Garnorex.Photon.Packet;
using Geo.Client;
using Geo.Client.Comm;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;

/// <summary>
/// パーティ関連の通信
/// </summary>
public class PartyCommManager : SingletonDeletable<PartyCommManager> {
    /// <summary>
    /// レスポンス時にコールバックで帰ってくるメソッドの定型
    /// </summary>
    /// <param name="_res_packet">キャスト済みレスポンスパケット</param>
    public delegate void ResponseCallback(PartyRes _res_packet);

    /// <summary>レスポンスのコールバック</summary>
    private ResponseCallback response_callback;

    /// <summary>
    /// Read again at send time and at receive time, so whether Show and Hide both run depends on
    /// the scene's idle state at each of those two moments.
    /// </summary>
    private bool use_ui_loading { get { return SingletonMonoBehaviour<SceneManager>.Instance.isIdle; } }

    /// <summary>
    /// 組分け勧誘パケット
    /// </summary>
    /// <param name="_player_id">招待されるプレイヤーのID</param>
    /// <param name="_response_callback">結果を通知するコールバック</param>
    public bool RequestInviteRequest(int _player_id, ResponseCallback _response_callback, bool _isDirect = false) {
        // False means a request is already pending: nothing is sent and the callback passed in is
        // never called.
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        var packet = new PartyInviteReq();
        packet.PlayerId = _player_id;
        // InviteType is set only for a direct invite; otherwise it keeps the packet's default
        // value.
        if(_isDirect)
            packet.InviteType = InviteType.Direct;
        // The return value is whatever ReqResTimeoutTask.Create reports about starting the
        // request.
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// 組分けの招待への返答パケット
    /// </summary>
    /// <param name="_player_id">相手のプレイヤーのID</param>
    /// <param name="_mail_id">招待を特定する為のメールID</param>
    /// <param name="_type">招待の回答</param>
    public bool AnswerInviteParty(int _player_id, int _mail_id, PartyRequestResponseType _type, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        return ReqResTimeoutTask.Create(new PartyReq(new PartyInviteAnswerReq() {
            PlayerId = _player_id,
            MailId = _mail_id,
            ResponseType = _type
        }), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }


    /// <summary>
    /// 組分け申請への返答パケット
    /// </summary>
    /// <param name="_player_id">相手のプレイヤーのID</param>
    /// <param name="_mail_id">招待を特定する為のメールID</param>
    public bool AnswerRequestParty(int _player_id, int _mail_id, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        var packet = new PartyRequestAnswerReq(_player_id, _mail_id);
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// 組分け離脱パケット
    /// </summary>
    /// <param name="_response_callback"></param>
    /// <returns></returns>
    public bool LeaveRequest(ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        var packet = new PartyLeaveReq();
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// コールバック登録（リクエスト中の多重呼び出し防止）
    /// </summary>
    /// <param name="_response_callback"></param>
    /// <returns></returns>
    private bool set_callback_response(ResponseCallback _response_callback) {
        // A non-null slot means a request is still waiting for its reply. For example, calling
        // LeaveRequest while RequestMemberList is pending returns false here.
        if (response_callback != null) {
            return false;
        }
        response_callback = _response_callback;
        // The loading indicator is shown only while the scene manager reports idle;
        // on_receive_party_response hides it under the same check.
        if (use_ui_loading) {
            SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
        }
        return true;
    }

    /// <summary>
    /// 募集登録パケット
    /// </summary>
    /// <param name="_party_register_req"> 登録する募集情報</param>
    /// <param name="_response_callback"></param>
    public bool RequestPartyRegister(PartyRegisterReq _party_register_req, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        return ReqResTimeoutTask.Create(new PartyReq(_party_register_req), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// 募集情報リクエスト
    /// </summary>
    /// <param name="_packet">募集情報リクエストパケット</param>
    /// <param name="_response_callback"></param>
    public bool RequestPartyInfoList(PartyInfoListReq _packet, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        // A password of exactly "0" is sent as null, that is, as no password. Any other value is
        // sent unchanged.
        if ("0" == _packet.Password) {
            _packet.Password = null;
        }
        return ReqResTimeoutTask.Create(new PartyReq(_packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// 組分け申請パケットのリクエスト
    /// </summary>
    /// <param name="_player_id">パーティハブプレイヤーID</param>
    /// <param name="_password">パスワード</param>
    /// <param name="_response_callback">コールバック関数</param>
    /// <returns></returns>
    public bool RequestParty(int _player_id, string _password, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        // Uses the same packet type as RequestPasswordCheck. The two differ only in the third
        // constructor argument, false here and true there.
        var packet = new PartyRequestReq(_player_id, _password, false);
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// メンバーリスト取得パケットのリクエスト
    /// </summary>
    /// <param name="_response_callback">コールバック関数</param>
    /// <returns></returns>
    public bool RequestMemberList(ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        var packet = new PartyMemberListReq();
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// メンバーキックパケットのリクエスト
    /// </summary>
    /// <param name="_player_id">対象のパーティメンバーのプレイヤーID</param>
    /// <param name="_response_callback">コールバック関数</param>
    /// <returns></returns>
    public bool RequestMemberKick(int _player_id, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        var packet = new PartyKickReq(){
            PlayerId = _player_id
        };
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// 募集情報取得パケットのリクエスト
    /// </summary>
    /// <param name="_response_callback">コールバック関数</param>
    /// <returns></returns>
    public bool RequestRegisterInfo(ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        var packet = new PartyRegisterInfoReq();
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// クイックマッチングパケットのリクエスト
    /// </summary>
    /// <param name="_order_id">ギルドネストのオーダーID</param>
    /// <param name="_response_callback">コールバック関数</param>
    /// <returns></returns>
    public bool RequestQuickMatching(int _order_id, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
		var packet = new PartyQuickMatchingReq() {
            OrderId = _order_id,
        };
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// 申請拒否パケットのリクエスト
    /// </summary>
    /// <param name="_deny">拒否設定</param>
    /// <param name="_response_callback">コールバック関数</param>
    /// <returns></returns>
    public bool RequestDenySetting(int _deny, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        // The deny setting is passed through without any range check.
        var packet = new PartyRequestDenySettingReq(_deny);
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// パーティに所属しているかを確認する
    /// </summary>
    /// <returns>trueであればリクエストを送信した。</returns>
    public bool RequestIsParty(System.Action<bool> _action, System.Action _error) {
        // Returns false when another request is pending; in that case neither _action nor _error
        // is ever called.
        if (!RequestMemberList(
                (Geo.Common.Packet.PartyRes _res_packet) => {
                    // A null reply covers a timeout, a failed request and a failed cast in
                    // on_receive_party_response; all of them are reported through _error.
                    if (_res_packet == null) {
                        if (_error != null) {
                            _error();
                        }
                        return;
                    }
                    // A reply that does not unpack as a member list is also treated as an error.
                    PartyMemberListRes members_packet = _res_packet.CreatePartyPacket<PartyMemberListRes>();
                    if (members_packet == null) {
                        if (_error != null) {
                            _error();
                        }
                        return;
                    }
                    bool is_party = false;
                    IPartyMember[] member_ary = members_packet.CreatePartyList();                    
                    // Membership means a non-empty list. A null or zero-length list gives false,
                    // while one or more members gives true.
                    if (member_ary != null && 0 < member_ary.Length) {
                        is_party = true;
                    }
                    if (_action != null) {
                        _action(is_party);
                    }
                }
            )) {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// 募集中かを確認する
    /// </summary>
    public bool RequestIsRecruit(System.Action<bool> _action, System.Action _error) {
        if (!RequestRegisterInfo(
                (Geo.Common.Packet.PartyRes _res_packet) => {
                    // As in RequestIsParty, a null reply means failure and goes to _error.
                    if (_res_packet == null) {
                        if (_error != null) {
                            _error();
                        }
                        return;
                    }
                    PartyRegisterInfoRes register_packet = _res_packet.CreatePartyPacket<PartyRegisterInfoRes>();
                    if (register_packet == null) {
                        if (_error != null) {
                            _error();
                        }
                        return;
                    }
                    bool is_recruit = false;
                    // Any non-zero Intention counts as recruiting, and 0 gives false.
                    if (register_packet.Intention != 0) {
                        is_recruit = true;
                    }
                    if (_action != null) {
                        _action(is_recruit);
                    }
                }
            )) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// パスワードチェックパケットのリクエスト
    /// </summary>
    /// <param name="_player_id">パーティハブプレイヤーID</param>
    /// <param name="_password">パスワード</param>
    /// <param name="_response_callback">コールバック関数</param>
    /// <returns></returns>
    public bool RequestPasswordCheck(int _player_id, string _password, ResponseCallback _response_callback) {
        if (!set_callback_response(_response_callback)) {
            return false;
        }
        // The true flag is the only difference from RequestParty, which sends the same packet type
        // with false.
        var packet = new PartyRequestReq(_player_id, _password, true);
        return ReqResTimeoutTask.Create(new PartyReq(packet), Geo.Common.PacketCode.ResponseCode.Party, on_receive_party_response);
    }

    /// <summary>
    /// 組分けレスポンスを受け取った時のコールバック関数
    /// </summary>
    /// <param name="_packet_base">受け取ったパケットの情報</param>
    /// <param name="_result">受け取った結果</param>
    private void on_receive_party_response(ReqResTimeoutResult _result, PacketBase _packet_base) {
        // The indicator is hidden before the callback runs, so a callback that starts a new
        // request can show it again.
        if (use_ui_loading) {
            SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
        }
        // Any result other than Success reaches the caller as a null packet.
        if (_result != ReqResTimeoutResult.Success) {
            if (response_callback != null) {
                // The slot is cleared before the callback runs, so the callback can start its next
                // request; otherwise set_callback_response would still see this one as pending.
                ResponseCallback tmp_callback = response_callback;
                response_callback = null;
                tmp_callback(null);
            }
            return;
        }
        // A reply that does not cast to PartyRes is also delivered as null.
        PartyRes party_res = ReqResTimeoutTask.ResponsePacketCast<PartyRes>(_packet_base);
        if (party_res == null) {
            if (response_callback != null) {
                ResponseCallback tmp_callback = response_callback;
                response_callback = null;
                tmp_callback(null);
            }
            return;
        }
        if (response_callback != null) {
            // パケットを投げる前にコールバック解除
            ResponseCallback tmp_callback = response_callback;
            response_callback = null;
            tmp_callback(party_res);
        }
    }
}
