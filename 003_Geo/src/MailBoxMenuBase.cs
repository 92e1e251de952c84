/*
 * Drives a community mailbox screen: MailBoxMenuBase is the shared base that wires a
 * MailListSelector to the footer menu and keeps a small state machine deciding when the list and
 * footer buttons accept input. The selector reports checkbox, unread, window and connection events
 * back through IMailListSelectorNotifier, and these move the menu between Select, Window and
 * ConnectionMail. On finalize the current list and its unread count are cached so
 * set_mail_list_cache_data can redisplay them, with hasNeedUpdateComm telling the owner when that
 * cache is stale. MailButtonData wraps one inbox or outbox mail element as a list row, exposing
 * its title, status, lock and attachment state and the deadline checks behind the warning boxes.
 */
using UnityEngine;
using System;

using Packet = Geo.Common.Packet;

using MenuTextID = WordsAndText.MenuTextID;
using ErrorTextID = WordsAndText.ErrorTextID;
using ChoiceTextID = WordsAndText.ChoiceTextID;

public abstract class MailBoxMenuBase : ICommunityChildMenu, IMailListSelectorNotifier {

	/// <summary>
	/// Source of the mail rows and their check and lock state; each state change enables or
	/// disables it.
	/// </summary>
	private MailListSelector				mail_list_selector;
	private CommunityFooterMenu				footer_menu;
	private ICommunityCategoryObject		category_object;
	private ICommunityMenuStateNotifier		community_menu_state_notifier;
	/// <summary>
	/// Capacity from the last two-argument set_footer_mail_count call; the one-argument overload
	/// reuses it, and it is 0 until that overload is first called.
	/// </summary>
	private int								max_mail_count;

	// 動作中の画面データキャッシュ（受信したデータをそのまま保持しておく）
	private MailButtonData[]						cache_button_datas;
	/// <summary>
	/// Count of Unread rows in cache_button_datas, compared with the category's newCount to tell
	/// whether the cache is stale.
	/// </summary>
	private int										cache_unread_mail_count;

	/// <summary>
	/// Starts as None, the enum's default value.
	/// </summary>
	protected MenuState						current_state;

	/// <summary>
	/// Select is the only state in which the list and footer take input; Window, ConnectionMail and
	/// Finalize lock them, and None locks them without notifying the owner menu.
	/// </summary>
	protected enum MenuState {
		None,
		Select,
		Window,
		ConnectionMail,
		Finalize,
	}

	public MailBoxMenuBase(
		MailListSelector	_mail_list_selector,
		CommunityFooterMenu	_footer_menu,
		ICommunityCategoryObject _category_object,
		ICommunityMenuStateNotifier _menu_state_notifier
	) {
		this.mail_list_selector = _mail_list_selector;
		this.footer_menu = _footer_menu;
		this.category_object = _category_object;
		this.community_menu_state_notifier = _menu_state_notifier;
	}

	protected MailListSelector mailListSelector {
		get { return mail_list_selector; }
	}

	protected CommunityFooterMenu footerMenu {
		get { return this.footer_menu; }
	}

	/// <summary>
	/// True only for a non-null, non-empty cache.
	/// </summary>
	private bool has_cache_button_datas {
		get {
			return ( null != cache_button_datas && 0 < cache_button_datas.Length );
		}
	}

	/// <summary>
	/// This base never asks its owner menu to close.
	/// </summary>
	public bool isCloseOwnerMenuRequest {
		get { return false; }
	}

	/// <summary>
	/// Cleared by Show and ListUpdate; set by FinalizeMenu when no update request is sent, or by
	/// OnConnection when that request's connection ends during Finalize.
	/// </summary>
	public bool isFinishedMenu { get; private set; }

	/// <summary>
	/// True when no list is cached or the category's new-mail count differs from the unread count
	/// cached at finalize; a cached 2 against a newCount of 3 means the list must be fetched again.
	/// </summary>
	public bool hasNeedUpdateComm {
		get {
			if ( category_object.newCount != cache_unread_mail_count ) { return true; }
			if ( null == cache_button_datas ) { return true; }
			return false;
		}
	}

	/// <summary>
	/// Dropping the cache makes hasNeedUpdateComm report true on its next check.
	/// </summary>
	public void InitializeCacheData() {
		this.cache_button_datas = null; 
	}

