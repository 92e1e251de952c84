/*
 * Asks the server for the stay-event history and passes the result to one callback. Only one
 * request can be pending at a time, tracked by response_callback. The reply arrives wrapped in a
 * CommunityRes and is unwrapped twice, first to CommunityRes and then to PlayedHistoryRes. A
 * failure at any stage delivers null to the caller. The slot is cleared before every callback
 * call, so a new request can start from inside the callback.
 */
using Geo.Client;
using Geo.Client.Comm;
using Geo.Common;
using Geo.Common.Packet;

/// <summary>
/// 滞在イベント情報通信管理マネージャー。
/// </summary>
public class PlayedHistoryCommManager : Singleton<PlayedHistoryCommManager> {

    /// <summary>
    /// レスポンス時にコールバックで帰ってくるメソッドの定型
    /// </summary>
    /// <param name="_res_packet">滞在イベント情報レスポンスパケット</param>
    public delegate void ResponseCallback(PlayedHistoryRes _res_packet);

    /// <summary>レスポンスのコールバック</summary>
    private ResponseCallback response_callback;

    private bool use_ui_loading { get { return SingletonMonoBehaviour<SceneManager>.Instance.isIdle; } }

    /// <summary>
    /// 滞在イベント情報リクエストパケット
    /// </summary>
    /// <param name="_response_callback">結果を通知するコールバック</param>
    /// <returns></returns>
    public bool PlayedHistoryRequest(ResponseCallback _response_callback) {
        // A pending request makes this return false without sending anything or calling the new
        // callback.
        if (response_callback != null) {
            return false;
        }
        response_callback = _response_callback;
        // The loading indicator is shown only while the scene is idle; the handler below hides it
        // under the same check.
        if (use_ui_loading) {
            SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
        }
        var packet = new PlayedHistoryReq();
        // Sent wrapped in CommunityReq on the Community code, so the response arrives as a
        // CommunityRes.
        return ReqResTimeoutTask.Create(new CommunityReq(packet), Geo.Common.PacketCode.ResponseCode.Community, on_receive_played_history_response);
    }

    /// <summary>
    /// 滞在イベント情報レスポンスを受け取った時のコールバック関数
    /// </summary>
    /// <param name="_packet_base">受け取ったパケットの情報</param>
    /// <param name="_result">受け取った結果</param>
    private void on_receive_played_history_response(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_base) {
        // The indicator is hidden first, before any callback call.
        if (use_ui_loading) {
            SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
        }
        // A timeout or any other non-Success result is delivered as null.
        if (_result != ReqResTimeoutResult.Success) {
            if (response_callback != null) {
                ResponseCallback tmp_callback = response_callback;
                response_callback = null;
                tmp_callback(null);
            }
            return;
        }
        // Fails here when the reply is not a CommunityRes, and the caller gets null.
        CommunityRes community_res = ReqResTimeoutTask.ResponsePacketCast<CommunityRes>(_packet_base);
        if (community_res == null) {
            if (response_callback != null) {
                ResponseCallback tmp_callback = response_callback;
                response_callback = null;
                tmp_callback(null);
            }
            return;
        }
        // The community reply must also hold a PlayedHistoryRes; if it does not, the caller gets
        // null.
        PlayedHistoryRes played_history_res = community_res.CreateCommunityPacket<PlayedHistoryRes>();
        if (played_history_res == null) {
            if (response_callback != null) {
                ResponseCallback tmp_callback = response_callback;
                response_callback = null;
                tmp_callback(null);
            }
            return;
        }
        if (response_callback != null) {
            // The slot is emptied before the callback runs, so the callback can call
            // PlayedHistoryRequest again.
            ResponseCallback tmp_callback = response_callback;
            response_callback = null;
            tmp_callback(played_history_res);
        }
    }
}
