/*
 * Drives the party menu screen for three roles: a guest in a party, its leader, and a player who
 * is not in one. Each controller takes UI modules in its constructor and wires tab and formation
 * buttons to private callbacks. The guest and leader also request the member list and show the
 * formation view once PartyManager has been updated from the response. Party events pass through
 * Event, which runs the role's event_exec only while IsEventExecEnable holds. Closing is never
 * done directly: callbacks set a flag through close_party_menu or OnEscape, and IsClosePartyMenu
 * reports it, for the leader and non-member also when their recruitment controller asks to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Geo.Common.Packet;

/// <summary>
/// パーティメニューのコントローラ基底クラス.
/// </summary>
public abstract class PartyMenuControllerBase : IWindow
{
	/// <summary>イベント実行を受け付けるかどうか.true で受け付け.</summary>
	protected bool is_event_exec_enable;
	/// <summary>ESC メニューが開かれているかどうか.</summary>
	protected bool is_escape;

	/// <summary>コンストラクタ.</summary>
	public PartyMenuControllerBase()
	{
		// デフォルトでは実行を受け付ける
		is_event_exec_enable = true;
	}

	/// <summary>パーティメニュー自体を閉じるかどうか.</summary>
	protected bool isClosePartyMenu { get; private set; }

	/// <summary>このコントローラの情報.</summary>
	public virtual PartyManager.Position thisPosition
	{
		get
		{
			// Default role for the base class; each concrete controller overrides it, and the
			// leader and non-member pass the overridden value to the recruitment controller they
			// build.
			return PartyManager.Position.Leader;
		}
	}

	/// <summary>パーティ画面が開始されたとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の作成時のメソッドです.
	/// </remarks>
	public virtual void Start()
	{
	}

	/// <summary>パーティ画面が終了したとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の破棄する直前に呼ばれるメソッドです.
	/// </remarks>
	public virtual void End()
	{
	}

	/// <summary>パーティメニューを閉じる.</summary>
	protected void close_party_menu()
	{
		// Only sets a flag; nothing in these classes clears it, so once any path calls this,
		// IsClosePartyMenu stays true for the life of the controller.
		this.isClosePartyMenu = true;
	}

	/// <summary>パーティイベントの実行メソッド.</summary>
	/// <param name="_event">パーティの状態.</param>
	protected virtual void event_exec( PartyManager.Event _event )
	{
	}

	/// <summary>_event を実行する.</summary>
	/// <param name="_event">発生したイベント情報.</param>
	public void Event( PartyManager.Event _event )
	{
		// フラグチェック
		if( IsEventExecEnable() )
		{
			// イベントを実行する
			event_exec( _event );
		}
	}

	/// <summary>パーティ画面を閉じる処理を行うか.</summary>
	/// <returns>true でパーティ情報が閉じる処理.</returns>
	public virtual bool IsClosePartyMenu()
	{
		// True when a callback asked to close or an escape request came in; either flag alone is
		// enough.
		return isClosePartyMenu || is_escape;
	}

	/// <summary>イベント実行を受け付けるかどうか.</summary>
	/// <returns>true で受け付け.</returns>
	public virtual bool IsEventExecEnable()
	{
		// Event reads this before every dispatch; once is_event_exec_enable is false, Event drops
		// all later events without running event_exec.
		return is_event_exec_enable;
	}

	/// <summary>毎フレームの更新処理.</summary>
	public virtual void Update()
	{
	}

	/// <summary>[募集]募集終了ボタンのコールバック共通処理.</summary>
	/// <param name="_callback_cancel">ボタンを再度選択可能にするコールバック.</param>
	protected void common_callback_on_recruit_cancel( Action _callback_cancel )
	{
		// メッセージボックスを開く
		PartyMessageBox.ShowSelectCommon
		(
			// メッセージ
			TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxRecruitmentCancel ),
			// はい
			delegate()
			{
				// ロック中はタブ切り替えを無効にする
				IsEnableControll = false;
				// クリック音
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );

				//基本情報リクエストパケット生成.編集は行わない
				PartyRegisterReq _req_packet = new PartyRegisterReq();
				//募集内容.0は募集終了
				_req_packet.Intention = 0;
				
				//通信リクエストを送る
				PartyCommManager.Instance.RequestPartyRegister
				(
					_req_packet,
					delegate( PartyRes _res_packet )
					{
						// ロック解除
						IsEnableControll = true;
				
						// 通信エラーチェック
						if( _res_packet == null )
						{
							// パーティメニューを閉じ、処理を終了.
							close_party_menu();
				
							// Returning here skips the result box; IsEnableControll was already
							// set back to true above, so the unlock happens on every response
							// path.
							return ;
						}
						// パケットを取り出す
						PartyRegisterRes _res = _res_packet.CreatePartyPacket<PartyRegisterRes>();
						// パケット取得エラーチェック
						if( _res == null )
						{
							// パーティメニューを閉じ、処理を終了.
							close_party_menu();
				
							// Same handling when the response cannot be read as PartyRegisterRes:
							// close the menu and show nothing.
							return ;
						}
				
						// 結果判定
						PartyMessageBox.ShowReceiveCommon
						( 
							_res.Result, 
							delegate()
							{
								// クリック音
								SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
								// パーティメニューを閉じる.
								close_party_menu();
							}, 
							Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxRecruitmentCancelSuccess )
						);
					}
				);
			},
			// いいえ
			delegate()
			{
				// キャンセル音
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );

				// The callback is optional; callers use it to register their button handler again,
				// so the recruit-cancel button can be pressed after the player answers no.
				if( _callback_cancel != null )
				{
					_callback_cancel();
				}
			}
		);
	}

	/// <summary>操作を受け付けるかどうか.</summary>
	public bool IsEnableControll{ get; protected set; }

	/// <summary>ウィンドウの優先度を取得する.</summary>
	public virtual WindowPriority Priority{
		// Fixed priority for every party controller; none of the subclasses here override it.
		get { return WindowPriority.SubMenuParty; }
	}
	
	/// <summary>ウィンドウを戻るキーやボタンで閉じる必要があるときに呼ばれるメソッド.</summary>
	public virtual void OnEscape(){ is_escape = true; }
}

/// <summary>パーティメニューのコントローラ 客編.</summary>
public class PartyMenuControllerGuest : PartyMenuControllerBase
{
	/// <summary>メンバーボタンのインターバルを設ける用(秒).</summary>
	const float UPDATE_BUTTON_WAIT_SECOND = 1f;

	/// <summary>タブリスト制御モジュール.</summary>
	PartyMenuUiTabList ui_tab_list;
	/// <summary>陣形制御モジュール.</summary>
	PartyMenuUiFormation ui_formation;
	/// <summary>通信募集制御モジュール.</summary>
	PartyMenuUiRecruitment ui_recruitment;
	/// <summary>ユーザー設定制御モジュール.</summary>
	PartyMenuUiUserSetting ui_setting;

	/// <summary>リーダー以下のパーティメンバー客パケット確認用.</summary>
	List<Geo.Common.GameParameter.IPartyMember> party_member_list;

	#region パーティメンバー制御コントローラ

	/// <summary>コンストラクタ.</summary>
	/// <param name="_ui_tab_list">タブリスト制御モジュール.</param>
	/// <param name="_ui_formation">陣形制御モジュール.</param>
	/// <param name="_ui_recruitment">通信募集制御モジュール.</param>
	/// <param name="_ui_setting">ユーザー設定制御モジュール.</param>
	public PartyMenuControllerGuest
	(
		 PartyMenuUiTabList _ui_tab_list
		,PartyMenuUiFormation _ui_formation
		,PartyMenuUiRecruitment _ui_recruitment
		,PartyMenuUiUserSetting _ui_setting
	)
	{
		// Keeps the reference PartyManager holds now; response_member_list updates PartyManager
		// but not this field, which is replaced only in on_update. open_member_window indexes into
		// it.
		party_member_list = PartyManager.Instance.partyMemberMyTop;
		// タブリスト制御モジュールを記憶
		this.ui_tab_list = _ui_tab_list;
		// 陣形制御モジュールを記憶
		this.ui_formation = _ui_formation;
		// 通信募集制御モジュールを記憶
		this.ui_recruitment = _ui_recruitment;
		// ユーザー設定制御モジュールを記憶
		this.ui_setting = _ui_setting;

		// Guest tabs: Make opens the formation view, Search is disabled and Setting is hidden;
		// Leader Skill stays visible only when PARTY_TGS_2016 is set.
		ui_tab_list.AllShow();
		ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_formation );
		ui_tab_list.SetButtonDisable( "ButtonSearch" );
		if( !PartyOption.PARTY_TGS_2016 )
		{
			ui_tab_list.Hide( "ButtonLeaderSkill" );
		}
		ui_tab_list.Hide( "ButtonSetting" );

		// The formation view stays hidden until open_formation runs, either from the member list
		// response or from the Make tab.
		ui_formation.AllHide();
		// For a guest the exit button carries the leave text; the leader sets the release text on
		// the same button.
		ui_formation.SetButtonText( "ButtonExit", TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuLeave ), "Text" );
		// Member slots are numbered 1 to 3; index 0 of the member list is never opened from these
		// buttons.
		ui_formation.SetButtonCallback( "MemberList/Member_1/Name", on_member_1 );
		ui_formation.SetButtonCallback( "MemberList/Member_2/Name", on_member_2 );
		ui_formation.SetButtonCallback( "MemberList/Member_3/Name", on_member_3 );
		ui_formation.SetButtonCallback( "ButtonUpdate", on_update );

		// Asynchronous; response_member_list runs later and stores the members before opening the
		// formation view.
		PartyCommManager.Instance.RequestMemberList( response_member_list );


	}

	/// <summary>パーティメニューの情報.</summary>
	public override PartyManager.Position thisPosition
	{
		get
		{
			return PartyManager.Position.Guest;
		}
	}

	/// <summary>パーティ画面が開始されたとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の作成時のメソッドです.
	/// </remarks>
	public override void Start()
	{
		// Control is enabled here rather than in the constructor, and this IWindow is registered
		// with WindowFocusManager; End undoes both steps.
		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	/// <summary>パーティ画面が終了したとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の破棄する直前に呼ばれるメソッドです.
	/// </remarks>
	public override void End()
	{
		IsEnableControll = false;
		// ウィンドウフォーカスマネージャから、このウィンドウの登録を削除しておく
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	/// <summary>パーティ情報取得結果処理.</summary>
	/// <param name="_res_packet">受け取ったパケットデータ.</param>
	private void response_member_list( PartyRes _res_packet )
	{
		// 通信エラーチェック
		if( _res_packet == null )
		{
			// パーティメニューを閉じ、処理を終了.
			close_party_menu();

			// For the guest, a failed member list request closes the whole menu; the leader
			// version only returns.
			return ;
		}
		// パケットを取り出す
		PartyMemberListRes _member_list_packet = _res_packet.CreatePartyPacket<PartyMemberListRes>();
		// パケット取得エラーチェック
		if( _member_list_packet == null )
		{
			// パーティメニューを閉じ、処理を終了.
			close_party_menu();

			return ;
		}

		// リーダー情報を取り出す
		Geo.Common.GameParameter.IPartyMember[] _member_list = _member_list_packet.CreatePartyList();
		// 加入パスワードは情報のみ
		PartyManager.Instance.SetPartyMembers( _member_list, _member_list_packet.Password, true );

		// Opened only after SetPartyMembers has stored the received members and password.
		open_formation();
	}

	#region 陣形画面.

	/// <summary>陣形画面を開く.</summary>
	private void open_formation()
	{
		// Shows every formation element, then hides Release so a guest sees only Exit, bound to
		// the leave flow.
		ui_formation.AllShow();
		ui_tab_list.SetButtonForceSelect( "ButtonMake" );
		ui_formation.SetButtonCallback( "ButtonExit", callback_on_leave );
		ui_formation.Hide( "ButtonRelease" );
		ui_formation.Show( "ButtonExit" );

		// While PartyManager locks leaving, Exit stays visible but disabled.
		if( PartyManager.Instance.isLockLeave )
		{
			ui_formation.SetButtonDisable( "ButtonExit" );
		}
	}

	/// <summary>ボタンのコールバック.陣形選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_formation( CommonButton _common_button )
	{
		// The Make tab only reopens the formation view; it sends no request.
		open_formation();
	}

	/// <summary>ボタンのコールバック.募集選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_search( CommonButton _common_button )
	{
		// Switches to the recruitment view by hiding formation and settings; the guest has no
		// recruitment controller, so nothing is started here.
		ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_formation );
		ui_formation.AllHide();
		ui_setting.AllHide();
		ui_recruitment.AllShow();
	}

	/// <summary>ボタンのコールバック.設定選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_setting( CommonButton _common_button )
	{
		// Only shows the settings view; the formation and recruitment views are left as they are.
		ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_formation );
		ui_setting.AllShow();
	}

	/// <summary>[陣形] おまかせ隊抜ける ボタンのコールバック.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_leave( CommonButton _common_button )
	{
		// メッセージボックスを開く
		PartyMessageBox.ShowSelectCommon
		(
			TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxGuestLeave ),
			delegate()
			{
				// 決定処理

				// 通信リクエストを送る
				PartyCommManager.Instance.LeaveRequest( receive_response_leave );
			},
			delegate()
			{
				// キャンセル処理
				// パーティメニューを閉じ、処理を終了.
				close_party_menu();
			}
		);
	}

	/// <summary>おまかせ隊脱退結果通信のレスポンス受け取り処理.</summary>
	/// <param name="_res_packet">レスポンス.</param>
	private void receive_response_leave( PartyRes _res_packet )
	{
		// A missing or unreadable response goes straight to finish_response_leave, which closes
		// the menu without a result box.
		if( _res_packet == null )
		{
			finish_response_leave();
			return;
		}
		PartyLeaveRes _res = _res_packet.CreatePartyPacket<PartyLeaveRes>();
		if( _res == null )
		{
			finish_response_leave();
			return;
		}

		// finish_response_leave is the box's callback, so the menu closes from there; event
		// handling is switched off right after the box opens, so a Release event arriving
		// meanwhile no longer reaches event_exec.
		PartyMessageBox.ShowReceiveCommon
		(
			_res.Result, 
			finish_response_leave, 
			Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxLeaveSuccess )
		);


		// イベント実行を無効にする
		is_event_exec_enable = false;
	}

	/// <summary>おまかせ隊脱退通信の終了時処理.</summary>
	private void finish_response_leave()
	{
		// パーティメニューを閉じる.
		close_party_menu();
	}

	/// <summary>パーティイベントの実行.</summary>
	/// <param name="_event">パーティの状態.</param>
	protected override void event_exec( PartyManager.Event _event )
	{
		// Guest: only Release closes the menu; Found and any other value do nothing.
		switch( _event )
		{
		// パーティ発見
		case PartyManager.Event.Found:
			break;

		// パーティ解散
		case PartyManager.Event.Release:
			close_party_menu();
			break;
		}
	}

	/// <summary>パーティ解散イベントの後処理.</summary>
	private void finish_event_release()
	{
		// パーティメニューを閉じる.
		close_party_menu();
	}

	/// <summary>
	/// Each member handler opens the slot with its index and then registers itself again on the
	/// same button, the same step the recruit-cancel no path uses to make a button pressable again.
	/// </summary>
	private void on_member_1( CommonButton _common_button )
	{

		open_member_window( 1 );
		ui_formation.SetButtonCallback( "MemberList/Member_1/Name", on_member_1 );
	}

	private void on_member_2( CommonButton _common_button )
	{
		open_member_window( 2 );
		ui_formation.SetButtonCallback( "MemberList/Member_2/Name", on_member_2 );
	}

	private void on_member_3( CommonButton _common_button )
	{
		open_member_window( 3 );
		ui_formation.SetButtonCallback( "MemberList/Member_3/Name", on_member_3 );
	}	

	/// <summary>
	/// Opens the other-player view only when the list has more entries than the slot index; for
	/// example with Count 2, slot 1 opens and slots 2 and 3 do nothing. The guest passes a null
	/// button callback, so nothing from that window comes back here.
	/// </summary>
	void open_member_window( int _menber_no )
	{
		if( party_member_list.Count > _menber_no )
		{
			Geo.Common.GameParameter.IPartyMember _party_member = party_member_list[ _menber_no ];
			// Skipped without notice when UIOtherPlayerInfoManager has no live instance.
			if( SingletonDeletable<UIOtherPlayerInfoManager>.IsEntityInstance == true )
			{
				SingletonDeletable<UIOtherPlayerInfoManager>.Instance.SetActiveUIWithSendRequest( _party_member.PlayerId, UIOtherPlayerStatus.MenuType.PartyGuest, null );
			}
		}
	}

	/// <summary>[陣形] 陣形更新 ボタンのコールバック.</summary>
	/// <param name="_common_button"></param>
	void on_update( CommonButton _common_button )
	{
		// データの更新
		party_member_list = PartyManager.Instance.partyMemberMyTop;
		// パーティで扱うメンバーの情報を更新
		ui_formation.UpdateMember( false );
		// The coroutine runs on the PartyMenuManager MonoBehaviour because this controller is a
		// plain class and cannot start one itself.
		SingletonMonoBehaviour<PartyMenuManager>.Instance.StartCoroutine( set_button_enable_update() );
	}

	/// <summary>[陣形]陣形更新ボタンのクールタイム.</summary>
	IEnumerator set_button_enable_update()
	{
		// In this code SetButtonCallback and SetButtonDisable act as the two states of a button:
		// the button is disabled at once, and after UPDATE_BUTTON_WAIT_SECOND (1 s) the second
		// SetButtonCallback makes Update usable again.
		ui_formation.SetButtonCallback( "ButtonUpdate", on_update );
		ui_formation.SetButtonDisable( "ButtonUpdate" );
		yield return new WaitForSeconds( UPDATE_BUTTON_WAIT_SECOND );
		ui_formation.SetButtonCallback( "ButtonUpdate", on_update );
	}

	/// <summary>パーティ画面を閉じる処理を行うか.</summary>
	/// <returns>true でパーティ情報が閉じる処理.</returns>
	public override bool IsClosePartyMenu()
	{
		// Same result as the base version.
		return isClosePartyMenu || is_escape;
	}

	#endregion

	#endregion
}

/// <summary>パーティメニューのコントローラ リーダー編.</summary>
public class PartyMenuControllerLeader : PartyMenuControllerBase
{
	/// <summary>メンバーボタンのインターバルを設ける用(秒).</summary>
	const float UPDATE_BUTTON_WAIT_SECOND = 1f;

	/// <summary>タブリスト制御モジュール.</summary>
	PartyMenuUiTabList ui_tab_list;
	/// <summary>陣形制御モジュール.</summary>
	PartyMenuUiFormation ui_formation;
	/// <summary>通信募集制御モジュール.</summary>
	PartyMenuUiRecruitment ui_recruitment;
	/// <summary>募集コントローラ.</summary>
	PartyMenuControllerRecruitment controller_recruitment;
	/// <summary>募集タブリスト制御モジュール.</summary>
	PartyMenuUiRecruitmentTabList ui_recruitment_tab_list;
	/// <summary>募集内容設定モジュール.</summary>
	PartyMenuUiRecruitmentRecruit ui_recruitment_recruit;
	/// <summary>募集数リスト制御モジュール.</summary>
	PartyMenuUiRecruitmentList ui_recruitment_list;
	/// <summary>募集ウィンドウモジュール.</summary>
	PartyMenuUiRecruitmentWindow ui_recruitment_window;
	/// <summary>募集見つかった制御モジュール.</summary>
	PartyMenuUiRecruitmentFind ui_recruitment_find;
	/// <summary>ユーザー設定制御モジュール.</summary>
	PartyMenuUiUserSetting ui_setting;
	/// <summary>リーダー以下のパーティメンバー客パケット確認用.</summary>
	List<Geo.Common.GameParameter.IPartyMember> party_member_list;
	/// <summary>募集中かどうか.</summary>
	bool is_recruit;
	/// <summary>参加者募集の文字を変更する時間.</summary>
	float empty_text_change_time;

	/// <summary>コンストラクタ.</summary>
	public PartyMenuControllerLeader( 
		bool _is_recruit
		, PartyMenuUiTabList _ui_tab_list
		, PartyMenuUiFormation _ui_formation
		, PartyMenuUiRecruitment _ui_recruitment
		, PartyMenuUiRecruitmentTabList _ui_recruitment_tab_list
		, PartyMenuUiRecruitmentRecruit _ui_recruitment_recruit
		, PartyMenuUiRecruitmentList _ui_recruitment_list
		, PartyMenuUiRecruitmentWindow _ui_recruitment_window
		, PartyMenuUiRecruitmentFind _ui_recruitment_find
		, PartyMenuUiUserSetting _ui_setting )
	{
		// is_recruit is fixed for the controller's life; it decides whether Search starts enabled
		// and whether Release becomes the recruit-cancel button.
		this.is_recruit = _is_recruit;
		// As in the guest controller, this reference is replaced only in on_update.
		party_member_list = PartyManager.Instance.partyMemberMyTop;
		// タブリスト制御モジュールを記憶
		this.ui_tab_list = _ui_tab_list;
		// 陣形制御モジュールを記憶
		this.ui_formation = _ui_formation;
		// 通信募集制御モジュールを記憶
		this.ui_recruitment = _ui_recruitment;
		// 募集タブリスト制御モジュールを記憶	
		this.ui_recruitment_tab_list = _ui_recruitment_tab_list;
		// 募集内容設定モジュールを記憶
		this.ui_recruitment_recruit = _ui_recruitment_recruit;
		// 募集数リスト制御モジュールを記憶
		this.ui_recruitment_list = _ui_recruitment_list;
		// 募集ウィンドウモジュールを記憶
		this.ui_recruitment_window = _ui_recruitment_window;
		// 募集見つかった制御モジュールを記憶
		this.ui_recruitment_find = _ui_recruitment_find;
		// ユーザー設定制御モジュールを記憶
		this.ui_setting = _ui_setting;

		ui_tab_list.AllShow();
		ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_formation );
		// Search is usable only when not already recruiting; open_formation later applies the
		// isLockRecruit lock on top.
		if( _is_recruit == false )
		{
			ui_tab_list.SetButtonCallback( "ButtonSearch", callback_on_search );
		}
		else
		{
			ui_tab_list.SetButtonDisable( "ButtonSearch" );
		}
		if( !PartyOption.PARTY_TGS_2016 )
		{
			ui_tab_list.Hide( "ButtonLeaderSkill" );
		}
		ui_tab_list.Hide( "ButtonSetting" );

		ui_formation.AllHide();
		// The exit button carries the release text; callback_on_leave runs the party release flow.
		ui_formation.SetButtonText( "ButtonExit", TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuRelease ), "Text" );
		ui_formation.SetButtonCallback( "MemberList/Member_1/Name", on_member_1 );
		ui_formation.SetButtonCallback( "MemberList/Member_2/Name", on_member_2 );
		ui_formation.SetButtonCallback( "MemberList/Member_3/Name", on_member_3 );
		ui_formation.SetButtonCallback( "ButtonUpdate", on_update );

		// 募集コントローラを生成する
		controller_recruitment = new PartyMenuControllerRecruitment
		(
			thisPosition,
			ui_recruitment,
			ui_recruitment_tab_list,
			ui_recruitment_recruit,
			ui_recruitment_list,
			ui_recruitment_window,
			ui_recruitment_find
		);

		// The recruitment controller is built before this request, so End and IsClosePartyMenu can
		// use it even if the member list never arrives.
		PartyCommManager.Instance.RequestMemberList( response_member_list );


	}

	/// <summary>パーティメニューの情報.</summary>
	public override PartyManager.Position thisPosition
	{
		get
		{
			return PartyManager.Position.Leader;
		}
	}

	/// <summary>パーティ画面が開始されたとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の作成時のメソッドです.
	/// </remarks>
	public override void Start()
	{
		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	/// <summary>パーティ画面が終了したとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の破棄する直前に呼ばれるメソッドです.
	/// </remarks>
	public override void End()
	{
		// The recruitment controller is ended before control is disabled and the window
		// unregistered.
		controller_recruitment.End();

		IsEnableControll = false;
		// ウィンドウフォーカスマネージャから、このウィンドウの登録を削除しておく
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	/// <summary>パーティ情報取得結果処理.</summary>
	/// <param name="_res_packet">受け取ったパケットデータ.</param>
	private void response_member_list( PartyRes _res_packet )
	{
		// 通信エラーチェック
		if( _res_packet == null )
		{
			// 処理を終了.
			return ;
		}
		// パケットを取り出す
		PartyMemberListRes _member_list_packet = _res_packet.CreatePartyPacket<PartyMemberListRes>();
		// パケット取得エラーチェック
		if( _member_list_packet == null )
		{
			// 処理を終了.
			return ;
		}

		// リーダー情報を取り出す
		Geo.Common.GameParameter.IPartyMember[] _member_list = _member_list_packet.CreatePartyList();
		// 加入パスワードは情報のみ
		PartyManager.Instance.SetPartyMembers( _member_list, _member_list_packet.Password, true );

		// A failed request above only returns, so the menu stays open with the formation view
		// hidden until the Make tab opens it.
		open_formation();
	}

	#region 陣形画面.

	/// <summary>陣形画面を開く.</summary>
	private void open_formation()
	{
		// AllShow receives is_recruit, so the formation layout depends on whether recruiting is
		// active.
		ui_formation.AllShow( is_recruit );
		ui_tab_list.SetButtonForceSelect( "ButtonMake" );
		ui_formation.SetButtonCallback( "ButtonExit", callback_on_leave );
		ui_formation.Show( "ButtonExit" );

		// When recruiting, Release becomes the recruit-cancel button; otherwise it is hidden and
		// Search is enabled.
		if( is_recruit == true )
		{
			ui_formation.Show( "ButtonRelease" );
			ui_formation.SetButtonText( "ButtonRelease", TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuRecruitCancel ), "Text" );
			ui_formation.SetButtonCallback( "ButtonRelease", callback_on_recruit_cancel );
		}
		else
		{
			ui_formation.Hide( "ButtonRelease" );
			// 募集してない場合は検索ボタンが使える
			ui_tab_list.SetButtonCallback( "ButtonSearch", callback_on_search );
		}

		// 募集ロック中は検索ボタンを無効にする
		if( PartyManager.Instance.isLockRecruit )
		{
			// The lock checks run last so they override the Search and Exit states set above; for
			// example, with is_recruit false and isLockRecruit true, Search is first enabled and
			// then disabled again.
			ui_tab_list.SetButtonDisable( "ButtonSearch" );
		}
		if( PartyManager.Instance.isLockLeave )
		{
			ui_formation.SetButtonDisable( "ButtonExit" );
		}
	}

	/// <summary>[陣形]ボタンのコールバック 募集終了 押下時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_recruit_cancel( CommonButton _common_button )
	{
		// Uses the shared confirmation flow; on no, the handler is registered again on Release.
		common_callback_on_recruit_cancel
		(
			delegate()
			{
				ui_formation.SetButtonCallback( "ButtonRelease", callback_on_recruit_cancel );
			}
		);
	}

	/// <summary>ボタンのコールバック.陣形選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_formation( CommonButton _common_button )
	{
		// open_formation already enables Search when allowed, and the same test is applied again
		// here; the recruitment controller is ended as its view is left.
		open_formation();
		if( is_recruit == false && !PartyManager.Instance.isLockRecruit )
		{
			ui_tab_list.SetButtonCallback( "ButtonSearch", callback_on_search );
		}
		controller_recruitment.End();
	}

	/// <summary>ボタンのコールバック.募集選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_search( CommonButton _common_button )
	{
		// Hides the other views, then starts the recruitment controller; callback_on_formation and
		// callback_on_setting call End on it when leaving.
		ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_formation );
		ui_formation.AllHide();
		ui_setting.AllHide();
		ui_recruitment.AllShow();
		controller_recruitment.Start();
	}

	/// <summary>ボタンのコールバック.設定選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_setting( CommonButton _common_button )
	{
		// Setting re-enables Make and Search without checking is_recruit or isLockRecruit, shows
		// settings, and ends the recruitment controller.
		ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_formation );
		ui_tab_list.SetButtonCallback( "ButtonSearch", callback_on_search );
		ui_setting.AllShow();
		controller_recruitment.End();
	}

	/// <summary>[陣形] おまかせ隊抜ける ボタンのコールバック.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_leave( CommonButton _common_button )
	{
		// メッセージボックスを開く
		PartyMessageBox.ShowSelectCommon
		(
			TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxLeaderRelease ),
			delegate()
			{
				// 決定処理
				OrderCommon.SendPartyRelease( finish_response_leave );
			},
			delegate()
			{
				// キャンセル処理
				// パーティメニューを閉じ、処理を終了.
				close_party_menu();
			}
		);
	}

	/// <summary>おまかせ隊脱退結果通信のレスポンス受け取り処理.</summary>
	/// <param name="_res_packet">レスポンス.</param>
	private void receive_response_leave( PartyRes _res_packet )
	{
		if( _res_packet == null )
		{
			// パーティメニューを閉じ、処理を終了.
			close_party_menu();
			return;
		}
		PartyLeaveRes _res = _res_packet.CreatePartyPacket<PartyLeaveRes>();
		if( _res == null )
		{
			// パーティメニューを閉じ、処理を終了.
			close_party_menu();
			return;
		}

		// Shows the result with the release success text, closing through finish_response_leave; a
		// missing or unreadable packet above closes the menu directly.
		PartyMessageBox.ShowReceiveCommon
		(
			_res.Result, 
			finish_response_leave, 
			Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxReleaseSuccess )
		);


		// イベント実行を無効にする
		is_event_exec_enable = false;
	}

	/// <summary>おまかせ隊脱退通信の終了時処理.</summary>
	private void finish_response_leave()
	{
		// パーティメニューを閉じる.
		close_party_menu();
	}

	/// <summary>パーティイベントの実行.</summary>
	/// <param name="_event">パーティの状態.</param>
	protected override void event_exec( PartyManager.Event _event )
	{
		// Leader: a Release event closes the menu; Found is ignored.
		switch( _event )
		{
		// パーティ発見
		case PartyManager.Event.Found:
			break;

		// パーティ解散
		case PartyManager.Event.Release:
			// パーティメニューを閉じる.
			close_party_menu();
			break;
		}
	}

	/// <summary>パーティ解散イベントの後処理.</summary>
	private void finish_event_release()
	{
		// パーティメニューを閉じる.
		close_party_menu();
	}

	/// <summary>
	/// Same slot handlers as the guest, ending in the leader version of open_member_window.
	/// </summary>
	private void on_member_1( CommonButton _common_button )
	{
		open_member_window( 1 );
		ui_formation.SetButtonCallback( "MemberList/Member_1/Name", on_member_1 );
	}

	private void on_member_2( CommonButton _common_button )
	{
		open_member_window( 2 );
		ui_formation.SetButtonCallback( "MemberList/Member_2/Name", on_member_2 );
	}

	private void on_member_3( CommonButton _common_button )
	{
		open_member_window( 3 );
		ui_formation.SetButtonCallback( "MemberList/Member_3/Name", on_member_3 );
	}

	/// <summary>
	/// Filled slots open the other-player view with a kick callback; empty slots, for example slots
	/// 2 and 3 when Count is 2, open the invite list instead.
	/// </summary>
	void open_member_window( int _menber_no )
	{
		if( party_member_list.Count > _menber_no )
		{
			Geo.Common.GameParameter.IPartyMember _party_member = party_member_list[ _menber_no ];
			if( SingletonDeletable<UIOtherPlayerInfoManager>.IsEntityInstance == true )
			{
				// Leader menu type by default; once this player is ready or has started an order,
				// the guest menu type is used.
				UIOtherPlayerStatus.MenuType _type = UIOtherPlayerStatus.MenuType.PartyLeader;
				// 自分が準備中かオーダー開始済みなら客側のメニューにする
				if( OrderManager.Instance.isMyReady || OrderManager.Instance.isMyOrderStart )
				{
					_type = UIOtherPlayerStatus.MenuType.PartyGuest;
				}

				// The callback closes over _party_member, so a Kick press acts on the member of
				// the slot that was opened, even if party_member_list is replaced later.
				SingletonDeletable<UIOtherPlayerInfoManager>.Instance.SetActiveUIWithSendRequest(
					_party_member.PlayerId,
					_type,
					delegate( UIOtherPlayerStatus.ButtonType _button_type )
					{
						if( _button_type == UIOtherPlayerStatus.ButtonType.Kick )
						{
							// Nothing is sent yet; kick_player first asks for confirmation.
							kick_player( _party_member );
						}
					}
				);
			}
		}
		else
		{
			// 空パネルなら閲覧可能な友達一覧を開く
			ui_formation.ShowInviteFieldListWindow();
		}
	}

	/// <summary>おまかせ隊 パーティメンバーとして選択されたプレイヤーを追放するかどうか.</summary>
	/// <param name="_member">キックするプレイヤー.</param>
	void kick_player( Geo.Common.GameParameter.IPartyMember _member )
	{
		// メッセージボックスを開く
		PartyMessageBox.ShowSelectCommon
		(
			string.Format( TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxMemberKick ), _member.PlayerName ),
			delegate()
			{
				// Yes sends the kick request by player id; the no delegate is empty, so no further
				// step follows a no.
				SingletonDeletable<PartyCommManager>.Instance.RequestMemberKick( _member.PlayerId, kick_player_receive );
			},
			delegate()
			{
			}
		);
	}

	/// <summary>プレイヤー追放情報取得結果処理.</summary>
	/// <param name="_res_packet">受け取ったパケットデータ.</param>
	void kick_player_receive( PartyRes _res_packet )
	{
		// 通信エラーチェック
		if( _res_packet == null )
		{
			// パーティメニューを閉じ、処理を終了.
			close_party_menu();
			// A missing or unreadable kick response closes the menu without a result box.
			return ;
		}
		// パケットを取り出す
		PartyKickRes _kick_packet = _res_packet.CreatePartyPacket<PartyKickRes>();
		// パケット取得エラーチェック
		if( _kick_packet == null )
		{
			// パーティメニューを閉じ、処理を終了.
			close_party_menu();
			return ;
		}

		// エラーチェック
		PartyMessageBox.ShowReceiveCommon
		(
			_kick_packet.Result,
			delegate()
			{
				// 個別情報が開いていたら閉じる
				if( SingletonDeletable<UIOtherPlayerInfoManager>.IsEntityInstance == true )
				{
					// After the result box, the other-player window is closed if it still exists,
					// then the whole party menu closes.
					SingletonDeletable<UIOtherPlayerInfoManager>.Instance.Close();
				}

				close_party_menu();
			},
			Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxKickSuccess )
		);
	}

	/// <summary>毎フレーム更新.</summary>
	public override void Update()
	{
		// 空パネルの表示切り替え
		empty_text_change_time += Time.deltaTime;
		// Time.deltaTime accumulates until it passes EMPTY_TEXT_CHANGE_TIME, then UpdateEmptyText
		// runs and the timer restarts at zero, dropping any overshoot. For example, with a 2 s
		// threshold and 0.5 s frames, the strict check first passes at 2.5 s and again 2.5 s
		// later.
		if( empty_text_change_time > PartyMenuUiFormation.EMPTY_TEXT_CHANGE_TIME )
		{
			ui_formation.UpdateEmptyText();
			empty_text_change_time = 0f;
		}
	}

	/// <summary>[陣形] 陣形更新 ボタンのコールバック.</summary>
	/// <param name="_common_button"></param>
	void on_update( CommonButton _common_button )
	{
		// データの更新
		party_member_list = PartyManager.Instance.partyMemberMyTop;
		// パーティで扱うメンバーの情報を更新
		ui_formation.UpdateMember( is_recruit );
		// Member list and formation are refreshed with is_recruit, then Update is paused by the
		// coroutine below.
		SingletonMonoBehaviour<PartyMenuManager>.Instance.StartCoroutine( set_button_enable_update() );
	}

	/// <summary>[陣形]陣形更新ボタンのクールタイム.</summary>
	IEnumerator set_button_enable_update()
	{
		ui_formation.SetButtonCallback( "ButtonUpdate", on_update );
		ui_formation.SetButtonDisable( "ButtonUpdate" );
		yield return new WaitForSeconds( UPDATE_BUTTON_WAIT_SECOND );
		ui_formation.SetButtonCallback( "ButtonUpdate", on_update );
	}

	/// <summary>パーティ画面を閉じる処理を行うか.</summary>
	/// <returns>true でパーティ情報が閉じる処理.</returns>
	public override bool IsClosePartyMenu()
	{
		// The leader also closes when its recruitment controller asks to.
		return isClosePartyMenu || is_escape || controller_recruitment.IsClosePartyMenu();
	}

	#endregion
}

/// <summary>パーティメニューのコントローラ おまかせ隊非編成者編.</summary>
public class PartyMenuControllerNonMember : PartyMenuControllerBase
{
	/// <summary>タブリスト制御モジュール.</summary>
	PartyMenuUiTabList ui_tab_list;
	/// <summary>陣形制御モジュール.</summary>
	PartyMenuUiFormation ui_formation;
	/// <summary>通信募集制御モジュール.</summary>
	PartyMenuUiRecruitment ui_recruitment;
	/// <summary>募集コントローラ.</summary>
	PartyMenuControllerRecruitment controller_recruitment;
	/// <summary>募集タブリスト制御モジュール.</summary>
	PartyMenuUiRecruitmentTabList ui_recruitment_tab_list;
	/// <summary>募集内容設定モジュール.</summary>
	PartyMenuUiRecruitmentRecruit ui_recruitment_recruit;
	/// <summary>募集数リスト制御モジュール.</summary>
	PartyMenuUiRecruitmentList ui_recruitment_list;
	/// <summary>募集ウィンドウモジュール.</summary>
	PartyMenuUiRecruitmentWindow ui_recruitment_window;
	/// <summary>募集見つかった制御モジュール.</summary>
	PartyMenuUiRecruitmentFind ui_recruitment_find;
	/// <summary>ユーザー設定制御モジュール.</summary>
	PartyMenuUiUserSetting ui_setting;
	/// <summary>募集中かどうか.</summary>
	bool is_recruit;
	/// <summary>参加者募集の文字を変更する時間.</summary>
	float empty_text_change_time;
	#region 非おまかせ隊編成者編
	/// <summary>コンストラクタ.</summary>
	public PartyMenuControllerNonMember( 
		bool _is_recruit
		, PartyMenuUiTabList _ui_tab_list
		, PartyMenuUiFormation _ui_formation
		, PartyMenuUiRecruitment _ui_recruitment
		, PartyMenuUiRecruitmentTabList _ui_recruitment_tab_list
		, PartyMenuUiRecruitmentRecruit _ui_recruitment_recruit
		, PartyMenuUiRecruitmentList _ui_recruitment_list
		, PartyMenuUiRecruitmentWindow _ui_recruitment_window
		, PartyMenuUiRecruitmentFind _ui_recruitment_find
		, PartyMenuUiUserSetting _ui_setting )
	{
		// A non-member reads and requests no member list; its formation view only wires an empty
		// first slot.
		this.is_recruit = _is_recruit;
		// タブリスト制御モジュールを記憶
		this.ui_tab_list = _ui_tab_list;
		// 陣形制御モジュールを記憶
		this.ui_formation = _ui_formation;
		// 通信募集制御モジュールを記憶
		this.ui_recruitment = _ui_recruitment;
		// 募集タブリスト制御モジュールを記憶	
		this.ui_recruitment_tab_list = _ui_recruitment_tab_list;
		// 募集内容設定モジュールを記憶
		this.ui_recruitment_recruit = _ui_recruitment_recruit;
		// 募集数リスト制御モジュールを記憶
		this.ui_recruitment_list = _ui_recruitment_list;
		// 募集ウィンドウモジュールを記憶
		this.ui_recruitment_window = _ui_recruitment_window;
		// 募集発見制御モジュールを記憶
		this.ui_recruitment_find = _ui_recruitment_find;
		// ユーザー設定制御モジュールを記憶
		this.ui_setting = _ui_setting;

		// Leader Skill gets a callback only when PARTY_TGS_2016 is off, the opposite test from the
		// guest and leader, which hide the button in that case.
		if( !PartyOption.PARTY_TGS_2016 )
		{
			ui_tab_list.SetButtonCallback( "ButtonLeaderSkill", callback_on_leader_skill );
		}
		ui_tab_list.SetButtonCallback( "ButtonSetting", callback_on_setting );

		// Tab callbacks are set before AllShow; ui_formation stays hidden until select_formation
		// runs.
		ui_tab_list.AllShow();
		ui_formation.AllHide();

		// 募集コントローラを生成する
		controller_recruitment = new PartyMenuControllerRecruitment
		(
			thisPosition,
			ui_recruitment,
			ui_recruitment_tab_list,
			ui_recruitment_recruit,
			ui_recruitment_list,
			ui_recruitment_window,
			ui_recruitment_find
		);

		// 募集中かおまかせ隊が入室不可な場合
		if( is_recruit || PartyManager.Instance.isLockRecruit )
		{
			// Recruiting or locked: Make is the active tab and Search is off, and the formation
			// view opens directly.
			ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_make );
			ui_tab_list.SetButtonDisable( "ButtonSearch" );
			//　募集中なら自動で陣形画面を開く
			ui_tab_list.SetButtonForceSelect( "ButtonMake" );
			select_formation();
		}
		else
		{
			// 募集中でない場合は陣形・おまかせ隊募集共に有効
			ui_tab_list.SetButtonDisable( "ButtonMake" );
			// Otherwise Make is off and Search is the start tab.
			ui_tab_list.SetButtonCallback( "ButtonSearch", callback_on_search );
			//　募集状態では無い場合は自動でパーティを探す
			ui_tab_list.SetButtonForceSelect( "ButtonSearch" );
			// select_recruitment calls controller_recruitment.Start, which is why the recruitment
			// controller is created above before either branch runs.
			select_recruitment();
		}
	}

	/// <summary>パーティメニューの情報.</summary>
	public override PartyManager.Position thisPosition
	{
		get
		{
			return PartyManager.Position.NonMember;
		}
	}

	/// <summary>パーティ画面が開始されたとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の作成時のメソッドです.
	/// </remarks>
	public override void Start()
	{
		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	/// <summary>パーティ画面が終了したとき呼ばれる.</summary>
	/// <remarks>
	/// パーティ画面の破棄する直前に呼ばれるメソッドです.
	/// </remarks>
	public override void End()
	{
		// Same shutdown order as the leader: recruitment controller first, then control and window
		// registration.
		controller_recruitment.End();

		IsEnableControll = false;
		// ウィンドウフォーカスマネージャから、このウィンドウの登録を削除しておく
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

#region 陣形画面.

	/// <summary>[陣形]ボタンのコールバック 募集終了 押下時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_recruit_cancel( CommonButton _common_button )
	{
		// Same shared cancel flow as the leader; on no, Release gets this handler again.
		common_callback_on_recruit_cancel
		(
			delegate()
			{
				ui_formation.SetButtonCallback( "ButtonRelease", callback_on_recruit_cancel );
			}
		);
	}
	/// <summary>陣形画面を開く.</summary>
	private void select_formation()
	{
		// AllShow gets true when recruiting or locked; Exit is hidden on every path here.
		ui_setting.AllHide();
		ui_formation.AllShow( is_recruit || PartyManager.Instance.isLockRecruit );
		ui_formation.Hide( "ButtonExit" );

		// 募集中以外は募集終了ボタンは非表示、検索ボタン押下で募集状態になる
		if( is_recruit == true )
		{
			ui_formation.Show( "ButtonRelease" );
			ui_formation.SetButtonText( "ButtonRelease", TextDataManager.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuRecruitCancel ), "Text" );
			ui_formation.SetButtonCallback( "ButtonRelease", callback_on_recruit_cancel );
		}
		else
		{
			ui_formation.Hide( "ButtonRelease" );
		}

		// パーティで扱うメンバーの情報を初期化
		ui_formation.SetButtonCallback( "MemberList/Member_1/Name", on_member_empty );
		// Only slot 1 is wired, to the invite list; Update is disabled and hidden since this
		// controller holds no member list to refresh.
		ui_formation.SetButtonDisable( "ButtonUpdate" );
		ui_formation.Hide( "ButtonUpdate" );
	}
	#endregion

	/// <summary>ボタンのコールバック.パーティ編成選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_make( CommonButton _common_button )
	{
		// Recomputes the Search state from is_recruit and isLockRecruit, re-enables Setting, opens
		// the formation view and ends the recruitment controller.
		if( is_recruit == true || PartyManager.Instance.isLockRecruit )
		{
			ui_tab_list.SetButtonDisable( "ButtonSearch" );
		}
		else
		{
			ui_tab_list.SetButtonCallback( "ButtonSearch", callback_on_search );
		}
		ui_tab_list.SetButtonCallback( "ButtonSetting", callback_on_setting );
		select_formation();
		controller_recruitment.End();
	}

	/// <summary>募集画面を開く.</summary>
	private void select_recruitment()
	{
		// Setting is re-enabled, formation and settings hidden, and the recruitment controller
		// started; callback_on_make and callback_on_setting end it again.
		ui_tab_list.SetButtonCallback( "ButtonSetting", callback_on_setting );
		ui_formation.AllHide();
		ui_setting.AllHide();
		ui_recruitment.AllShow();
		controller_recruitment.Start();
	}

	/// <summary>ボタンのコールバック.おまかせ隊募集選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_search( CommonButton _common_button )
	{
		// Make is enabled only while recruiting; isLockRecruit is not checked here.
		if( is_recruit == true )
		{
			ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_make );
		}
		else
		{
			// 募集中でない場合はおまかせ隊編成ボタンは無効
			ui_tab_list.SetButtonDisable( "ButtonMake" );
		}
		select_recruitment();
	}

	/// <summary>ボタンのコールバック.リーダースキルボタン選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_leader_skill( CommonButton _common_button )
	{
		// Only registers itself again; no other action follows.
		ui_tab_list.SetButtonCallback( "ButtonLeaderSkill", callback_on_leader_skill );
	}

	/// <summary>ボタンのコールバック.設定選択時.</summary>
	/// <param name="_common_button"></param>
	private void callback_on_setting( CommonButton _common_button )
	{
		// 募集中かおまかせ隊が入室不可な場合
		if( is_recruit || PartyManager.Instance.isLockRecruit )
		{
			// Same tab rule as the constructor: recruiting or locked enables Make and disables
			// Search, otherwise the reverse.
			ui_tab_list.SetButtonCallback( "ButtonMake", callback_on_make );
			ui_tab_list.SetButtonDisable( "ButtonSearch" );
		}
		else
		{
			// 募集中でない場合
			ui_tab_list.SetButtonDisable( "ButtonMake" );
			ui_tab_list.SetButtonCallback( "ButtonSearch", callback_on_search );
		}
		// Formation is hidden but the recruitment view is not; controller_recruitment.End is
		// called on both branches.
		ui_formation.AllHide();
		ui_setting.AllShow();
		controller_recruitment.End();
	}

	/// <summary>パーティイベントの実行.</summary>
	/// <param name="_event">パーティの状態.</param>
	protected override void event_exec( PartyManager.Event _event )
	{
		// Non-member: Found closes the menu and Release is ignored, the reverse of the guest and
		// leader.
		switch( _event )
		{
		// パーティ発見
		case PartyManager.Event.Found:
			// パーティメニューを閉じる.
			close_party_menu();
			break;

		// パーティ解散
		case PartyManager.Event.Release:
			break;
		}
	}

	/// <summary>パーティ発見イベントの後処理.</summary>
	private void finish_event_found()
	{
		// パーティメニューを閉じる.
		close_party_menu();
	}

	/// <summary>パーティ画面を閉じる処理を行うか.</summary>
	/// <returns>true でパーティ情報が閉じる処理.</returns>
	public override bool IsClosePartyMenu()
	{
		// Also closes when the recruitment controller asks to.
		return isClosePartyMenu || is_escape || controller_recruitment.IsClosePartyMenu();
	}

	/// <summary>イベント実行を受け付けるかどうか.</summary>
	/// <returns>true で受け付け.</returns>
	public override bool IsEventExecEnable()
	{
		// Events run only when this controller and its recruitment controller both accept them;
		// false from either stops Event from calling event_exec.
		return base.IsEventExecEnable() && controller_recruitment.IsEventExecEnable();
	}

	/// <summary>パーティメンバー空情報更新ボタン選択.</summary>
	/// <param name="_common_button"></param>
	private void on_member_empty( CommonButton _common_button )
	{
		// 空パネルなら閲覧可能な友達一覧を開く
		ui_formation.ShowInviteFieldListWindow();
		// Registers itself again so the empty slot can be pressed repeatedly.
		ui_formation.SetButtonCallback( "MemberList/Member_1/Name", on_member_empty );
	}

	/// <summary>毎フレーム更新.</summary>
	public override void Update()
	{
		// 空パネルの表示切り替え
		empty_text_change_time += Time.deltaTime;
		// Same empty-text timer as the leader's Update, with the same reset to zero.
		if( empty_text_change_time > PartyMenuUiFormation.EMPTY_TEXT_CHANGE_TIME )
		{
			ui_formation.UpdateEmptyText();
			empty_text_change_time = 0f;
		}
	}

	#endregion
}