	/// <summary>
	/// Repeating the current state returns at once, so the selector's checked and unlocked mails
	/// are not read again.
	/// </summary>
	protected void set_state( MenuState _state ) {

		if( current_state == _state ) { return; }

		switch( _state ) {
		case MenuState.Select:
			mail_list_selector.SetEnable( true );
			// In Select the main button is active only while some mail is checked, and the
			// check-all button only while some unlocked mail exists.
			if( mail_list_selector.hasCheckedMails ) {
				footer_menu.SetMainButtonStatus( true );
			}
			else {
				footer_menu.SetMainButtonStatusDeactive();
			}
			if( mail_list_selector.hasNotLockedMails ) {
				footer_menu.SetCheckButtonStatus( true );
			}
			else {
				footer_menu.SetCheckButtonStatusDeactive();
			}

			if ( community_menu_state_notifier != null ) {
				community_menu_state_notifier.OnChangeButtonState( true );
			}

			break;
		case MenuState.Window:
		case MenuState.ConnectionMail:
		case MenuState.Finalize:
			mail_list_selector.SetEnable( false );

			footer_menu.SetMainButtonStatus( false );
			footer_menu.SetCheckButtonStatus( false );

			if ( community_menu_state_notifier != null ) {
				community_menu_state_notifier.OnChangeButtonState( false );
			}

			break;
		// None, and any other value, locks everything like the modal states but does not tell the
		// owner menu.
		default:
			mail_list_selector.SetEnable( false );
			footer_menu.SetMainButtonStatus( false );
			footer_menu.SetCheckButtonStatus( false );
			break;
		}
		current_state = _state;
	}

	/// <summary>
	/// Redisplays the cached list for the given box type and refreshes the footer count and check
	/// button. If any deadline warning is shown the menu stays in Window until the warning chain
	/// ends; otherwise it enters Select. Always returns true.
	/// </summary>
	protected bool set_mail_list_cache_data(GameParameter.MailBoxType _box_type) {

		// メールリストを表示
		this.mail_list_selector.ShowMailBox( cache_button_datas, _box_type );

		// フッター（個数の表示・ボタンの有効無効）の設定
		this.set_footer_mail_count( this.mail_list_selector.mailTotalCount );
		if( this.mail_list_selector.hasNotLockedMails ) {
			this.footerMenu.SetCheckButtonStatus( true );
		} else {
			this.footerMenu.SetCheckButtonStatusDeactive();
		}

		// 通知があるかどうかをチェック
		bool _has_notification = this.show_mail_notification_message_box();

		// 通知が無ければselect状態に移行
		if( !_has_notification ) {
			this.set_state( MenuState.Select );
		}

		return true;
	}


	/// <summary>
	/// The base ignores _use_cache_data: it resets the finished flag, shows the footer, registers
	/// this menu for selector events and enters Select.
	/// </summary>
	public virtual void Show( bool _use_cache_data ) {
		// メニュー用データの初期化
		this.isFinishedMenu = false;
		

		// フッターメニューはデフォルト表示メニューのためここで表示しておく
		footer_menu.SetActive( true );

		// メールリストセレクタに通知受け取りを行うオブジェクトとして自身を登録
		this.mail_list_selector.RegisterNotifier( this );

		// 状態設定
		this.set_state( MenuState.Select );
	}

	/// <summary>
	/// Entering None locks the list and footer without notifying the owner menu.
	/// </summary>
	public void Hide() {
		footer_menu.SetActive( false );
		mail_list_selector.Hide();

		this.set_state( MenuState.None );
	}

	/// 更新用
	public virtual void ListUpdate() {
		// メニュー用データの初期化
		this.isFinishedMenu = false;

		// 常に未選択状態で更新
		this.footerMenu.SetCheckState( false );
	}

	/// 終了用
	public virtual void FinalizeMenu() {

		// Locking input first keeps the list from changing while it is cached and the update
		// request goes out.
		this.set_state( MenuState.Finalize );
		this.set_caceh_mail_box_data();

		// When the selector sends a request, completion arrives later through OnConnection with
		// _is_active false while still in Finalize; otherwise the menu finishes at once.
		bool _is_request_send = this.mail_list_selector.SendUpdateMailRequest();

		// 更新リクエスト送信可能な場合は
		// 終了フラグを立てるのはリクエストのレスポンスを受信時
		if( !_is_request_send ) {
			this.isFinishedMenu = true;
		}
	}


