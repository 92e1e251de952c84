/*
 * Runs the outbox screen of the mail menu. Show sets up the footer with a delete button, a check
 * button and a mail count, then fills the list either from cached outbox data or by requesting it.
 * ListUpdate always requests it again. When the response arrives, the mails go to the list
 * selector and then the footer is refreshed.
 */
using UnityEngine;
using WordsAndText;
using Geo.Common;
using Geo.Common.Packet;




/// <summary>メール送信箱メニュー</summary>
public class MailOutBoxMenu : MailBoxMenuBase
{
	/// <summary>コンストラクタ</summary>
	public MailOutBoxMenu( MailListSelector _mail_list_selector , CommunityFooterMenu _footer_menu , ICommunityCategoryObject _category_object , ICommunityMenuStateNotifier _menu_state_notifier ) : base( _mail_list_selector , _footer_menu , _category_object , _menu_state_notifier )
	{
	}
	
	/// <summary>表示</summary>
	public override void Show( bool _use_cache_data )
	{
		base.Show( _use_cache_data ) ;
		
		footerMenu.Initialize( CommunityFooterMenu.ButtonType.One , true ) ;
		footerMenu.SetMainButtonParameter( CommunityFooterMenu.ButtonType.One , Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Delete ) , on_select_footer_delete , false ) ;
		footerMenu.SetMainMessage(Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.DoCheckMail )) ;
		footerMenu.SetCheckButtonParameter( on_select_footer_check , false ) ;
		// Shows a count of zero until the list arrives; set_mail_elements replaces it with the
		// selector's real total.
		set_footer_mail_count( 0 , 50 ) ;
		
		if( _use_cache_data == true )
		{
			set_mail_list_cache_data( GameParameter.MailBoxType.Outbox ) ;
		}
		else
		{
			request_mail_outbox_list() ;
		}
	}
	
	/// <summary>リスト表示を更新</summary>
	public override void ListUpdate()
	{
		base.ListUpdate() ;
		
		request_mail_outbox_list() ;
	}
	
	/// <summary>終了</summary>
	public override void FinalizeMenu()
	{
		base.FinalizeMenu() ;
	}
	
	/// <summary>受信したメールリストを設定</summary>
	private void set_mail_elements( GameParameter.OutboxMailElement[] _mail_elements )
	{
		mailListSelector.ShowMailOutbox( _mail_elements ) ;
		
		set_caceh_mail_box_data() ;
		
		set_footer_mail_count( mailListSelector.mailTotalCount ) ;
		
		// The check button is enabled only when at least one mail is not locked; otherwise it is
		// shown as inactive.
		if( mailListSelector.hasNotLockedMails == true )
		{
			footerMenu.SetCheckButtonStatus( true ) ;
		}
		else
		{
			footerMenu.SetCheckButtonStatusDeactive() ;
		}
		
		// The menu enters the Select state only if no notification message box was shown;
		// otherwise the state is left unchanged.
		bool is_mail_term_message = show_mail_notification_message_box() ;
		if( is_mail_term_message == false )
		{
			set_state( MailBoxMenuBase.MenuState.Select ) ;
		}
	}
	
	//----------------------------------------------------.
	//	通信系.
	//----------------------------------------------------.
	
	/// <summary>送信箱リストを通信で取得する</summary>
	private void request_mail_outbox_list()
	{
		bool result = SingletonDeletable<MailCommManager>.Instance.MailOutBoxRequest( on_received_mail_outbox_list ) ;
		// If the request could not be started, the state is not changed.
		if( result == true )
		{
			// 通信状態へ移行.
			set_state( MailBoxMenuBase.MenuState.ConnectionMail ) ;
		}
	}
	
	/// <summary>送信箱リストを受信した.</summary>
	private void on_received_mail_outbox_list( Geo.Common.Packet.MailRes _res_packet )
	{
		// A null packet, an unparsable packet or a non-success result returns silently, so the
		// menu stays in the ConnectionMail state.
		if( _res_packet == null )
		{
			return ;
		}
		
		MailOutboxRes mail_packet = _res_packet.CreateMailPacket<MailOutboxRes>() ;
		if( mail_packet == null )
		{
			return ;
		}
		
		if( mail_packet.Result != MailOutboxRes.ResultCode.Success )
		{
			return ;
		}
		
		set_mail_elements( mail_packet.GetMails() ) ;
	}
	
}
