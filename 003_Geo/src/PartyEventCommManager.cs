/*
 * Receives party events that the server pushes and passes their contents to PartyManager. The
 * constructor subscribes two handlers, one for the member list and one for member condition
 * changes, both tied to the WorldEntered connection state. Each handler first gets a packet of the
 * expected type through check_and_get_packet and ignores the event when that gives null.
 */
using Garnorex.Photon;
using Geo.Client.Comm;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Garnorex.Utility;

/// <summary>
/// パーティ関連のイベント通信受け取り
/// </summary>
public partial class PartyEventCommManager : Singleton<PartyEventCommManager> {
    public PartyEventCommManager() {
        // Both handlers are tied to the WorldEntered state, so these events are routed here only
        // while the connection is in that state.
        Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate(ConnectionState.WorldEntered, Geo.Common.PacketCode.EventCode.PartyMemberList, on_party_event);
        Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate(ConnectionState.WorldEntered, Geo.Common.PacketCode.EventCode.PartyMemberCondition, on_member_condition_event);
    }

    /// <summary>
    /// パーティ情報通知イベント
    /// </summary>
    private void on_party_event(Garnorex.Photon.Packet.PacketBase _packet_base) {
        PartyMemberListEvent party_member_list = check_and_get_packet<PartyMemberListEvent>(Geo.Common.PacketCode.EventCode.PartyMemberList, _packet_base);
        if (party_member_list == null) {
            return;
        }
        IPartyMember[] user_ary = party_member_list.CreatePartyList();
        // Passes the member list and the party password, together with a true flag, to
        // PartyManager.
        SingletonMonoBehaviour<PartyManager>.Instance.SetPartyMembers(user_ary, party_member_list.Password, true);
    }

    /// <summary>
    /// パーティメンバ状態変更通知イベント
    /// </summary>
    private void on_member_condition_event(Garnorex.Photon.Packet.PacketBase _packet_base) {
        PartyMemberConditionEvent member_condition = check_and_get_packet<PartyMemberConditionEvent>(Geo.Common.PacketCode.EventCode.PartyMemberCondition, _packet_base);
        if (member_condition == null) {
            return;
        }
        // Each field is applied only when it is present, so one event can update any subset of a
        // member's state. For example, an event with only an HP rate changes only that member's
        // HP.
        if (member_condition.HasHpRate == true) {
            SingletonMonoBehaviour<PartyManager>.Instance.SetMemberHp(member_condition.PlayerId, member_condition.HpRate);
        }
        if (member_condition.Buff != null) {
            SingletonMonoBehaviour<PartyManager>.Instance.SetMemberBuff(member_condition.PlayerId, member_condition.Buff);
        }
        if (member_condition.HasLinkAidTime == true) {
            SingletonMonoBehaviour<PartyManager>.Instance.SetMemberLinkAidWaitTime(member_condition.PlayerId, member_condition.LinkAidTime);
        }
    }
}