	/// <summary>
	/// Keeps the array that mailButtonDatas returns and counts its Unread rows, so five rows with
	/// two Unread give a cached count of 2. The array must be non-null here, since its Length is
	/// read.
	/// </summary>
	protected void set_caceh_mail_box_data() {

		// 現在の表示リストのキャッシュを保持
		cache_button_datas = mail_list_selector.mailButtonDatas;

		// 現在表示中のメルボックス内の未読メール数を算出
		this.cache_unread_mail_count = 0;
		for( int i = 0; i < cache_button_datas.Length; i++ ) {
			if( cache_button_datas[ i ].Status == GameParameter.MailStatus.Unread ) {
				this.cache_unread_mail_count++;
			}
		}
	}

	/// <summary>
	/// Stores the capacity for later one-argument calls, then updates the footer.
	/// </summary>
	protected void set_footer_mail_count( int _mail_has_count, int _mail_max_count ) {
		max_mail_count = _mail_max_count;

		set_footer_mail_count( _mail_has_count );
	}

	protected void set_footer_mail_count( int _mail_has_count ) {
		// Shown as count/capacity, so 12 mails with a capacity of 50 show 12/50.
		string _visible_text = string.Format( "{0}/{1}", _mail_has_count, max_mail_count );
		footer_menu.SetSubMessage( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailCount ), _visible_text );
	}

	/// <summary>
	/// Input stays locked while the confirmation is open; No runs on_select_footer_cancel and Yes
	/// runs on_select_yes_delete_mails.
	/// </summary>
	protected void on_select_footer_delete() {
		set_state( MenuState.Window );	// フッター・コモンメニューなどの操作を禁止

		play_se_enter();

		// 破棄確認ウィンドウ表示
		ParamMessageBox _text_message = new ParamMessageBox();
		string _message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CheckMailDestroyMessage );
		_text_message.SetParameters( MessageBoxType.Selections2, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );
		_text_message.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.No ), true, on_select_footer_cancel, true );
		_text_message.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Yes ), true, on_select_yes_delete_mails, false );
		_text_message.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );
		MessageBoxManager.Instance.CreateMessageBox( _text_message );
	}

	/// <summary>
	/// If a checked mail still has a claimable attachment, a second confirmation comes before
	/// deleting; otherwise deletion happens at once.
	/// </summary>
	private void on_select_yes_delete_mails() {
		play_se_enter();

		// 添付ありメールが削除対象に含まれていたら警告表示に遷移
		if( mail_list_selector.HasCanGetItemCheckMail() ) {
			this.on_select_delete_can_get_item_mails();
		}
		else {
			this.on_delete_check_mails();
		}
	}

	/// <summary>
	/// Same No/Yes layout as the first confirmation; only Yes here reaches on_delete_check_mails.
	/// </summary>
	private void on_select_delete_can_get_item_mails() {
		// 破棄確認ウィンドウ表示
		ParamMessageBox _text_message = new ParamMessageBox();
		string _message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailDestroyHasCanGetItem );
		_text_message.SetParameters( MessageBoxType.Selections2, _message, true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );
		_text_message.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.No ), true, on_select_footer_cancel, true );
		_text_message.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Yes ), true, on_delete_check_mails, false );
		_text_message.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );
		MessageBoxManager.Instance.CreateMessageBox( _text_message );
	}

	/// <summary>
	/// Deletes the checked mails through the selector and returns to Select.
	/// </summary>
	private void on_delete_check_mails() {
		this.mail_list_selector.CheckMailDelete();
		this.set_state( MenuState.Select );
	}

	protected void on_select_footer_cancel() {
		play_se_cancel();
		set_state( MenuState.Select );
	}

	/// <summary>
	/// Applies the footer's check-all toggle to the whole list through the selector.
	/// </summary>
	protected void on_select_footer_check( bool _is_check ) {
		mail_list_selector.SetAllCheckState( _is_check );
	}

	// ----------------------------
	// IMailListSelectorNotifierI/F
	// ----------------------------
	public void OnCheckBoxChangeEvent() {
		/// メールがチェックされているかどうかでボタンの活性状態を制御
		if( current_state == MenuState.Select ) {
			// The main button follows the checked mails only in Select, so a check change while a
			// window is open does not unlock it.
			if( mail_list_selector.hasCheckedMails ) {
				footer_menu.SetMainButtonStatus( true );
			}
			else {
				footer_menu.SetMainButtonStatusDeactive();
			}
		}

		// 全て選択状態になっているかどうかでボタンの表示を制御
		bool _is_all_check = mail_list_selector.IsMatchAllCheckState( true );
		// The check-all button is usable only while unlocked mails exist, and its check mark is
		// synced with the list: cleared when the footer reports it on but not every mail is
		// checked, set when it reports off and every mail is checked.
		footer_menu.SetCheckButtonStatus( mail_list_selector.hasNotLockedMails );
		if( footer_menu.checkButtonState ) {
			if( !_is_all_check ) {
				footer_menu.SetCheckState( false );
			}
		}
		else {
			if( _is_all_check ) {
				footer_menu.SetCheckState( true );
			}
		}
	}

	/// <summary>
	/// Forwarding the unread count updates the newCount that hasNeedUpdateComm compares against the
	/// cache.
	/// </summary>
	public void OnUnreadMailChangeEvent( int _unread_count ) {
		category_object.SetNewCount( _unread_count );
	}

	public void OnChangeActiveMailWindow( bool _is_active ) {
		// ここはselect状態→window状態、window状態→select状態のみ発生
		if( _is_active ) {
			set_state( MenuState.Window );
		}
		else {
			set_state( MenuState.Select );
		}
	}

	/// <summary>
	/// During Finalize only the end of the connection matters, and it marks the menu finished.
	/// Otherwise the connection locks input, and its end refreshes the mail count from the selector
	/// before returning to Select.
	/// </summary>
	public void OnConnection( GameParameter.MailCommandType _type, bool _is_active ) {
		// finalize中はコネクションウィンドウを表示しない
		if( current_state == MenuState.Finalize ) {
			if( !_is_active ) {
				this.isFinishedMenu = true;
			}
		}
		else {
			if( _is_active ) {
				this.set_state( MenuState.ConnectionMail );
			}
			else {
				this.set_footer_mail_count( this.mail_list_selector.mailTotalCount );
				this.set_state( MenuState.Select );
			}
		}
	}
	
	/// <summary>
	/// Updates only the shown count; the capacity stays as last set.
	/// </summary>
	public void OnChangeMailCount( int _count ) {
		this.set_footer_mail_count( _count );
	}

	/// <summary>
	/// Asks the selector which of the three deadline warnings apply and shows them as one chain,
	/// with on_finished_notification_window called as each warning closes. Returns whether any
	/// warning was shown.
	/// </summary>
	protected bool show_mail_notification_message_box() {

		bool _is_notification_item_get_period_soon = this.mailListSelector.IsNotificationItemGetPeriodSoon();
		bool _is_notification_stored_mail_period_soon = this.mailListSelector.IsNotificationStoredMailPeriodSoon();
		bool _is_notification_mail_count_max_soon = this.mailListSelector.IsNotificationMailCountMaxSoon();
		bool _is_show_window = CommunityMessageBox.ShowNotification(
			_is_notification_item_get_period_soon,
			_is_notification_stored_mail_period_soon,
			_is_notification_mail_count_max_soon,
			this.on_finished_notification_window );

		if( _is_show_window ) {
			// 警告ウィンドウを表示した場合、ウィンドウ状態に移行
			set_state( MenuState.Window );
		}

		return _is_show_window;
	}

	/// <summary>
	/// Plays the enter sound on every close in the chain; only after the last warning, when
	/// _is_continue is false, does the menu return to Select.
	/// </summary>
	private void on_finished_notification_window( bool _is_continue ) {
		play_se_enter();
		if( !_is_continue ) {
			set_state( MenuState.Select );
		}
	}


	protected void play_se_enter() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}

	protected void play_se_cancel() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
	}
}




