/*
 * Sends mail requests to the server one at a time and returns each MailRes to the caller's
 * callback. Every request method follows the same steps: refuse with false if a callback is still
 * stored, store the new one, show the loading overlay when the scene is idle, and wrap the
 * specific request in a MailReq for ReqResTimeoutTask. One shared handler clears the callback,
 * applies side effects for status and goods-claim replies, then calls the callback, passing null
 * on any failure.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Packet;


public class MailCommManager : SingletonDeletable<MailCommManager>
{
    public delegate void ResponseCallback(MailRes _res_packet);
    
    /// <summary>
    /// Non-null means a request is in flight; only on_receive_response clears it.
    /// </summary>
    private MailCommManager.ResponseCallback response_callback = null;
    
    private bool use_ui_loading { get { return (SingletonMonoBehaviour<SceneManager>.Instance.isIdle); } }

    /// <summary>
    /// Returns true once the request is handed to ReqResTimeoutTask; the reply comes only through
    /// the callback.
    /// </summary>
    public bool MailStatusRequest(MailCommManager.ResponseCallback _response_callback)
    {
        if(response_callback != null){ return false; }
        response_callback = _response_callback;
        
        if(use_ui_loading){ SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }
        
        MailStatusReq _req = new MailStatusReq();
        
        ReqResTimeoutTask.Create(new MailReq(_req), WaitSeconds.mail, on_receive_response);
        return true;
    }
    
    public bool MailInboxRequest(MailInboxReq.InboxType _inbox_type, MailCommManager.ResponseCallback _response_callback)
    {
        if(response_callback != null){ return false; }
        response_callback = _response_callback;
        
        if(use_ui_loading){ SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }
        
        MailInboxReq _req = new MailInboxReq(_inbox_type);
        
        ReqResTimeoutTask.Create(new MailReq(_req), WaitSeconds.mail, on_receive_response);
        return true;
    }
    
    public bool MailOutBoxRequest(MailCommManager.ResponseCallback _response_callback)
    {
        if(response_callback != null){ return false; }
        response_callback = _response_callback;
        
        if(use_ui_loading){ SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }
        
        MailOutboxReq _req = new MailOutboxReq();
        
        ReqResTimeoutTask.Create(new MailReq(_req), WaitSeconds.mail, on_receive_response);
        return true;
    }
    
    /// <summary>
    /// _reply_mail_id defaults to 0, and every argument goes into PostMailReq as given.
    /// </summary>
    public bool PostMailRequest(int _address_id, MailType _mail_type, string _subject, string _message, MailCommManager.ResponseCallback _response_callback, int _reply_mail_id = 0)
    {
        if(response_callback != null){ return false; }
        response_callback = _response_callback;
        
        if(use_ui_loading){ SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }
        
        PostMailReq _req = new PostMailReq(_address_id, _mail_type, _subject, _message, _reply_mail_id);
        
        ReqResTimeoutTask.Create(new MailReq(_req), WaitSeconds.mail, on_receive_response);
        return true;
    }
    
    public bool UpdateMailRequest(MailBoxType _box_type, IModifiedMail[] _modifield_mails, MailCommManager.ResponseCallback _response_callback)
    {
        if(response_callback != null){ return false; }
        response_callback = _response_callback;
        
        if(use_ui_loading){ SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }
        
        UpdateMailReq _req = new UpdateMailReq(_box_type, _modifield_mails);
        
        ReqResTimeoutTask.Create(new MailReq(_req), WaitSeconds.mail, on_receive_response);
        return true;
    }
    
    public bool GetMailGoodsRequest(int[] _mail_ids, MailCommManager.ResponseCallback _response_callback)
    {
        if(response_callback != null){ return false; }
        response_callback = _response_callback;
        
        if(use_ui_loading){ SingletonMonoBehaviour<UILoadingManager>.Instance.Show(); }
        
        GetMailGoodsReq _req = new GetMailGoodsReq(_mail_ids);
        
        ReqResTimeoutTask.Create(new MailReq(_req), WaitSeconds.mail, on_receive_response);
        return true;
    }
    
    private void on_receive_response(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        if(use_ui_loading){ SingletonMonoBehaviour<UILoadingManager>.Instance.Hide(); }
        
        
        // The callback is taken and cleared before any branch, so every outcome frees the manager
        // for the next request.
        MailCommManager.ResponseCallback _response_callback = response_callback;
        response_callback = null;
        
        if(_result != ReqResTimeoutResult.Success){
            if(_response_callback != null){ _response_callback(null); }
            return;
        }
        
        MailRes _mail_res = ReqResTimeoutTask.ResponsePacketCast<MailRes>(_packet_base);
        // A reply that does not cast to MailRes is reported the same way as a failed request.
        if(_mail_res == null) {
            if(_response_callback != null){ _response_callback(null); }
            return;
        }
        
        
        // Only StatusMail and GetItem have side effects here. Other commands pass straight to the
        // callback, which runs after any side effects.
        switch(_mail_res.Command)
        {
        case MailCommandType.StatusMail:
            on_response_status_mail(_mail_res.CreateMailPacket<MailStatusRes>());
            break;

        case MailCommandType.GetItem:
            on_response_get_item_mail(_mail_res.CreateMailPacket<GetMailGoodsRes>());
            break;


        }
        
        if(_response_callback != null){ _response_callback(_mail_res); }
        
    }
    
    private void on_response_status_mail(MailStatusRes _packet)
    {
        if(_packet == null){ return; }
        
        // New mail is the sum of the new admin and new player inbox counts. For example, 0 and 2
        // gives 2, which lights the Community news mark. A zero sum leaves the mark as it was and
        // never clears it.
        bool has_new_mail 
            = _packet.InboxNewAdminMailCount + _packet.InboxNewPlayerMailCount > 0;
        
        if(has_new_mail)
        {
            SingletonMonoBehaviour<SubMenuManager>.Instance.SetActiveNews(SubMenuManager.SubMenu.Community, true);
        }
        
    }
    
    private void on_response_get_item_mail(GetMailGoodsRes _packet)
    {
        // Goods is a flag set, so each kind is tested on its own. One reply can trigger the bag
        // dirty flag, the credit data request and the virtual money refresh together.
        if((_packet.Goods & MailGoodsType.Item) == MailGoodsType.Item){
            SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag(InventoryDirtyFlag.Bag);
        }
        
        if((_packet.Goods & MailGoodsType.TaldavexCredit) == MailGoodsType.TaldavexCredit){
            //フェンリル専用通過を取得
            //URLが違う点に注意
            SingletonMonoBehaviour<CreditManager>.Instance.TaldavexCreditDataReq();
        }
        
        if((_packet.Goods & MailGoodsType.VirtualMoney) == MailGoodsType.VirtualMoney){
            Singleton<AccountManager>.Instance.RefreshVirtualMoney(null);
        }
        
    }
	
}
