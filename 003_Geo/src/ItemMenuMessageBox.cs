/*
 * Builds two-choice confirmation boxes for using, destroying and bag extension. Each public method
 * formats a menu text with its values and passes it to show_message_box, which adds No and Yes
 * buttons with sounds and creates the box through MessageBoxManager. The Yes action is kept in a
 * single field, so only the action of the most recently shown box runs.
 */
using UnityEngine;
using System;
using Geo.Common.GameParameter;
using Geo.Common.Payment;
using Geo.Common.Packet;

using WordsAndText;
public class ItemMenuMessageBox : SingletonMonoBehaviour<ItemMenuMessageBox>
{
	enum MessageType
	{
		ItemUse,		// アイテム使用
		ItemDestroy,	// アイテム廃棄
		ItemEquip,		// 装備変更

		Extend,			// バッグ拡張

	}

	/// <summary>
	/// Overwritten by every show_message_box call; callback_ok_button runs whatever was stored
	/// last.
	/// </summary>
	Action action_ok;


	TextDataManager text_data_manager
	{
		get { return Singleton<TextDataManager>.Instance; }
	}


	/// <summary>
	/// 破棄確認
	/// </summary>
	/// <param name="_item_name">アイテム名</param>
	/// <param name="_amount">個数</param>
	/// <param name="_action_ok">OKアクション</param>
	/// <param name="_action_cancel">Cancelアクション</param>
	public void ShowDestroyMessage( string _item_name , int _amount, Action _action_ok, Action _action_cancel )
	{
		// The destroy text gets the item name as the first argument and the amount as the second.
		string _message = string.Format( message( MessageType.ItemDestroy ), _item_name, _amount );
		show_message_box( _message, _action_ok, _action_cancel );
	}

	/// <summary>
	/// 使用
	/// </summary>
	/// <param name="_item_name">アイテム名</param>
	/// <param name="_action_ok">OKアクション</param>
	/// <param name="_action_cancel">Cancelアクション</param>
	public void ShowItemUseMessage( string _item_name, Action _action_ok, Action _action_cancel )
	{
		string _message = string.Format(message( MessageType.ItemUse ), _item_name);
		show_message_box( _message, _action_ok, _action_cancel );
	}

	/// <summary>
	/// バッグ拡張確認
	/// </summary>
	/// <param name="_action_ok">OKアクション</param>
	/// <param name="_action_cancel">Cancelアクション</param>
	public void ShowExtendMessage(Action _action_ok, Action _action_cancel)
	{	// 個数情報
		int _own_money = Singleton<AccountManager>.Instance.virtualMoney;
		int _current_bag_max = SingletonDeletable< InventoryDataManager >.Instance.InventoryMaxCount( InventoryType.Bag );

		// メッセージ設定
		string _message = string.Format( message( MessageType.Extend ) , _current_bag_max , _current_bag_max + 1, 1, _own_money );
		show_message_box(_message, _action_ok, _action_cancel);
	}



	void show_message_box(string _message, Action _action_ok, Action _action_cancel)
	{	// ボックス生成
		ParamMessageBox param_messagebox = new ParamMessageBox();
		MessageBoxType type = MessageBoxType.Selections2;

		param_messagebox.SetParameters( type, _message , true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter );
		// The No button plays the cancel sound and then runs the cancel action only when one was
		// given.
		param_messagebox.AddButtonParamater( text_data_manager.GetChoiceText(ChoiceTextID.No), true, () =>
		{
			play_se_cancel();
			if(_action_cancel != null) { _action_cancel(); }
		} , true);

		param_messagebox.AddButtonParamater( text_data_manager.GetChoiceText(ChoiceTextID.Yes) , true, callback_ok_button , false);
		
		// Delegate combination puts the enter sound first; with a null _action_ok only the sound
		// plays.
		action_ok = play_se_enter + _action_ok;		// SE連結

		MessageBoxManager.Instance.CreateMessageBox( param_messagebox );
	}


	void callback_ok_button()
	{
		if( action_ok != null )
		{
			action_ok();
		}
	}



	/// <summary>
	/// ItemEquip has no case here and falls to default.
	/// </summary>
	string message( MessageType _type )
	{
		string _message = string.Empty;

		switch( _type )
		{
		case MessageType.Extend:
			_message = text_data_manager.GetMenuTextData(MenuTextID.ExtendMessage);
			break;
		case MessageType.ItemDestroy:
			_message = text_data_manager.GetMenuTextData(MenuTextID.DestroyMessage);
			break;
		case MessageType.ItemUse:
			_message = text_data_manager.GetMenuTextData(MenuTextID.ItemUseMessage);
			break;
		default:
			break;
		}

		return _message;
	}

	void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
	void play_se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
	}
}
