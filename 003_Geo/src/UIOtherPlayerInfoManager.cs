/*
 * Singleton-style manager that opens the other-player info window. It requests one player's data,
 * loads or reuses the window prefab, instantiates it, and hands over the response.
 * SetActiveUIWithSendRequest shows the loading overlay and sends the request.
 * recv_other_player_info stores the packet, then either calls on_load_finish directly from the
 * cached resource or starts an async load that calls it later. is_loading and ui_info stop a
 * second request from starting while a load is running or a window exists.
 */
using UnityEngine;
using Geo.Common.Packet;
using Garnorex.Photon.Packet;

public class UIOtherPlayerInfoManager : SingletonDeletable<UIOtherPlayerInfoManager>
{
  private const string              PATH_PREFAB               = "Prefabs/OtherPlayerInfo";

  public  bool                      isActiveUI                { get{ return null != ui_info; } }

  private bool                      is_loading                = false;
  /// <summary>
  /// Kept after the first load so later windows are created from it without loading again; only
  /// Dispose releases it.
  /// </summary>
  private ResourceHolder            load_resouce              = null;

  private UIOtherPlayerInfo         ui_info                   = null;
  /// <summary>
  /// Holds the response only between its arrival and on_load_finish, which clears it.
  /// </summary>
  private Geo.Common.Packet.OtherPlayerInfoRes recv_packet    = null;

  private UIOtherPlayerStatus.MenuType show_menu_type;
  private System.Action<UIOtherPlayerStatus.ButtonType> select_status_button_callback = null;

  public void SetActiveUIWithSendRequest( int _request_player_id, UIOtherPlayerStatus.MenuType _show_menu_type, System.Action<UIOtherPlayerStatus.ButtonType> _select_status_button_callback )
  {
    if( null != ui_info )
    {// generateしてあったら何もしない。
      return;
    }

    if( is_loading )
    {// 非同期ロード中だったら無理です。
      return;
    }

    show_menu_type = _show_menu_type;
    select_status_button_callback = _select_status_button_callback;

    // ローディング
		UILoadingManager.Instance.Show();

    send_request_other_player_info( _request_player_id );
  }

  public void Close()
  {
    if( ui_info != null )
    {
      ui_info.Close();
    }
  }


  public void PreDeleteInstance()
  {
    DestroyInfoObject();
    Dispose();
  }

  public void DestroyInfoObject()
  {
    if( null == ui_info )
    {
      return;
    }

    // Destroying the object also runs the window's OnDestroy, which removes its tap callback.
    UnityEngine.Object.Destroy( ui_info.gameObject );
    ui_info = null;
    select_status_button_callback = null;
  }

  private void on_load_finish( ResourceHolder _resouce_holder, int _kick_id )
  {
    GameObject load_source = ResourceHolder.GetResource<GameObject>( _resouce_holder );
    if( null == load_source )
    {
			UILoadingManager.Instance.Hide();
      return;
    }

    load_resouce = _resouce_holder;

    GameObject ui_clone = GameObject.Instantiate( load_source );
    ui_info = ui_clone.GetComponent<UIOtherPlayerInfo>();

    UIManager.Instance.RegisterRootUIObject( UIIndex.OtherPlayerInfo, ui_info.gameObject );
    UIManager.Instance.AlignmentSiblingUI();

    ui_info.transform.localScale     = Vector2.one * UIManager.RelativeUIScale;
    ui_info.transform.localPosition  = Vector3.zero;
    
    // Without a stored response, the new window is destroyed at once and is never shown empty.
    if( null != recv_packet )
    {// 受信していた
      set_other_player_info_with_show( recv_packet );
    }
    else
    {
      DestroyInfoObject();
    }

    // After a cached load the flag was never set; after an async load it is released here, so the
    // next request can start.
    is_loading      = false;
    recv_packet     = null;
  }

  private void set_other_player_info_with_show( Geo.Common.Packet.OtherPlayerInfoRes _packet )
  {
    if( null == ui_info )
    {
      return;
    }

    UILoadingManager.Instance.Hide();

    // The loading overlay is hidden before this check, and a non-success result destroys the
    // window that was just created.
    if( _packet.Result != Geo.Common.GameParameter.RequestResult.Success )
    {
      DestroyInfoObject();
      return;
    }

    ui_info.gameObject.SetActive( true );
    ui_info.SetInfoWithShow( show_menu_type, _packet, select_status_button_callback );
  }

  public void Dispose()
  {
    if( load_resouce == null )
    {
      return;
    }

    load_resouce.Dispose();
  }

  private bool send_request_other_player_info( int _request_player_id )
  {
    OtherPlayerInfoReq req = new OtherPlayerInfoReq( _request_player_id );
    return ReqResTimeoutTask.Create( req, 129, recv_other_player_info );
  }

  private void recv_other_player_info( ReqResTimeoutResult _result, PacketBase _packet_base )
  {
    if( _result != ReqResTimeoutResult.Success )
    {
      UILoadingManager.Instance.Hide();
      return;
    }

    OtherPlayerInfoRes packet = ReqResTimeoutTask.ResponsePacketCast<OtherPlayerInfoRes>( _packet_base );

    // A timeout, a failed result or a cast that returns null each end by hiding the overlay, with
    // no window created.
    if( packet == null || packet.Result != Geo.Common.GameParameter.RequestResult.Success )
    {
      UILoadingManager.Instance.Hide();
      return;
    }

    // A response that arrives while a window exists or a load is running is dropped.
    if( null != ui_info || is_loading )
    {
      return;
    }

    // ロード準備
    recv_packet = packet;

    // すでにロードしてあったら、キャッシュから作る
    if( load_resouce != null )
    {
      on_load_finish( load_resouce, 0 );
    }
    else
    {
      // ロード開始
      is_loading = true;
      Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>( PATH_PREFAB, 0, on_load_finish, ResourceManager.ResourceLocation.Auto );
    }
  }
}
