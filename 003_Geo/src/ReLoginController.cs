/*
 * Runs recovery after a lost game-server connection as a state machine: set_state runs each
 * state's entry action, and Update runs its per-frame check. Start shows a disconnect dialog, then
 * a relogin is requested, and outside code reports the result through OnFinishedLogin or
 * OnFailedLogin. On success a retain-player request is sent and the field is re-entered, with the
 * field manager polled each frame. Every path ends in Exit, which hides the loading screen, raises
 * onSucceeded and drops back to None; dialog paths may first raise onGotoTitle or onForceMainMenu.
 */
using System;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;

public class ReLoginController
{
	/// <summary>
	/// Keys for get_message, which maps each one to a text-table entry used for dialog titles,
	/// bodies and button labels.
	/// </summary>
	private enum MessageType
	{
		Accept,
		Deny,
		Disconnect,
		GotoTitle,
		ForceMainmenu,
		ForceTitle,
		Close,
		Title,
	}

	/// <summary>
	/// Exit is a pass-through: its entry action immediately sets None, so the controller never
	/// rests in it. MAX has no case in set_state or update_state.
	/// </summary>
	public enum State
	{
		None,
		DisconnectDialog,
		GotoTitleDialog,
		Relogin,
		RetainPlayer,
		FieldEntrant,
		ForceMainMenuDialog,
		ForceTitleDialog,
		MaintenanceDialog,

		Exit,
		MAX,
	}
	private State state;

	/// <summary>
	/// Raised from set_exit_state on every pass through Exit, including the title, forced-main-menu
	/// and ForceExit paths, not only after a full relogin.
	/// </summary>
	public event System.Action onSucceeded;
	public event System.Action onGotoTitle;
	public event System.Action onForceMainMenu;

	/// <summary>
	/// Set while a RetainPlayerReq is outstanding, so a second entry into RetainPlayer does not
	/// send another request; cleared at the top of recv_retain_player whatever the result.
	/// </summary>
	private bool b_is_working_retain_player;

	/// <summary>
	/// True in every state but None, so it also holds while a dialog is waiting for a button.
	/// </summary>
	public bool isActive { get { return state != ReLoginController.State.None; } }
	public ReLoginController.State currentState { get { return this.state; } }

	public ReLoginController()
	{
		// The field already defaults to None, so this call hits the same-state guard in set_state
		// and runs no entry action.
		this.set_state( State.None );
	}

	public void Start()
	{
		this.set_state( State.DisconnectDialog );
	}

	/// <summary>
	/// Because set_state ignores a move to the current state, calling this while DisconnectDialog
	/// is current does not show a second dialog.
	/// </summary>
	public void Retry()
	{
		this.set_state( State.DisconnectDialog );
	}

	/// <summary>
	/// Must be called each frame; only the FieldEntrant state does per-frame work, polling
	/// FieldManager for the outcome of the field entry.
	/// </summary>
	public void Update()
	{
		this.update_state();
	}

	/// <summary>
	/// Goes straight to None without the Exit entry action, so the loading screen is left as it is
	/// and onSucceeded is not raised.
	/// </summary>
	public void Finish()
	{
		this.set_state( State.None );
	}



	/// <summary>
	/// ログインが終了したら呼ばれる
	/// このクラスからログインのAPIは叩かないようにするため
	/// </summary>
	public void OnFinishedLogin()
	{
		// Ignored unless a relogin is in progress, so login completions reported at other times do
		// not start a retain-player request.
		if( state != State.Relogin )
		{
			return;
		}

		this.set_state( State.RetainPlayer );
	}

	public void OnFailedLogin( bool _is_enable_retry )
	{
		// In the Startup or Title scene the state is left unchanged and the failure is handled
		// elsewhere.
		if( this.is_now_disable_comm_scene() )
		{
			// * 通信エラーの人数制限がリトライ不可で返ってきた場合や
			// * 他にもケースを追加したら必要があれば追加
			// 起動時、タイトル時のエラーはここで処理が行われる
			return;
		}

		// With retry allowed the flow loops back to the disconnect dialog; for example, a
		// retryable failure while in Relogin shows the yes/no prompt again.
		if( _is_enable_retry )
		{
			// 復帰不可、ログイン時にエラーが出た場合等
			this.set_state( State.DisconnectDialog );
		}
		else
		{
			// リトライ不可の場合は、直接タイトルに戻す
			this.set_state( State.ForceTitleDialog );
		}
	}

