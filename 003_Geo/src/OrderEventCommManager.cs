/*
 * Registers two WorldEntered event handlers when the singleton is built, one for order receipt and
 * one for order progress. Each handler takes the typed packet from check_and_get_packet, drops the
 * event on a null result and otherwise forwards the packet to OrderManager.
 */
using Garnorex.Photon.Packet;

using Geo.Client.Comm;
using Geo.Client.Comm.StateListener;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;

/// <summary>
/// 受注に関するイベントの通信を管理するクラス
/// </summary>
public partial class OrderEventCommManager : Singleton<OrderEventCommManager>
{

    // ------------------------------------------------------------
    // コンストラクタ

    public OrderEventCommManager()
    {
        // OrderReceiveEventで、期待するPACKETが帰ってきた際のDelegate設定
        Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate(Geo.Client.Comm.ConnectionState.WorldEntered, EventCode.ORDER_RECEIVE, this.on_order_receive_event);
        // Both handlers are registered for the WorldEntered state only.
        Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate(Geo.Client.Comm.ConnectionState.WorldEntered, EventCode.ORDER_PROGRESS, this.on_order_progress_event);
    }
    

    /// <summary>
    /// 受注報告に対するイベントを処理
    /// </summary>
    /// <param name="_packet_base"></param>
    private void on_order_receive_event(PacketBase _packet_base)
    {
        OrderReceiveEvent event_packet = check_and_get_packet<OrderReceiveEvent>(EventCode.ORDER_RECEIVE, _packet_base);
        if(event_packet == null) return;
        
        SingletonMonoBehaviour<OrderManager>.Instance.SetOrderReceiveEvent(event_packet);
    }



    /// <summary>
    /// 受注の進捗に対するイベントを処理
    /// </summary>
    /// <param name="_packet_base"></param>
    private void on_order_progress_event(PacketBase _packet_base)
    {
        OrderProgressEvent event_packet = check_and_get_packet<OrderProgressEvent>(EventCode.ORDER_PROGRESS, _packet_base);
        if(event_packet == null) return;

        // The packet is forwarded whether or not FieldPair is null; the loop leaves it unchanged.
        if(event_packet.FieldPair != null)
        {
            foreach(OrderFieldPair t in event_packet.FieldPair)
            {
                // 進捗情報到着
            }
        }
        
        // OrderManager receives the whole event packet, not the individual field pairs.
        SingletonMonoBehaviour<OrderManager>.Instance.SetOrderProgressEvent(event_packet);        
    }    
}
