/*
 * Shows the player's friend list as a popup for sending party invitations, stepping through a
 * private MenuState machine. ShowFriendRequest, accepted only from None, takes focus and asks
 * FriendCommManager for the list; the reply is filtered, fed to the PlayerListSelector, and the
 * state moves to Select. Picking a friend opens the FriendWindow in Window state, and its Party
 * button leads to a confirm box, an invite request to PartyCommManager and a result box, each path
 * ending back in Select. hide clears the selection, hides the popup and fade, returns to None and
 * releases focus.
 */
using UnityEngine;

public class FriendListWindow : MonoBehaviour, IWindow, IPlayerListSelectorNotifier
{
	///--------------------------------------------------------------------
	/// 内部ステート
	///--------------------------------------------------------------------
	enum MenuState : int
	{
		/// <summary>
		/// None means closed and is the only state ShowFriendRequest accepts; only Select enables
		/// the list and the close button.
		/// </summary>
		None,
		Select,
		Window,
		ConnectionFriend,
		Finalize,
	}

	public enum MenuType : int
	{
		PartyInvite,	//パーティ招待
	}


	///--------------------------------------------------------------------
	/// ローカル変数
	///--------------------------------------------------------------------
	[SerializeField]	UnityEngine.UI.Text			title_text;
	[SerializeField]	CommonButton				close_button;
	[SerializeField]	PopUpWindow					popup_window;
	[SerializeField]	UIBackFadeFilter			back_fade;
	[SerializeField]	PlayerListSelector			friend_list_selector; 
	[SerializeField]	AttachPrefabCreator			friend_window_prefab_creator;

	private FriendWindow	friend_window;
	private PlayerListData	select_data;

	private MenuState	current_state;
	private MenuType	current_menu;
	private bool		is_connecting;


	///--------------------------------------------------------------------
	/// IWindow用プロパティー
	///--------------------------------------------------------------------
	public WindowPriority Priority {	get { return WindowPriority.FriendListWindow; } }
	/// <summary>
	/// Input is refused while the popup is hidden or while a friend list request is waiting for its
	/// reply.
	/// </summary>
	public bool IsEnableControll{ get { return (popup_window.isShow && !is_connecting); } }
	public void OnEscape(){ hide(); }


	///--------------------------------------------------------------------
	/// MonoBehaviour override
	///--------------------------------------------------------------------
	void Awake()
	{}
	void Start()
	{
		// Initialize creates friend_window on first use, so the finish event can only be
		// registered after it has run.
		Initialize();
		friend_window.RegisterFinishEvent( on_finish_friend_window );
	}


	///--------------------------------------------------------------------
	/// 初期化
	///--------------------------------------------------------------------
	public void Initialize()
	{
		// The null check keeps repeated Initialize calls from creating a second FriendWindow.
		if( null == friend_window ) friend_window = friend_window_prefab_creator.InstantiatePrefab<FriendWindow>();
		friend_window.Initialize();

		popup_window.HideImmediately();
		back_fade.SetVisibleImmediate( false );

		select_data  = null;
		is_connecting = false;

		// Returns to None, the state ShowFriendRequest requires; if current_state is already None,
		// set_state leaves the selector and close button untouched.
		set_state( MenuState.None );
	}


	///--------------------------------------------------------------------
	/// 内部ステート制御
	///--------------------------------------------------------------------
	void set_state( MenuState _state )
	{
		// Setting the current state again does nothing, so the selector and close button are only
		// changed on a real transition.
		if( this.current_state == _state ) return;

		switch( _state )
		{
		// Only Select lets the player pick a friend or close the window.
		case MenuState.Select:
			this.friend_list_selector.SetEnable( true );
			this.close_button.SetResponse( on_close_button );
			break;
				
		case MenuState.Window:
		case MenuState.ConnectionFriend:
		case MenuState.Finalize:
			this.friend_list_selector.SetEnable( false );
			this.close_button.SetNonResponse();
			break;
			
		default:
			this.friend_list_selector.SetEnable( false );
			this.close_button.SetNonResponse();
			break;
		}
		
		this.current_state = _state;
	}


	///--------------------------------------------------------------------
	/// フレンド通信
	///--------------------------------------------------------------------