/// <summary>
/// One row of the mail list, built from either an inbox or an outbox element; the property that
/// does not match the source stays null, and the Change methods write through modifiedMail into the
/// element itself.
/// </summary>
public class MailButtonData {

	/// <summary>
	/// Admin subjects longer than this are shortened for display.
	/// </summary>
	private const int MAX_TITLE_LENGTH = 10;
	/// <summary>
	/// Storage warnings start once fewer than this many days remain.
	/// </summary>
	private const int NOTIFICATION_STORED_PERIOD_DAYS = 7;
	/// <summary>
	/// Attachment warnings start once fewer than this many days remain to claim it.
	/// </summary>
	private const int NOTIFICATION_ITEM_GET_PERIOD_DAYS = 3;

	static readonly TimeSpan NOTIFICATION_STORED_PERIOD = System.TimeSpan.FromDays( NOTIFICATION_STORED_PERIOD_DAYS );
	static readonly TimeSpan NOTIFICATION_ITEM_GET_PERIOD = System.TimeSpan.FromDays( NOTIFICATION_ITEM_GET_PERIOD_DAYS );

	/// <summary>
	/// Receive time for inbox mail and send time for outbox mail, both built from tick values on
	/// the element.
	/// </summary>
	private DateTime		date_time;

	public int mailId {
		private set;
		get;
	}

