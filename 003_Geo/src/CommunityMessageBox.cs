/*
 * Builds and shows the community screen's modal message boxes for mail-attachment results, mailbox
 * warnings and friend-request outcomes, turning server result codes and flags into localized text
 * from TextDataManager. Every box comes from one of two private factories, a one-button Close box
 * or a two-button box, and is handed to MessageBoxManager. When several messages apply, their
 * parameters go into a shared queue and only the first is shown. Each box's close callback
 * dequeues and shows the next one, then tells the caller's FinishCallback whether another box
 * followed, so a chain ends with a false report.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MailElement = Geo.Common.GameParameter.MailElement;
using MailType = Geo.Common.GameParameter.MailType;
using GetMailGoodsRes = Geo.Common.Packet.GetMailGoodsRes;
using MenuTextID = WordsAndText.MenuTextID;
using ErrorTextID = WordsAndText.ErrorTextID;
using ChoiceTextID = WordsAndText.ChoiceTextID;

public static class CommunityMessageBox {

	/// <summary>
	/// Called as a chained box closes: true means another box from the same queue has just been
	/// shown, false means the chain, or the single error box, is over.
	/// </summary>
	public delegate void FinishCallback( bool is_continue );

	/// <summary>
	/// Returns false for a null packet, and for a success result with no recognized goods flag,
	/// since the queue is then empty; an error result returns true even if its box could not be
	/// created. Goods is a bit set, so one packet can queue up to three boxes, in the order item,
	/// credit, virtual money. Example: Item and VirtualMoney set with ItemInventory Bag queues the
	/// bag text then the virtual-money text; closing the first shows the second and reports true,
	/// closing the second reports false.
	/// </summary>
	public static bool ShowMailItemGetFinish( GetMailGoodsRes _packet, bool _is_multiple, FinishCallback _finish_callback ) {
		if( null == _packet ) {
			return false;
		}
		if( _packet.Result != GetMailGoodsRes.ResultCode.Success ) {
			show_mail_get_item_error( _packet.Result, _finish_callback );
			return true;
		}

		// Every close lambda below captures this same queue object, so each closing box pulls the
		// next remaining entry from it.
		Queue<ParamMessageBox> _param_queue = new Queue<ParamMessageBox>();
		List<string> _text_queue = new List<string>();
		if ( ( _packet.Goods & GameParameter.MailGoodsType.Item ) == GameParameter.MailGoodsType.Item ) {
			// The item text depends on where the item was placed; an inventory other than Bag or
			// Garage adds no message for the item.
			if ( _packet.ItemInventory == GameParameter.InventoryType.Bag ) {
				_text_queue.Add( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailGotItemToBag ) );
			}
			else if ( _packet.ItemInventory == GameParameter.InventoryType.Garage ) {
				_text_queue.Add( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailGotItemToGarage ) );
			}
		}
		if ( ( _packet.Goods & GameParameter.MailGoodsType.TaldavexCredit ) == GameParameter.MailGoodsType.TaldavexCredit ) {
			_text_queue.Add( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailGotFc ) );
		}
		if ( ( _packet.Goods & GameParameter.MailGoodsType.VirtualMoney ) == GameParameter.MailGoodsType.VirtualMoney ) {
			_text_queue.Add( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailGotVirtualMoney ) );
		}
		string _button_text = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close );
		for( int i = 0; i < _text_queue.Count; i++ ) {
			// The caller's callback is not run here; it runs from on_finish_item_get as each box
			// closes, after the next box, if any, has been shown.
			_param_queue.Enqueue( create_one_select_message_parameter( _text_queue[ i ], _button_text, () => on_finish_item_get( _param_queue, _finish_callback ) ) );
		}
		return show_message_box_queue( _param_queue );
	}

	/// <summary>
	/// Maps a failed result code to its text and shows one Close box whose close always reports
	/// false, since nothing follows an error. FullStorage and NoSuchGoods have their own texts;
	/// UnknownError and any unlisted code share the generic error text. Returns true when
	/// MessageBoxManager gives back an id other than -1.
	/// </summary>
	private static bool show_mail_get_item_error( GetMailGoodsRes.ResultCode _resule_code, FinishCallback _finish_callback ) {
		string _message = string.Empty;
		switch( _resule_code ) {
		case GetMailGoodsRes.ResultCode.FullStorage:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ItemGetFullStorageMessage );
			break;
		case GetMailGoodsRes.ResultCode.NoSuchGoods:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailGetItemPeriodOverMessage );
			break;
		case GetMailGoodsRes.ResultCode.UnknownError:
		default:
			_message = Singleton<TextDataManager>.Instance.GetErrorText( ErrorTextID.Unknown );
			break;
		}
		ParamMessageBox _param = create_one_select_message_parameter(
			_message,
			Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close ),
			() => _finish_callback( false )
		);
		return -1 != MessageBoxManager.Instance.CreateMessageBox( _param );
	}

	/// <summary>
	/// Shows the warnings in a fixed order, attachment deadline, storage deadline, then mailbox
	/// nearly full, chained like ShowMailItemGetFinish. With no flag set it shows nothing, returns
	/// false and never calls the callback, so the caller must handle that case itself.
	/// </summary>
	public static bool ShowNotification( bool _item_get_period_soon, bool _mail_stored_period_soon, bool _mail_stored_max_soon, FinishCallback _finish_callback ) {
		var _param_queue = new Queue<ParamMessageBox>();
		var _text_queue = new List<string>();
		if( _item_get_period_soon ) {
			_text_queue.Add( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailGetItemPeriodSoonMessage ) );
		}
		if( _mail_stored_period_soon ) {
			_text_queue.Add( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailStoredPeriodSoonMessage ) );
		}
		if( _mail_stored_max_soon ) {
			_text_queue.Add( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.MailBoxMasSoonMessage ) );
		}
		string _button_text = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close );
		for( int i = 0; i < _text_queue.Count; i++ ) {
			_param_queue.Enqueue( create_one_select_message_parameter( _text_queue[ i ], _button_text, () => on_finish_item_get( _param_queue, _finish_callback ) ) );
		}
		return show_message_box_queue( _param_queue );
	}

	/// <summary>
	/// Asks whether to accept a friend request, passing the player name as the single format
	/// argument to the localized template. Yes and No each run their own callback, and the returned
	/// box id is not checked.
	/// </summary>
	public static void ShowFriendRequest(
		string _player_name,
		GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_yes,
		GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_no
	) {
		string _message = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RequestFriendMessage ), _player_name );
		string _button_name_yes = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Yes );
		string _button_name_no = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.No );

		ParamMessageBox _param = create_two_select_message_parameter( _message, _button_name_yes, _finish_callback_yes, _button_name_no, _finish_callback_no );
		MessageBoxManager.Instance.CreateMessageBox( _param );

	}
	/// <summary>
	/// Reports the result of sending a friend request in a Close box: six known codes have their
	/// own texts, UnknownError and any other code fall back to the generic error, and the callback
	/// runs when the box closes.
	/// </summary>
	public static void ShowReceiveFrinedRequest( GameParameter.RequestFriendResultCode _result_code, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback ) {
		string _message = string.Empty;
		switch( _result_code ) {
		case GameParameter.RequestFriendResultCode.Success:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RequestFriendSuccessMessage );
			break;
		case GameParameter.RequestFriendResultCode.Blacklisted:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RequestFrinedBlockMessage );
			break;
		case GameParameter.RequestFriendResultCode.DenyFriendRequest:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RequestFriendDenyMessage );
			break;
		case GameParameter.RequestFriendResultCode.FullFriendList:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RequestFriendFullMessage );
			break;
		case GameParameter.RequestFriendResultCode.AlreadyFriend:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RequestFriendAlreadyFriendMessage );
			break;
		case GameParameter.RequestFriendResultCode.RequestAlready:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RequestFriendAlreadyMessage );
			break;
		case GameParameter.RequestFriendResultCode.UnknownError:
		default:
			_message = Singleton<TextDataManager>.Instance.GetErrorText( ErrorTextID.Unknown );
			break;
		}
		string _button_text = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close );

		ParamMessageBox _param = create_one_select_message_parameter( _message, _button_text, _finish_callback );
		MessageBoxManager.Instance.CreateMessageBox( _param );
	}

	/// <summary>
	/// For Success the text depends on whether the response type is Allow or anything else, and
	/// only these two texts receive the player name; the error texts are used as loaded.
	/// </summary>
	public static void ShowReceiveResponseFriendRequest( string _player_name, GameParameter.ResponseFriendResultCode _result_code, GameParameter.FriendRequestResponseType _type, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback ) {
		string _message = string.Empty;
		switch( _result_code ) { 
		case GameParameter.ResponseFriendResultCode.Success:
			if( _type == GameParameter.FriendRequestResponseType.Allow ) {
				_message = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResponseFriendAllowMessage ), _player_name );
			}
			else {
				_message = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResponseFriendDenyMessage ), _player_name );
			}
			break;
		case GameParameter.ResponseFriendResultCode.NoSuchPlayer:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResponseFriendNoSuchPlayerMessage );
			break;
		case GameParameter.ResponseFriendResultCode.NoSuchMail:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResponseFriendNoSuchMailMessage );
			break;
		case GameParameter.ResponseFriendResultCode.FullFriend:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResponseFriendFullMessage );
			break;
		case GameParameter.ResponseFriendResultCode.AlreadlyFriend:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResponseFriendAlreadly );
			break;
		case GameParameter.ResponseFriendResultCode.UnknownError:
		default:
			_message = Singleton<TextDataManager>.Instance.GetErrorText( ErrorTextID.Unknown );
			break;
		}
		string _button_text = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close );

		ParamMessageBox _param = create_one_select_message_parameter( _message, _button_text, _finish_callback );
		MessageBoxManager.Instance.CreateMessageBox( _param );
	}

	/// <summary>
	/// Success and NoSuchFriend have their own texts; every other code shows the generic error.
	/// </summary>
	public static void ShowReceivedRemoveFriend( Geo.Common.Packet.RemoveFriendRes.ResultCode _result, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback ) {
		string _message = string.Empty;
		switch( _result ) {
		case Geo.Common.Packet.RemoveFriendRes.ResultCode.Success:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RemoveFriendSuccessMessage );
			break;
		case Geo.Common.Packet.RemoveFriendRes.ResultCode.NoSuchFriend:
			_message = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.RemoveFriendNoSuchMessage );
			break;
		case Geo.Common.Packet.RemoveFriendRes.ResultCode.UnknownError:
		default:
			_message = Singleton<TextDataManager>.Instance.GetErrorText( ErrorTextID.Unknown );
			break;
		}

		string _button_text = Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close );
		ParamMessageBox _param = create_one_select_message_parameter( _message, _button_text, _finish_callback );
		MessageBoxManager.Instance.CreateMessageBox( _param );
	}

	/// <summary>
	/// Shows the next queued box before calling back, so the callback sees true while boxes remain
	/// and false after the last one closes. A null callback is skipped.
	/// </summary>
	private static void on_finish_item_get( Queue<ParamMessageBox> _param_queue, FinishCallback _finish_callback ) {
		bool _result = show_message_box_queue( _param_queue );
		if( null != _finish_callback ) {
			_finish_callback( _result );
		}
	}

	/// <summary>
	/// Shows only the head of the queue and removes it; an empty queue shows nothing and returns
	/// false, which is how a chain stops.
	/// </summary>
	private static bool show_message_box_queue( Queue<ParamMessageBox> _param_queue ) {
		if( _param_queue.Count <= 0 ) {
			return false;
		}

		MessageBoxManager.Instance.CreateMessageBox( _param_queue.Dequeue() );
		return true;
	}

	/// <summary>
	/// One Close-style button with centered text and MIDDLE alpha strength; the same settings are
	/// used for every single-button box in this class.
	/// </summary>
	private static ParamMessageBox create_one_select_message_parameter( string _message, string _button_name, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback ) {
		ParamMessageBox _param = new ParamMessageBox();
		_param.SetParameters(
			MessageBoxType.Selections1,
			_message,
			true,
			ParamMessageBox.AlphaStrength.MIDDLE,
			TextAnchor.MiddleCenter
		);
		_param.AddButtonParamater(
			_button_name,
			true,
			_finish_callback ,
			true  //アイテム情報が書いてある事を考慮し、キャンセル押下時も発火させる
		);
		_param.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );
		return _param;
	}

	/// <summary>
	/// The cancel button is added before the OK button and is the one flagged true in the last
	/// argument, the same No-then-Yes order used by the delete confirmations in MailBoxMenuBase.
	/// </summary>
	private static ParamMessageBox create_two_select_message_parameter(
		string _message,
		string _button_name_ok, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_ok,
		string _button_name_cancel, GeneralWindowButtonManager.OnGeneralWindowButton _finish_callback_cancel
	 ) {
		ParamMessageBox _param = new ParamMessageBox();
		_param.SetParameters(
			MessageBoxType.Selections2,
			_message,
			true,
			ParamMessageBox.AlphaStrength.MIDDLE,
			TextAnchor.MiddleCenter
		);
		_param.AddButtonParamater(
			_button_name_cancel,
			true,
			_finish_callback_cancel,
			true  //アイテム情報が書いてある事を考慮し、キャンセル押下時も発火させる
		);
		_param.AddButtonParamater(
			_button_name_ok,
			true,
			_finish_callback_ok,
			false
		);
		_param.SetOverwrite( ParamMessageBox.OverwriteMode.Enable );
		return _param;
	}
}