	/// フレンド申請
	public void ShowFriendRequest( MenuType _menu_type )
	{
		// Ignored while a request, the friend window or a message box is active, so a second call
		// cannot start another list request.
		if( MenuState.None != this.current_state ) return;

		this.current_menu	 = _menu_type;

		if( this.current_menu == MenuType.PartyInvite )
		{
			this.title_text.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.InviteFriendList );
		}
		// Focus is taken before the request, so a failed send can release it again through hide.
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
		request_friend_list();
	}

	/// フレンド画面表示
	void show_friend_window( Geo.Common.GameParameter.IFriend[] _friends )
	{
		this.set_friend_list( _friends );

		this.set_state( MenuState.Select );
		this.close_button.SetDestinationColor();

		// Resets the friend window each time the list is shown.
		this.friend_window.Initialize();
		this.popup_window.Show();
		this.back_fade.SetVisibleImmediate( true );
	}

	// SelectorのContentへ情報登録
	void set_friend_list( Geo.Common.GameParameter.IFriend[] _friends )
	{
		// Registers this window so a row tap reaches OnSelectContentEvent.
		this.friend_list_selector.RegisterNotifier( this );

		// パーティ登録の場合のみ表示を制限.
		if (this.current_menu == MenuType.PartyInvite )
		{
			// For example, three friends of which one is in LoginParty leave two entries; other
			// menu types pass the array on unchanged.
			var list = new System.Collections.Generic.List<Geo.Common.GameParameter.IFriend>();
			for (int i = 0; i < _friends.Length ; ++i)
			{
				// 申請中はパーティ登録に表示しない
				if (_friends[i].LoginCondition == Geo.Common.GameParameter.LoginCondition.LoginParty)
				{
					continue;
				}
				list.Add(_friends[i]);
			}
			_friends = list.ToArray();
		}


		this.friend_list_selector.ShowFriendList( _friends );
	}

	void hide()
	{
		// Clearing select_data keeps a later on_party_invite from acting on a friend picked in an
		// earlier session.
		this.select_data = null;

		popup_window.Hide();
		back_fade.SetVisibleImmediate( false );

		set_state( MenuState.None );
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	void on_close_button()
	{
		// Ignores a close tap that arrives after the window has already gone back to None.
		if( this.current_state == MenuState.None ) return;
		hide();
	}

	void request_friend_list()
	{
		// Disables control through IsEnableControll until a reply arrives or the send fails.
		this.is_connecting = true;

		bool is_success  = SingletonDeletable<FriendCommManager>.Instance.FriendListRequest( on_received_friend_comm );
		// When the request cannot be sent, the window is closed again.
		if( is_success ) set_state( MenuState.ConnectionFriend );
		else { this.is_connecting = false; hide(); }
	}
	void on_received_friend_comm( Geo.Common.Packet.CommunityRes _res_packet )
	{
		this.is_connecting = false;
		// A null response or a failed parse closes the window.
		if( _res_packet == null )
		{
			hide();
			return;
		}

		// Only a FriendList reply opens the window; it is decoded into a FriendListRes whose
		// friends are then shown.
		if( _res_packet.Command == Geo.Common.GameParameter.CommunityCommandType.FriendList )
		{
			var friend_list_packet = _res_packet.CreateCommunityPacket<Geo.Common.Packet.FriendListRes>();
			if( friend_list_packet == null )
			{
				hide();
				return;
			}

			show_friend_window( friend_list_packet.CreateFriendList() );
		}
	}

	void on_finish_friend_window( FriendWindow.ButtonType _button_type )
	{
		// The Party button starts the invite flow; any other button returns to the list.
		if( _button_type == FriendWindow.ButtonType.Party ) 
		{
			on_party_invite();
		} else
		{
			set_state( MenuState.Select );
		}
	}


	///--------------------------------------------------------------------
	/// IPlayerListSelectorNotifier インターフェイス
	///--------------------------------------------------------------------
	public void OnSelectContentEvent( PlayerListData _data )
	{
		// Entries without friend details are ignored, so the state and selection stay as they
		// were.
		if( _data == null || _data.friendDetailData == null ) return;

		this.select_data = _data;

		// Window state disables the list and close button while the friend window is open.
		set_state( MenuState.Window );
		this.friend_window.Show( _data.friendDetailData , FriendWindow.WindowType.PartyOnly );
	}


	public void OnCheckBoxChangeEvent()
	{}


	public void OnPlayerCountChangeEvent( int _player_count )
	{}



	///--------------------------------------------------------------------
	/// パーティ招待
	///--------------------------------------------------------------------
	void on_message_box_cancel()
	{
		play_se_cancel();
		set_state( MenuState.Select );
	}

	void on_party_invite()
	{
		// Needs the friend chosen in OnSelectContentEvent; without one the Party button does
		// nothing.
		if( this.select_data == null ) return;
		play_se_enter();

		// Stays in Window so the list remains disabled while the confirm box is open.
		set_state( MenuState.Window );
		PartyMessageBox.ShowInviteRequest( select_data.playerName ,
		                                   () =>
		                                   {
		                                   		// select_data is read when the player confirms, not
		                                   		// when the box opens.
		                                   		SingletonDeletable<PartyCommManager>.Instance.RequestInviteRequest(select_data.playerId , on_response_party_invite_request ,false);
		                                   } , 
		                                   () =>
		                                   {
		                                   		on_message_box_cancel();
		                                   }
											);
	}

	void on_response_party_invite_request( Geo.Common.Packet.PartyRes _res_packet )
	{
		// A missing or undecodable reply returns to the list without showing a message box.
		if( _res_packet == null )
		{
			set_state( MenuState.Select );
			return;
		}

		var party_invite_packet = _res_packet.CreatePartyPacket<Geo.Common.Packet.PartyInviteRes>();
		if( party_invite_packet == null )
		{
			set_state( MenuState.Select );
			return;
		}

		// Shows the server's result code together with the success text;
		// on_finish_party_invite_request runs when this box closes.
		PartyMessageBox.ShowReceiveCommon( party_invite_packet.Result , 
		                                   on_finish_party_invite_request,
		                                   Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxInviteSuccess )
		                                 );
	}
	/// <summary>
	/// Plays the enter sound and reopens the list once the result box is closed.
	/// </summary>
	void on_finish_party_invite_request(){ play_se_enter(); set_state( MenuState.Select ); }


	///--------------------------------------------------------------------
	/// SE
	///--------------------------------------------------------------------
	protected void play_se_enter(){ SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 ); }
	/// <summary>
	/// Cancel sound, played when the invite confirm box is declined.
	/// </summary>
	protected void play_se_cancel(){ SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 ); }
}