	public string dateTimeString {
		get { return date_time.ToString( @"yyyy/MM/dd HH:mm" ); }
	}

	public string Title { private set; get; }

	/// <summary>
	/// Reads and writes go to modifiedMail; without it the getter reports AlreadyRead and the
	/// setter does nothing.
	/// </summary>
	public GameParameter.MailStatus Status {
		private set {
			if( null != modifiedMail ) {
				modifiedMail.Status = value;
			}
		}
		get {
			return ( null != modifiedMail ) ? modifiedMail.Status : GameParameter.MailStatus.AlreadyRead;
		}
	}

	/// <summary>
	/// Without modifiedMail a mail counts as unlocked and lock changes are dropped.
	/// </summary>
	public bool isLocked {
		private set {
			if ( null != modifiedMail ) {
				this.modifiedMail.Protected = value;
			}
		}
		get {
			return ( null != modifiedMail ) ? modifiedMail.Protected : false;
		}
	}

	/// <summary>
	/// Claimable only for inbox mail whose attachment is present, not yet taken, and whose
	/// ItemStoredPeriod tick deadline has not passed. The setter writes ItemPopped, so
	/// ChangeItemGetStatus marks the item taken and the getter then returns false.
	/// </summary>
	public bool canGetItem {
		get {
			if( null == inboxMailElement ) { return false; }
			if( !inboxMailElement.ItemAttached ) { return false; }
			if( inboxMailElement.ItemPopped ) { return false; }
			if( inboxMailElement.ItemStoredPeriod < DateTime.Now.Ticks ) { return false; }
			return true;
		}
		private set {
			if ( null == inboxMailElement ) { return; }
			inboxMailElement.ItemPopped = value;
		}
	}

	/// <summary>
	/// Write-only; ChangeDeleteStatus uses it to flag the element as deleted.
	/// </summary>
	private bool is_deleted {
		set {
			if ( null != modifiedMail ) {
				this.modifiedMail.Deleted = value;
			}
		}
	}

	public bool isChecked { private set; get; }

	public GameParameter.MailElement	inboxMailElement { private set; get; }
	public GameParameter.OutboxMailElement outboxMailElement { private set; get; }
	public GameParameter.IModifiedMail modifiedMail { private set; get; }

	public GameParameter.MailBoxType mailBoxType { private set; get; }

	/// <summary>
	/// Admin mail shows its subject instead of a sender name, shortened past MAX_TITLE_LENGTH: a
	/// 15-character subject keeps its first 9 characters followed by the DotLine symbol.
	/// </summary>
	public MailButtonData(GameParameter.MailElement _element) {
		this.mailId = _element.MailId;
		this.modifiedMail = _element;
		this.inboxMailElement = _element;
		this.outboxMailElement = null;

		if( _element.Type == GameParameter.MailType.Admin ) {
			// 開発からくるメールは送信者名を表示しないため
			// 件名を表示
			this.Title = _element.Subject;
			if( this.Title.Length > MAX_TITLE_LENGTH ) {
				this.Title = this.Title.Substring( 0, ( MAX_TITLE_LENGTH - 1 ) ) + Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.DotLine );
			}
		}
		else {
			this.Title = _element.SenderName;
		}
		this.mailBoxType = GameParameter.MailBoxType.Inbox;

		this.date_time = new DateTime( _element.ReceiveTime );