	// メンテナンス中によるキックアウトはリトライボタンを出さない
	public void OnFailedLoginMaintenance()
	{
		// Has no state check, so it takes effect from any state, including None.
		this.set_state( State.MaintenanceDialog );
	}

	public void OnFinishedFieldEntrant()
	{
		if( state != State.FieldEntrant )
		{
			return;
		}

		this.set_state( State.Exit );
	}

	public void OnFailedFieldEntrant()
	{
		if( state != State.FieldEntrant )
		{
			return;
		}

		// Order matters: an unfinished tutorial wins over the order and party checks. A failed own
		// order ends quietly through Exit before the order/party check can send the player to the
		// title.
		if( !Singleton<PlayerPrefsManager>.Instance.IsFinishedTutorial() )
		{
			// EntrantでTutorialに失敗してFailの時はタイトルまで戻す。
			this.set_state( State.ForceTitleDialog );
			return;
		}

		if ( SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderFail )
		{
			this.set_state( State.Exit );
			return;
		}

		if ( SingletonMonoBehaviour<OrderManager>.Instance.isEnable
		  || SingletonMonoBehaviour<PartyManager>.Instance.isExist )
		{
			// * パーティやオーダーがあった場合にはステータスをリクエストしたら
			// * フィールドエントラントが失敗としてFailを通るためタイトルに戻して再起動
			this.set_state( State.ForceTitleDialog );
			return;
		}

		this.set_state( State.ForceMainMenuDialog );
	}

	/// <summary>
	/// Runs the entry action only when the state actually changes. Entry actions may call set_state
	/// again, so one call can chain several states; for example, Exit is immediately followed by
	/// None.
	/// </summary>
	private void set_state( State _next )
	{
		if( state == _next )
		{
			return;
		}

		state = _next;

		switch( state )
		{
		case State.None:			break;

		case State.DisconnectDialog:
			this.set_disconnect_dialog_state();
			break;

		case State.GotoTitleDialog:
			this.set_goto_title_dialog_state();
			break;

		case State.Relogin:
			this.set_relogin_state();
			break;

		case State.RetainPlayer:
			this.set_retain_player_state();
			break;

		case State.FieldEntrant:
			this.set_field_entrant_state();
			break;

		case State.ForceMainMenuDialog:
			this.set_force_mainmenu_dialog_state();
			break;

		case State.ForceTitleDialog:
			this.set_force_title_dialog_state();
			break;

		case State.MaintenanceDialog:
			this.set_maintenance_dialog_state();
			break;

		case State.Exit:
			this.set_exit_state();
			break;
		}
	}

	/// <summary>
	/// States whose update methods are empty wait for a dialog button, a network callback or an
	/// outside call to move on.
	/// </summary>
	private void update_state()
	{
		switch( state )
		{
		case State.None:			break;

		case State.DisconnectDialog:
			this.update_disconnect_dialog_state();
			break;

		case State.GotoTitleDialog:
			this.update_goto_title_dialog_state();
			break;

		case State.Relogin:
			this.update_relogin_state();
			break;

		case State.RetainPlayer:
			this.update_retain_player_state();
			break;

		case State.FieldEntrant:
			this.update_field_entrant_state();
			break;

		case State.ForceMainMenuDialog:
			this.update_force_mainmenu_dialog_state();
			break;

		case State.ForceTitleDialog:
			this.update_force_title_dialog_state();
			break;

		case State.MaintenanceDialog:
			this.update_maintenance_dialog_state();
			break;

		case State.Exit:
			this.update_exit_state();
			break;
		}
	}

