/*
 * Sends player lookups, either name to player id or player id to server id, and hands the
 * LookUpRes to the caller's callback. Only one lookup may be pending, because the stored callback
 * doubles as a busy flag that the response handler clears before invoking it. The loading overlay
 * is shown and hidden only when the scene manager reports idle.
 */
using Geo.Common.Packet;
using Garnorex.Photon.Packet;

public class LookUpCommManager : Singleton<LookUpCommManager>
{
    public delegate void ResponseCallback(LookUpRes _packet);

    private LookUpCommManager.ResponseCallback response_callback = null;

    private bool use_ui_loading
    {
        get
        {
            return (SingletonMonoBehaviour<SceneManager>.Instance.isIdle);
        }
    }

    public bool LookUpPlayerIdReq(string _player_name, LookUpCommManager.ResponseCallback _callback)
    {
        // A second request while one is pending is refused with false, and the first callback is
        // kept.
        if (response_callback != null) { return false; }
        if (use_ui_loading) { SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }

        response_callback = _callback;

        LookUpPlayerNameToPlayerId _look_up_packet = new LookUpPlayerNameToPlayerId(_player_name);
        return ReqResTimeoutTask.Create(new LookUpReq(_look_up_packet), WaitSeconds.http, response_lookup);
    }

    public bool LookUpServerIdReq(int _player_id, LookUpCommManager.ResponseCallback _callback)
    {
        if (response_callback != null) { return false; }
        if (use_ui_loading) { SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }

        response_callback = _callback;

        LookUpPlayerIdToServerId _look_up_packet = new LookUpPlayerIdToServerId(_player_id);
        return ReqResTimeoutTask.Create(new LookUpReq(_look_up_packet), WaitSeconds.http, response_lookup);
    }

    private void response_lookup(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        if (use_ui_loading) { SingletonMonoBehaviour<UILoadingManager>.Instance.Hide(); }

        LookUpCommManager.ResponseCallback _callback = response_callback;
        response_callback = null;

        // A failure reaches the callback as null. The callback was cleared first, so it may start
        // a new lookup.
        if (_result != ReqResTimeoutResult.Success)
        {
            if (_callback != null) { _callback(null); }
            return;
        }

        LookUpRes _look_up_res = ReqResTimeoutTask.ResponsePacketCast<LookUpRes>(_packet_base);

        if (_callback != null) { _callback(_look_up_res); }
    }
}
