/// <summary>
/// チュートリアル用のチェックポイント保存と通信を行うクラス
/// </summary>
using System.Collections;

using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Client.Comm;

public class TutorialCheckPointComm : Singleton<TutorialCheckPointComm>
{
    public TutorialCheckPointComm() { }

    /// <summary>
    /// チュートリアル セーブポイント処理
    /// PathSaveProcess
    /// </summary>
    /// <param name="_send_check_point"></param>
    public void Send( TutorialCheckPoint _send_check_point )
    {
        // Hands the wait-and-send coroutine to SysManager.AddFiber, so Send returns at once and
        // the packet goes out later.
        SysManager.AddFiber( send_check_point(_send_check_point) );
    }

    /// <summary>
    /// 同時にPlayerPrefsにも保存を行う版
    /// </summary>
    public void SendWithSavePrefs( TutorialCheckPoint _send_check_point )
    {
        // The checkpoint is stored locally before the send is scheduled, so it is kept even if
        // sending never happens.
        Singleton<PlayerPrefsManager>.Instance.SaveTutorialCheckPoint( _send_check_point );
        this.Send( _send_check_point );
    }

    /// <summary>
    /// Checkpointを設定する
    /// </summary>
    /// <param name="_send_check_point"></param>
    private IEnumerator send_check_point( TutorialCheckPoint _send_check_point )
    {
        // Waits one frame at a time until the player is logged in and in the world; until then
        // nothing is sent.
        while ( !SingletonMonoBehaviour<NetworkManager>.Instance.isLoginAndWorldEntered )
        {
            yield return null;
        }
        SendLogReq _packet = SendLogReq.CreateTutorialCheckPoint( _send_check_point );
        // The packet goes out on channel 0.
        Singleton<CommunicationBehaviour>.Instance.Send( _packet, (byte)0 );
    }
}