		this.isChecked = false;
	}

	/// <summary>
	/// Outbox rows show the recipient name in full and take their date from the send time.
	/// </summary>
	public MailButtonData(GameParameter.OutboxMailElement _element) {
		this.mailId = _element.MailId;
		this.modifiedMail = _element;
		this.inboxMailElement = null;
		this.outboxMailElement = _element;

		this.Title = _element.DestinationName;
		this.mailBoxType = GameParameter.MailBoxType.Outbox;

		this.date_time = new DateTime( _element.SendTime );
		this.isChecked = false;
	}

	/// <summary>
	/// チェックボックスのトグルイベント
	/// </summary>
	public void OnCheckToggle() {
		// Toggling ignores the lock, unlike SetCheckState.
		this.isChecked = !( this.isChecked );
	}

	/// <summary>
	/// チェックボックスの状態を設定
	/// </summary>
	/// <param name="_is_check"></param>
	public void SetCheckState( bool _is_check ) {
		// A locked mail can be unchecked but never checked through this method.
		if ( _is_check && this.isLocked ) {
			// ロック中は、チェック状態にならない
			return;
		}
		this.isChecked = _is_check;
	}

	/**
	* ステータスの更新
	*/
	public void ChangeStatus( GameParameter.MailStatus _status ) {
        Status = _status;
	}

	/**
	* ロック状態の更新
	*/
	public void ChangeLockStatus( bool _is_locked ) {
		isLocked = _is_locked;
	}

	/**
	* 削除状態の更新
	*/
	public void ChangeDeleteStatus() {
		is_deleted = true;
	}

	/**
	 * アイテム受取状況の更新
	 */
	public void ChangeItemGetStatus() {
		canGetItem = true;
	}

	/// 保管期限間近チェック
	public bool IsNotificationStoredPeriodSoon() {

		// Locked mails never warn, and neither do outbox mails.
		if( this.isLocked ) {
			return false;
		}

		if( this.mailBoxType == GameParameter.MailBoxType.Inbox ) {
			if( null == inboxMailElement ) {
				return false;
			}
			TimeSpan _stored_period;
			// The storage length depends on admin or player mail and on whether it is still
			// Unread; all four day counts come from GameParameter.MailParameter.
			if( this.inboxMailElement.Type == GameParameter.MailType.Admin ) {
				// メンテナンスお知らせの場合（開発からくるメールの場合）、保管期間が独自設定されているために、そちらを参照。
				if( this.Status == GameParameter.MailStatus.Unread ) {
					_stored_period = System.TimeSpan.FromDays( GameParameter.MailParameter.InboxUnreadAccountMailStoredDays );
				}
				else {
					_stored_period = System.TimeSpan.FromDays( GameParameter.MailParameter.InboxAlreadyReadAccountMailStoredDays );
				}
			}
			else {
				// 通常メール
				if( this.Status == GameParameter.MailStatus.Unread ) {
					_stored_period = System.TimeSpan.FromDays( GameParameter.MailParameter.InboxUnreadPlayerMailStoredDays );
				}
				else {
					_stored_period = System.TimeSpan.FromDays( GameParameter.MailParameter.InboxAlreadyReadPlayerMailStoredDays );
				}
			}

			// Remaining time is the storage length minus the time since receipt: with a 30-day
			// length and mail received 25 days ago, 5 days remain, under 7, so it warns. A mail
			// already past its limit also warns, since the remainder is negative.
			if( ( _stored_period - ( DateTime.Now - this.date_time ) ) >= NOTIFICATION_STORED_PERIOD ) {
				// 期限まで7日以上
				return false;
			}
		}
		else {
			return false;
		}

		return true;
	}

	/// 添付パーツ受取可能期限間際チェック
	public bool IsNotificationItemGetPeriodSoon() {
		// Only an unclaimed attachment on inbox mail can warn.
		if( null == inboxMailElement ) { return false; }
		if( !inboxMailElement.ItemAttached ) { return false; }
		if( inboxMailElement.ItemPopped ) { return false; }

		// 添付パーツが受取可能かどうか
		DateTime _item_get_period_end = new DateTime( inboxMailElement.ItemStoredPeriod );
		// An attachment whose deadline has already passed does not warn.
		if( _item_get_period_end < DateTime.Now ) { return false; }

		// 添付パーツの受取可能期限終了までの期間
		TimeSpan _period = ( _item_get_period_end - DateTime.Now );
		// Warns when under 3 days remain: an end 2 days away warns, one 4 days away does not.
		if( _period >= NOTIFICATION_ITEM_GET_PERIOD ) { return false; }

		return true;
	}

}
