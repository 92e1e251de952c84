/*
 * Sends order requests to the server one at a time and hands each response to the caller's
 * callback. Every request method first calls set_callback_response, which refuses while a callback
 * is still pending and otherwise stores it and may show the loading overlay. The request is then
 * wrapped in OrderReq and passed to ReqResTimeoutTask with command code 136.
 * on_receive_order_response hides the overlay, clears the stored callback and calls it with the
 * OrderRes, or with null when the result is not Success or the cast fails. OrderIsReceive builds
 * on OrderReceiveInfoRequest to report whether an order is held.
 */
using System;

using Garnorex.Photon.Packet;

using Geo.Client.Comm.StateListener;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Order.Request;

/// <summary>
/// 受注に関する通信を管理するクラス
/// </summary>
public class OrderCommManager : SingletonDeletable<OrderCommManager>
{
    /// <summary>
    /// Called with null on any failure, so a callback must check the packet before using it.
    /// </summary>
    public delegate void ResponseCallback(OrderRes _res_packet);

    // 受注通信のコマンドコード
    private const int ORDER_COMMAND_CODE = 136;

    /// <summary>
    /// A single slot: while it is non-null a request is in flight and each new request is refused.
    /// </summary>
    private ResponseCallback response_callback;

    /// <summary>
    /// The loading overlay is used only while the scene manager is idle. Whether it was shown is
    /// kept until the response arrives, so Show and Hide stay balanced.
    /// </summary>
    private bool is_ui_loading_shown;

    /// <summary>
    /// Read once per request in set_callback_response; afterwards the stored flag, not this
    /// property, decides whether Hide is called.
    /// </summary>
    private bool use_ui_loading
    {
        get
        {
            return SceneManager.Instance.isIdle;
        }
    }

    /// <summary>
    /// 受注一覧のリクエストを登録
    /// </summary>
    /// <returns></returns>
    public bool OrderListRequest(ResponseCallback _response_callback)
    {
        // False here means another request is pending; nothing is sent and no state changes.
        if(this.set_callback_response(_response_callback) == false) return false;
        
        var request_order = new OrderListReq();
        // If Create returns false, the callback and loading overlay set just before are released.
        if(ReqResTimeoutTask.Create(new OrderReq(request_order), ORDER_COMMAND_CODE,
            this.on_receive_order_response)) return true;
        this.response_callback = null;
        if(this.is_ui_loading_shown)
        {
            this.is_ui_loading_shown = false;
            SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
        }
        return false;
    }

    /// <summary>
    /// 注文受注をリクエスト
    /// </summary>
    /// <param name="_order_id"></param>
    /// <returns></returns>
    public bool OrderRecieveRequest(int _order_id, ResponseCallback _response_callback)
    {
        if(this.set_callback_response(_response_callback) == false) return false;
        
        // The order id goes in OrderReceiveReq; the response comes back through the same shared
        // handler as every other request.
        return ReqResTimeoutTask.Create(new OrderReq(new OrderReceiveReq(){ OrderId = _order_id }), ORDER_COMMAND_CODE,
            this.on_receive_order_response);
    }

    /// <summary>
    /// 準備完了を通知
    /// </summary>
    /// <param name="_ready"></param>
    /// <returns></returns>
    public bool OrderReadyRequest(bool _ready, ResponseCallback _response_callback)
    {
        if(this.set_callback_response(_response_callback) == false) return false;
        
        // The ready flag is sent as given in OrderReadyReq.
        return ReqResTimeoutTask.Create(new OrderReq(new OrderReadyReq(){ Ready = _ready }), ORDER_COMMAND_CODE,
            this.on_receive_order_response);
    }

    /// <summary>
    /// 結果算出リクエスト
    /// </summary>
    /// <returns></returns>
    public bool OrderResultRequest(ResponseCallback _response_callback)
    {
        if(this.set_callback_response(_response_callback) == false) return false;
        
        var request_order = new OrderResultReq();
        return ReqResTimeoutTask.Create(new OrderReq(request_order), ORDER_COMMAND_CODE,
            this.on_receive_order_response);
    }