	private void set_disconnect_dialog_state()
	{
		// プレイヤー再登録画面が起動途中の場合は、ダイアログ表示を飛ばして再ログイン開始
		// 起動からのプレイヤー再登録は、再ログインに移行するとタイトルに戻されるため、再ログインの前にタイトルに戻す必要がある。
		if( SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.ResourceDownload )
		 || ( SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.Briefing )
			&&
		  SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.tutorilMode != MainMenuManager.TutorialMode.None
		   ) )
		{
			// In the ResourceDownload scene, or in Briefing while a tutorial mode is set, the
			// dialog is skipped and the relogin starts at once.
			this.set_state( State.Relogin );
			return;
		}
		else
		{
			// Otherwise the state stays here until one of the dialog buttons calls back.
			this.create_msgbox_disconnect();
		}
	}

	private void update_disconnect_dialog_state()
	{
	}

	/// <summary>
	/// ダイアログを出して、接続を確認する
	/// </summary>
	private void create_msgbox_disconnect()
	{
		string title = this.get_message( MessageType.Title );
		string text = this.get_message( MessageType.Disconnect );
		string accept = this.get_message( MessageType.Accept );
		string deny = this.get_message( MessageType.Deny );

		DialogBoxParameter param = new DialogBoxParameter( title, text );

		// Deny leads to the go-to-title confirmation, while accept attempts the relogin.
		param.AddButtonParameter(
			deny,
			this.on_deny_discon_msg,
			true );

		param.AddButtonParameter(
			accept,
			this.on_accept_discon_msg,
			false );


		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	/// <summary>
	/// ゲームサーバーに再ログインする
	/// はじめに領域確保等の情報を送る
	/// </summary>
	private void on_accept_discon_msg()
	{
		this.play_se_enter();

		// In the Startup or Title scene no relogin is requested; the flow ends through Exit and
		// onSucceeded is still raised.
		if ( this.is_now_disable_comm_scene() )
		{
			this.set_state( State.Exit );
			return;
		}

		this.set_state( State.Relogin );
	}

	private bool is_now_disable_comm_scene()
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.Startup )
		|| SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.Title );
	}

	/// <summary>
	/// タイトルへ戻る
	/// </summary>
	private void on_deny_discon_msg()
	{
		this.play_se_cancel();
		this.set_state( State.GotoTitleDialog );
	}

	private void set_goto_title_dialog_state()
	{
		this.create_msgbox_goto_title();
	}

	private void update_goto_title_dialog_state()
	{
	}

	/// <summary>
	/// ダイアログを出して、再度確認する
	/// </summary>
	private void create_msgbox_goto_title()
	{
		string title = this.get_message( MessageType.Title );
		string text = this.get_message( MessageType.GotoTitle );
		string accept = this.get_message( MessageType.Accept );
		string deny = this.get_message( MessageType.Deny );

		DialogBoxParameter param = new DialogBoxParameter( title, text );

		param.AddButtonParameter(
			deny,
			this.on_deny_gotitle_msg,
			true );

		param.AddButtonParameter(
			accept,
			this.on_accept_gotitle_msg,
			false );

		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	private void on_accept_gotitle_msg()
	{
		this.play_se_enter();
		this.on_accept_gotitle_msg_no_se();
	}

	private void on_accept_gotitle_msg_no_se()
	{
		// Forces the logout scene change. Only when it completes does onGotoTitle fire and Exit
		// raise onSucceeded, so the current dialog state is kept until then.
		SingletonMonoBehaviour<SceneManager>.Instance.LogoutSceneChange(
			SceneManager.ChangeType.Force,
			() =>
		{
			this.call_on_goto_title();

			this.set_state( State.Exit );
		} );
	}

	private void on_deny_gotitle_msg()
	{
		this.play_se_cancel();
		// Declining the go-to-title confirmation returns to the disconnect prompt, so the two
		// dialogs can alternate until one is accepted.
		this.set_state( State.DisconnectDialog );
	}

	/// <summary>
	/// Leaves the state at Relogin; the login result must come back through OnFinishedLogin or
	/// OnFailedLogin for the flow to move on.
	/// </summary>
	private void set_relogin_state()
	{
		// ゲームサーバー再接続リクエストを出す
		SingletonMonoBehaviour<NetworkManager>.Instance.RequestReloginGamingServer();
		// ゲームサーバー再接続のリクエストが終了したら、通信状態がConnectedに移行する
		// そのタイミングでUpdateループでGetStateを行うため黒画面がはる

		// リトライ中にも白画面が入らないようにここでも黒画面を貼る
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
	}

	private void update_relogin_state()
	{
	}

	private void set_retain_player_state()
	{
		this.send_retain_player_lastid();
	}

	private void update_retain_player_state()
	{
	}

	/// <summary>
	/// 最後のプレイヤーIDを送る
	/// レスポンスがきたら、次のステップへ進む
	/// </summary>
	private void send_retain_player_lastid()
	{
		if( b_is_working_retain_player )
		{
			return;
		}

		RetainPlayerReq req = new RetainPlayerReq();

		// 未使用1が入っていれば送信時に変えてくれる
		req.PlayerId = 0;

		// Hands the request to ReqResTimeoutTask, which waits on the RetainPlayer response code
		// with its default timeout and retry dialogs and then calls recv_retain_player.
		ReqResTimeoutTask.Create(
			req,
			(byte)PacketCode.ResponseCode.RetainPlayer,
			this.recv_retain_player );

		b_is_working_retain_player = true;
	}

	private void recv_retain_player(
		ReqResTimeoutResult _result,
		PacketBase _packet )
	{
		b_is_working_retain_player = false;

		// 不明エラー
		if( _result != ReqResTimeoutResult.Success )
		{
			// On a timeout or any other non-success task result the state stays at RetainPlayer.
			return;
		}

		// エラーパケット
		RetainPlayerRes res = ReqResTimeoutTask.ResponsePacketCast<RetainPlayerRes>( _packet );
		if( res == null ||
		    res.Result != RequestResult.Success    // ここはどんな結果でも他のプレイヤーでやり直してくれる
		  )
		{
			// キャラクタが表示前でまだ再登録が行われていない場合は、
			// タイトルに安全に戻して再起動を行えば良いためここで処理を抜ける
			if (res != null && res.Result == RequestResult.NotPermission)
			{
				// A NotPermission reply in the character-select scene ends the flow through Exit;
				// every other failed result leaves the state as it is.
				if (SingletonMonoBehaviour<SceneManager>.Instance.isCharaSelectScene())
				{
					this.set_state(State.Exit);
					return;
				}
			}

			return;
		}

		// DeadStateManager may have no instance in the current scene, so the death-penalty flag is
		// applied only when one exists.
		if (SingletonDeletableMonoBehaviour<DeadStateManager>.IsEntityInstance)
		{
			SingletonDeletableMonoBehaviour<DeadStateManager>.Instance.SetPaidDeathPenaltyStatus(res.IsPaidDeathPenalty);
		}

		SingletonMonoBehaviour<PlayerStatusManager>.Instance.RequestRefleshStatus();

		this.set_state( State.FieldEntrant );
	}

	private void set_field_entrant_state()
	{
		if ( !SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance )
		{
			// フィールドマネージャがない時はエラー扱いにせず、終了
			this.set_state( State.Exit );
			return;
		}

		// When OnRelogin returns false the flow ends through Exit. When it returns true the state
		// stays FieldEntrant and update_field_entrant_state polls for the outcome.
		bool is_enter = SingletonDeletableMonoBehaviour<FieldManager>.Instance.OnRelogin();

		if( !is_enter )
		{
			this.set_state( State.Exit );
		}
	}

	private void update_field_entrant_state()
	{
		// Presence is checked again every frame; losing the manager ends the flow without treating
		// it as an error.
		if ( !SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance )
		{
			// フィールドマネージャがない時はエラー扱いにせず、終了
			this.set_state( State.Exit );
			return;
		}

		// Success is tested before failure, so if both flags are set the flow exits normally.
		if( SingletonDeletableMonoBehaviour<FieldManager>.Instance.isFieldEnterd )
		{
			this.set_state( State.Exit );
			return;
		}

		if( SingletonDeletableMonoBehaviour<FieldManager>.Instance.isFailureFieldEntrant )
		{
			this.OnFailedFieldEntrant();
		}
	}

	private void set_force_mainmenu_dialog_state()
	{
		this.create_msgbox_force_mainmenu();
	}

	private void update_force_mainmenu_dialog_state()
	{
	}

	private void create_msgbox_force_mainmenu()
	{
		// Hides the loading cover shown by set_relogin_state so that it does not stay up under the
		// dialog.
		if ( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
		{
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}

		string title = this.get_message( MessageType.Title );
		string text = this.get_message( MessageType.ForceMainmenu );
		string accept = this.get_message( MessageType.Close );

		DialogBoxParameter param = new DialogBoxParameter( title, text );

		param.AddButtonParameter(
			accept,
			this.on_accept_force_mainmenu_msg,
			true );

		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	private void on_accept_force_mainmenu_msg()
	{
		// 再開出来るように回復指定
		if( SingletonMonoBehaviour<MissionManager>.Instance.isMission )
		{
			SingletonMonoBehaviour<MissionManager>.Instance.SetRecievingMissionId(
					SingletonMonoBehaviour<MissionManager>.Instance.missionID );
		}

		this.play_se_enter();
		// onForceMainMenu fires first, and then Exit raises onSucceeded.
		this.call_on_force_main_menu();
		this.set_state( State.Exit );
	}

	private void set_force_title_dialog_state()
	{
		this.create_msgbox_force_title();
	}

	private void update_force_title_dialog_state()
	{
	}

	private void create_msgbox_force_title()
	{
		if ( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
		{
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}

		string title = this.get_message( MessageType.Title );
		string text = this.get_message( MessageType.ForceTitle );
		string accept = this.get_message( MessageType.Close );

		DialogBoxParameter param = new DialogBoxParameter( title, text );

		// The Close button reuses the go-to-title handler, so it forces a logout scene change and
		// ends with onGotoTitle followed by onSucceeded.
		param.AddButtonParameter(
			accept,
			this.on_accept_gotitle_msg,
			true );

		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	private void set_exit_state()
	{
		// Hides the loading screen without the isAwakeLoad check that the dialog builders make.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

		this.call_on_succeeded();
		// Runs after onSucceeded, so the controller ends in None even if a subscriber changes the
		// state during the event.
		this.set_state( State.None );
	}

	private void update_exit_state()
	{
	}

	private void set_maintenance_dialog_state()
	{
		// The forced logout scene change starts before the maintenance dialog is built. Its
		// completion callback raises onGotoTitle and moves to Exit regardless of the dialog, whose
		// only button just plays a sound.
		this.on_accept_gotitle_msg_no_se();
		this.create_msgbox_maintenance();
	}

	private void update_maintenance_dialog_state()
	{
	}

	private void create_msgbox_maintenance()
	{
		if ( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
		{
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}

		// Uses maintenance error texts instead of get_message, so this dialog's wording comes from
		// different text entries than the other dialogs.
		string title = Singleton<TextDataManager>.Instance.GetErrorText( WordsAndText.ErrorTextID.TitleStartMaintenance );
		string text = Singleton<TextDataManager>.Instance.GetErrorText( WordsAndText.ErrorTextID.MessageStartMaintenance );
		string accept = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close );

		DialogBoxParameter param = new DialogBoxParameter( title, text );

		param.AddButtonParameter(
			accept,
			this.play_se_enter,
			true );

		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox( param );
	}

	private string get_message( MessageType _message_type )
	{
		switch( _message_type )
		{
		case MessageType.Accept:
			return Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes );

		case MessageType.Deny:
			return Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No );

		case MessageType.Disconnect:
			return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.NetworkDisconnect );

		case MessageType.GotoTitle:
			return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.GotoTitleMenu );

		case MessageType.ForceMainmenu:
			return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.DisconnectForceBriefing );

		case MessageType.ForceTitle:
			return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.DisconnectForceTitle );

		case MessageType.Close:
			return Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close );

		case MessageType.Title:
			return Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ErrorCommunication );

		default:
			break;
		}

		// Reached only for a value outside the eight MessageType members, each of which has a case
		// above.
		return null;
	}

	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SoundId.SE_SYSTEM_MENU_ENTER );
	}

	private void play_se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SoundId.SE_SYSTEM_MENU_CANCEL );
	}

	private void call_on_goto_title()
	{
		if( this.onGotoTitle != null )
		{
			this.onGotoTitle();
		}
	}

	private void call_on_force_main_menu()
	{
		if( this.onForceMainMenu != null)
		{
			this.onForceMainMenu();
		}
	}

	private void call_on_succeeded()
	{
		if( this.onSucceeded != null )
		{
			this.onSucceeded();
		}
	}

	/// <summary>
	/// どんな状態でも強制的に終了する
	/// 挙動を必ず止めたい場合のために用意している
	/// </summary>
	public void ForceExit()
	{
		// Also runs from None: the Exit entry action still hides the loading screen and raises
		// onSucceeded before the state returns to None.
		this.set_state( State.Exit );
	}
}
