/*
 * Handles events that report changes to the player's own main parameters. It shows toasts for
 * experience gained, for experience lost through a death penalty and for recovery points gained.
 * It then passes the new current and maximum values to PlayerStatusManager. Parameter types
 * without a case are dropped without updating the status.
 */
using Garnorex.Photon.Packet;
using Geo.Client;
using Geo.Client.Comm;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using WordsAndText;

/// <summary>
/// プレイヤー状態変更情報通信管理クラス
/// </summary>
public class PlayerStatusCommManager : Singleton<PlayerStatusCommManager> {
    public PlayerStatusCommManager() {
        Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate(ConnectionState.WorldEntered, Geo.Common.PacketCode.EventCode.ChangeOwnMainParameter, recv_change_own_param);
    }

    /// <summary>
    /// 自分の状態変更通知イベントパケットを受け取り、
    /// プレイヤー状態変更情報をプレイヤー状態管理マネージャー・UIトースト表示管理マネージャーに渡す。
    /// </summary>
    /// <param name="_packet_base">自分の状態変更情報</param>
    private void recv_change_own_param(PacketBase _packet_base) {
        if (_packet_base == null) {
            return;
        }
        // A packet of any other type is ignored.
        ChangeOwnMainParameterEvent packet = _packet_base as ChangeOwnMainParameterEvent;
        if (packet == null) {
            return;
        }
        switch (packet.Type) {
        // 習得経験値の加算値
        case MainParameterType.Exp:
            // A positive ReceiveValue shows the experience-gain toast. For example, 120 is
            // formatted into the message as the gained amount.
            if (0 < packet.ReceiveValue) {
                //取得経験値のトースト表示
                string toast_txt = Singleton<TextDataManager>.Instance.GetToastMessage(ToastMessageID.RewardExp);
                string add_exp_toast = string.Format(toast_txt, packet.ReceiveValue);
                SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(add_exp_toast);
            }
            // A negative ActualValue shows the death-penalty toast with its size, so -50 is shown
            // as 50. One event can produce both this toast and the gain toast.
            if(0 > packet.ActualValue)
            {
                int value = packet.ActualValue * -1;
                string toast = string.Format(Singleton<TextDataManager>.Instance.GetToastMessage(ToastMessageID.DeathPenalty), value);
                SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toast);
            }
            break;

        // 現在HPの加算値
        case MainParameterType.Hp:
            // Hp, Mp and Sp show no toast, but they still reach the status update below.
            break;
        // 現在MPの加算値
        case MainParameterType.Mp:
            break;
        // 現在SPの加算値
        case MainParameterType.Sp:
            break;
        // 取得したリカバリーポイントの値
        case MainParameterType.RecoveryPoint:
            //取得リカバリーポイントのトースト表示
            if (0 < packet.ActualValue)
            {
                // Only a positive ActualValue shows this toast.
                string toast_txt = Singleton<TextDataManager>.Instance.GetToastMessage(ToastMessageID.RecoveryPointGain);
                string add_point_toast = string.Format(toast_txt, packet.ActualValue);
                SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(add_point_toast);
            }
            break;
        default:
            // Returning here skips ChangeMainParam, so unlisted parameter types leave the player's
            // status unchanged.
            return;
        }
        // Runs for Exp, Hp, Mp, Sp and RecoveryPoint, whether or not a toast was shown.
        SingletonMonoBehaviour<PlayerStatusManager>.Instance.ChangeMainParam(packet.Type, packet.CurrentValue, packet.CurrentMax);
    }
}
