/*
 * Drives the recruitment part of the party menu. It switches between a recruit form and a party
 * list, registers the player's party with the server, fetches or searches the party list, and asks
 * to join a picked party as a guest. Handlers are attached through the UI wrapper objects handed
 * in by PartyMenuManager, and several handlers attach their own button again once their work is
 * done. Every server request clears IsEnableControll until its reply arrives. join_party_data
 * links the list's row callback to the join handlers, so a row must be picked before a join can be
 * sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyMenuControllerRecruitment : PartyMenuControllerBase {
	/* CONST */
	const float UPDATE_BUTTON_WAIT_SECOND = 1.0f;
	/* プロパティ */
	public override PartyManager.Position thisPosition { get{ return my_position; } }
	/* メンバ */
	readonly PartyManager.Position my_position;
	PartyMenuUiRecruitmentTabList ui_tab_list;
	PartyMenuUiRecruitment ui_root;
	PartyMenuUiRecruitmentRecruit ui_recruit;
	PartyMenuUiRecruitmentList ui_list;
	PartyMenuUiRecruitmentWindow ui_window;
	PartyMenuUiRecruitmentFind ui_find;
	/// <summary>
	/// Party picked from the list and read by both join handlers. Nothing here clears it, so it
	/// keeps its value after the popup closes.
	/// </summary>
	PartyListData join_party_data;
	/* コンストラクタ */
	public PartyMenuControllerRecruitment( PartyManager.Position _position, PartyMenuUiRecruitment _ui_recruitment, PartyMenuUiRecruitmentTabList _ui_tab_list, PartyMenuUiRecruitmentRecruit _ui_recruit, 
			PartyMenuUiRecruitmentList _ui_list, PartyMenuUiRecruitmentWindow _ui_window, PartyMenuUiRecruitmentFind _ui_find ){
		my_position = _position;
		ui_root = _ui_recruitment;
		ui_tab_list = _ui_tab_list;
		ui_recruit = _ui_recruit;
		ui_list = _ui_list;
		ui_window = _ui_window;
		ui_find = _ui_find;
		// Every finish of the join popup just hides it; the confirm flag is ignored.
		ui_window.SetFinishCallback( callback_finish_window );
		// The list starts empty and stays so until a party list reply arrives.
		ui_list.SetPartyListSelector( null );
	}
	/* 関数：コールバック */
	// 募集タブ
	void callback_on_recruit( CommonButton _common_button ){
		// Only the other tab is armed here; the recruit tab is the current one.
		ui_tab_list.SetButtonCallback( "ButtonDispList", callback_on_disp_list );
		ui_list.AllHide();
		ui_recruit.AllShow();
		ui_recruit.SetButtonCallback( "ButtonEnter", callback_on_recruit_enter );
	}
	void callback_on_recruit_enter( CommonButton _common_button ){
		// The Enter handler is attached again in the reply callback, after the register reply has
		// been handled. IsEnableControll stays false until then.
		send_paket_recruit( ()=>{
			ui_recruit.SetButtonCallback( "ButtonEnter", callback_on_recruit_enter );
		} );
	}
	// 一覧タブ
	void callback_on_disp_list( CommonButton _common_button ){
		ui_tab_list.SetButtonCallback( "ButtonRecruit", callback_on_recruit );
		ui_recruit.AllHide();
		ui_list.AllShow();
		ui_list.SetButtonCallback( "ButtonUpdate", callback_on_party_list_update );
		ui_list.SetButtonCallback( "ButtonPartySearch", callback_on_party_search );
		// Picking a row stores it and opens the confirm popup. A party with its Password flag set
		// gets a password input callback; any other party gets a plain join button.
		ui_list.SetButtonCallbackPartyData( ( PartyListData _data ) => {
			join_party_data = _data;
			ui_window.SetContent( join_party_data );
			ui_window.AllShow();
			if( join_party_data.Password ){
				ui_window.SetInputPasswordCallback( "PopUp/ButtonRecruit", callback_on_party_join_password );
			} else {
				ui_window.SetButtonCallback( "PopUp/ButtonRecruit", callback_on_party_join );
			}
		} );
		// Opening the list tab always fetches a fresh list, with no completion step.
		send_party_info_list_req( null );
	}
	void disp_list(){
	}
	void callback_on_party_list_update( CommonButton _common_button ){
		// Unlike the tab-open fetch, a manual refresh starts the cooldown coroutine once the reply
		// has been handled.
		send_party_info_list_req( () => {
			// The coroutine is hosted by the PartyMenuManager singleton's StartCoroutine.
			SingletonMonoBehaviour<PartyMenuManager>.Instance.StartCoroutine( set_button_enable_update() );
		} );
	}
	// ボタン連打防止用コルーチン
	IEnumerator set_button_enable_update(){
		// After a refresh, greys out the update button for UPDATE_BUTTON_WAIT_SECOND (1 s) and
		// then attaches its handler again.
		ui_list.SetButtonCallback( "ButtonUpdate", callback_on_party_list_update );
		ui_list.SetButtonDisable( "ButtonUpdate" );
		yield return new WaitForSeconds( UPDATE_BUTTON_WAIT_SECOND );
		ui_list.SetButtonCallback( "ButtonUpdate", callback_on_party_list_update );
	}
	// ゲストで入る
	void callback_on_party_join( CommonButton _common_button ){
		// Input is blocked until the invite reply arrives. On Error the popup is hidden; any other
		// result leaves it open, and input comes back in both cases.
		IsEnableControll = false;
		SingletonMonoBehaviour<PartyManager>.Instance.GuestInvitePartyRequest( join_party_data.PlayerId, join_party_data.ServerId, ( PartyManager.GuestInviteResult _result ) => {
			if( _result == PartyManager.GuestInviteResult.Error ){
				ui_window.AllHide();
			}
			IsEnableControll = true;
		} );
	}
	// ゲストで入る(パスワード)
	void callback_on_party_join_password( string _password ){
		// Same flow as callback_on_party_join, with the typed password sent along.
		IsEnableControll = false;
		SingletonMonoBehaviour<PartyManager>.Instance.GuestInvitePartyRequestPassword( join_party_data.PlayerId, join_party_data.ServerId, _password, ( PartyManager.GuestInviteResult _result ) => {
			if( _result == PartyManager.GuestInviteResult.Error ){
				ui_window.AllHide();
			}
			IsEnableControll = true;
		} );
	}
	// ポップアップ完了時
	void callback_finish_window( bool _enter ){
		close();
	}
	// close
	void callback_on_close( CommonButton _common_button ){
		close();
	}
	void close(){
		// Hides only the join popup; the party menu itself stays open.
		ui_window.AllHide();
	}
	/* 関数 */
	public override void Start() {
		// Hides every recruitment panel except the root and the tab bar before the position
		// decides which panel to show.
		ui_root.AllShow();
		ui_recruit.AllHide();
		ui_list.AllHide();
		ui_window.AllHide();
		ui_tab_list.AllShow();
		// A leader sees only the recruit form: the list tab is disabled and no tab callbacks are
		// attached.
		if( my_position == PartyManager.Position.Leader ){
			ui_list.AllHide();
			ui_recruit.AllShow();
			ui_recruit.SetButtonCallback( "ButtonEnter", callback_on_recruit_enter );
			ui_tab_list.SetButtonForceSelect( "ButtonRecruit" );
			ui_tab_list.SetButtonDisable( "ButtonDispList" );
		} else if( my_position == PartyManager.Position.NonMember ){
			// A non-member can use both tabs and starts on the recruit form.
			ui_tab_list.SetButtonCallback( "ButtonRecruit", callback_on_recruit );
			ui_tab_list.SetButtonCallback( "ButtonDispList", callback_on_disp_list );
			ui_list.AllHide();
			ui_recruit.AllShow();
			ui_recruit.SetButtonCallback( "ButtonEnter", callback_on_recruit_enter );
			ui_tab_list.SetButtonForceSelect( "ButtonRecruit" );
		} else {
			// Any other position gets both tab callbacks, but no panel is shown until a tab is
			// pressed.
			ui_tab_list.SetButtonCallback( "ButtonRecruit", callback_on_recruit );
			ui_tab_list.SetButtonCallback( "ButtonDispList", callback_on_disp_list );
		}
		IsEnableControll = true;
		// Registered under Priority with WindowFocusManager; End removes it again.
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}
	public override void End(){
		ui_root.AllHide();
		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}
	void send_paket_recruit( System.Action _callback ){
		IsEnableControll = false;
		// Order on reply: the response is handled, then the caller's callback runs, then input is
		// enabled again.
		SingletonDeletable<PartyCommManager>.Instance.RequestPartyRegister( ui_recruit.MakePartyRegisterReq(), ( Geo.Common.Packet.PartyRes _res_paket ) => {
			receive_response_recruit( _res_paket );
			if( _callback != null ){ _callback(); }
			IsEnableControll = true;
		} );
	}
	/// <summary>
	/// A null reply, or one that does not parse as PartyRegisterRes, ends silently with no message
	/// box. For any parsed result a message box is shown, and only Success stores the returned
	/// password through SetRecruit. finish_response_register is given to the box, and it closes the
	/// whole party menu.
	/// </summary>
	void receive_response_recruit( Geo.Common.Packet.PartyRes _res_packet ){
		if( _res_packet == null ){
			return;
		}
		Geo.Common.Packet.PartyRegisterRes res_packet = _res_packet.CreatePartyPacket<Geo.Common.Packet.PartyRegisterRes>();
		if( res_packet == null ){
			return;
		}
		if( res_packet.Result == Geo.Common.GameParameter.RequestPartyResultCode.Success ){
			SingletonMonoBehaviour<PartyManager>.Instance.SetRecruit( res_packet.Password );
		}
		PartyMessageBox.ShowReceiveCommon( res_packet.Result, finish_response_register, Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxRegisterSuccess ) );
	}
	void finish_response_register(){
		close_party_menu();
	}
	// パーティ情報リスト取得
	void send_party_info_list_req( System.Action _callback ){
		IsEnableControll = false;
		// The old rows are cleared before sending, so none stay on screen while the request waits.
		ui_list.SetPartyListSelector( null );
		Geo.Common.Packet.PartyInfoListReq packet = new Geo.Common.Packet.PartyInfoListReq();
		SingletonDeletable<PartyCommManager>.Instance.RequestPartyInfoList( packet, ( Geo.Common.Packet.PartyRes _res_packet ) => {
			// Input is enabled again before the reply is parsed.
			IsEnableControll = true;
			receive_response_party_info_list( _res_packet, _callback );
		} );
	}
	void receive_response_party_info_list( Geo.Common.Packet.PartyRes _res_packet, System.Action _callback){
		// A null or unparsable reply leaves the list empty but still runs the callback, so a
		// manual refresh starts its cooldown even on failure.
		if( _res_packet == null ){
			ui_list.SetPartyListSelector( null );
			if(_callback != null){_callback();}
			return;
		}
		Geo.Common.Packet.PartyInfoListRes res_packet = _res_packet.CreatePartyPacket<Geo.Common.Packet.PartyInfoListRes>();
		if( res_packet == null ){
			ui_list.SetPartyListSelector( null );
			if(_callback != null){_callback();}
			return;
		}
		Geo.Common.GameParameter.IPartyInfo[] all_party_info_list = null;
		List<Geo.Common.GameParameter.IPartyInfo> disp_player_list = new List<Geo.Common.GameParameter.IPartyInfo>();
		if( res_packet.PartyParameters != null && 0 < res_packet.PartyParameters.Length ){
			all_party_info_list = res_packet.CreatePartyInfoList();
			// Drops the player's own party. For example, with PlayerIds 5, 7 and 9 and
			// controlPlayerId 7, the list shows 5 and 9.
			for( int count = 0; count < all_party_info_list.Length; count++ ){
				int control_player_id = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
				if( control_player_id == all_party_info_list[count].PlayerId ){
					continue;
				}
				disp_player_list.Add( all_party_info_list[count] );
			}
		}
		// When there are no PartyParameters, this is an empty array, not null.
		ui_list.SetPartyListSelector( disp_player_list.ToArray() );
		if(_callback != null){_callback();}
	}
	// パーティー検索
	void callback_on_party_search( CommonButton _common_button ){
		// The first callback receives the built search request and the second handles cancel; both
		// re-attach the search button. A null request sends nothing.
		ui_find.Exec( ( Geo.Common.Packet.PartyInfoListReq _packet ) => {
			ui_list.SetButtonCallback( "ButtonPartySearch", callback_on_party_search );
			if( _packet != null ){
				IsEnableControll = false;
				SingletonDeletable<PartyCommManager>.Instance.RequestPartyInfoList( _packet, ( Geo.Common.Packet.PartyRes _res_packet ) => {
					IsEnableControll = true;
					// Passes an empty callback, so a search does not start the update cooldown.
					receive_response_party_info_list( _res_packet, ()=>{} );
				});
			}
		}, () => {
			ui_list.SetButtonCallback( "ButtonPartySearch", callback_on_party_search );
		});
	}
	/* WindowInterface用関数:関数 */
	public override WindowPriority Priority{
		get{ return WindowPriority.SubMenuPartyRecruitment; }
	}
	/// <summary>
	/// Escape closes the whole party menu, not only the join popup.
	/// </summary>
	public override void OnEscape(){
		close_party_menu();
	}
}