    /// <summary>
    /// 自分の受注情報を要求
    /// </summary>
    /// <returns></returns>
    public bool OrderReceiveInfoRequest(ResponseCallback _response_callback)
    {
        if(this.set_callback_response(_response_callback) == false) return false;
        
        var request_order = new OrderReceiveInfoReq();
        return ReqResTimeoutTask.Create(new OrderReq(request_order), ORDER_COMMAND_CODE,
            this.on_receive_order_response);
    }

    /// <summary>
    /// 受注放棄を要求
    /// </summary>
    /// <returns></returns>
    public bool OrderRetireRequest(ResponseCallback _response_callback)
    {
        if(this.set_callback_response(_response_callback) == false) return false;
        
        var request_order = new OrderRetireReq();
        return ReqResTimeoutTask.Create(new OrderReq(request_order), ORDER_COMMAND_CODE,
            this.on_receive_order_response);
    }

    /// <summary>
    /// 受注の進捗情報を要求
    /// </summary>
    /// <returns></returns>
    public bool OrderProgressRequest(ResponseCallback _response_callback)
    {
        if(this.set_callback_response(_response_callback) == false) return false;
        
        var request_order = new OrderProgressReq();
        return ReqResTimeoutTask.Create(new OrderReq(request_order), ORDER_COMMAND_CODE,
            this.on_receive_order_response);
    }

    public bool OrderIsReceive(Action<bool> _action, Action _error)
    {
        // The lambda becomes the stored callback; it maps a null packet or a failed
        // CreateOrderPacket to _error.
        if(this.OrderReceiveInfoRequest(_res_packet =>
            {
                // エラー処理
                if(_res_packet == null)
                {
                    if(_error != null) _error();
                    return;
                }
                
                var resPacket = _res_packet.CreateOrderPacket<OrderReceiveInfoRes>();
                // エラー処理
                if(resPacket == null)
                {
                    if(_error != null) _error();
                    return;
                }

                bool is_receive = false;
                // Any nonzero OrderId counts as holding an order, and 0 as holding none.
                if(resPacket.OrderId != 0)
                {
                   is_receive = true;
                }
                
                if(_action != null) _action(is_receive);
            }) == false)
        {
            // False when another order request is pending, so this lambda was not stored.
            return false;
        }
        
        return true;
    }
    

    /// <summary>
    /// サーバからのレスポンスを受け取る
    /// </summary>
    private void on_receive_order_response(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        // Every path starts here, so an overlay shown in set_callback_response is hidden once the
        // response or failure comes in.
        if(this.is_ui_loading_shown)
        {
            this.is_ui_loading_shown = false;
            SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
        }
        // Any result other than Success is reported to the caller as null.
        if(_result != ReqResTimeoutResult.Success)
        {
            if(this.response_callback != null)
            {
                // The field is cleared before the call, so the callback can start a new order
                // request from inside itself without being refused.
                var error_temp = this.response_callback;
                this.response_callback = null;
                error_temp(null);
            }
            return;
        }

        // A packet that does not cast to OrderRes is reported as null, as a failure is.
        OrderRes resPacket = ReqResTimeoutTask.ResponsePacketCast<OrderRes>(_packet_base);
        if(resPacket == null)
        {
            if(this.response_callback != null)
            {
                var error_temp = this.response_callback;
                this.response_callback = null;
                error_temp(null);
            }
            return;
        }

        if(this.response_callback != null)
        {
            var temp = this.response_callback;
            this.response_callback = null;
            temp(resPacket);
        }
    }

    /// <summary>
    /// 通信時の、Callbackのセット
    /// Callbackは空が無い限りセットされず、空きが有った場合にのみセットされるのでboolでセット結果を返す。
    /// </summary>
    /// <param name="_response_callback"></param>
    /// <returns></returns>
    private bool set_callback_response(ResponseCallback _response_callback)
    {
        // Example: calling OrderIsReceive while OrderListRequest still waits gets false here and
        // sends nothing.
        if(this.response_callback != null)
        {
            return false;
        }
        
        response_callback = _response_callback;

        // Example: in an idle scene the overlay shows now and is hidden in
        // on_receive_order_response; otherwise neither Show nor Hide runs.
        this.is_ui_loading_shown = use_ui_loading;
        if(this.is_ui_loading_shown)
        {
            SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
        }
        
        return true;
    }
}
