/*
 * Builds and reacts to the modal dialogs of the character-select screen. ShowMessageBox turns a
 * MessageMenu into a one- or two-button box with text from create_message and records it in
 * msg_menu. The button callbacks read msg_menu to pick the follow-up, then reset it to NONE.
 * Follow-up dialogs are queued in msg_next by SetNextMsg or ok_btn_callback, and Update opens them
 * only once MessageBoxManager reports no box awake. The deletion confirmations step from DELETE
 * through DELETE1, DELETE2 and DELETE3 to DELETE_WAIT, and DELETE_LAST's OK switches
 * CharaSelectManager into DELETE_PLAYER.
 */
using UnityEngine;

public class CharaSelectMessageBox {

	// メッセージメニュー.
	public enum MessageMenu{
		SELECT,
		DELETE,
		DELETE1,
		DELETE2,
		DELETE3,
		DELETE_WAIT,
		DELETE_LAST,
		DELETE_END,
		LOCK_OK,
		LOCK_NG,
		LOCK_OK_END,
		TITLE,
		ERROR_ON_TITLE,
		NONE,
	};

	/// <summary>
	/// The box currently open, read by the button callbacks. NONE means no box from this class is
	/// awaiting an answer.
	/// </summary>
	MessageMenu msg_menu;
	/// <summary>
	/// The single pending box; a later SetNextMsg replaces an earlier unshown one.
	/// </summary>
	MessageMenu msg_next;
	CharaSelectEvent select_event;

	public CharaSelectMessageBox( CharaSelectEvent _select_event ){
		select_event = _select_event;
	}

	public  TextDataManager text_data_manager{
		get{
			return TextDataManager.Instance;
		}
	}

	//初期化
	public void Init () {
		//今表示しているメッセージメニュー.
		msg_menu = MessageMenu.NONE;

		//次のメッセージボックス表示アニメが終わったらメッセージメニューを表示.
		msg_next = MessageMenu.NONE;
	}

	// 更新
	public void Update () {
		// Waiting for isAwake to clear keeps a new box from opening while the previous one is
		// still up.
		if( msg_next != MessageMenu.NONE && false == MessageBoxManager.Instance.isAwake ){
			ShowMessageBox( msg_next );
			msg_next = MessageMenu.NONE;
		}
	}

	//メッセージボックス表示.
	public void ShowMessageBox( MessageMenu _menu ){
		// The sound plays before the menu is checked, so it also plays for menus that end up
		// showing nothing.
		SoundManager.Instance.PlaySE(SoundManager.SE_SYS_WINDOW1, 0, false, Vector3.zero);

		ParamMessageBox param_win = new ParamMessageBox ();
		// メッセージ作成.
		string str = create_message( _menu );
		// Single-button is the starting type, and the switch below sets the real one. Menus with
		// no case here, such as NONE, return without a box and leave msg_menu unchanged.
		MessageBoxType win_type = MessageBoxType.Selections1;
		//詳細情報フラグ等をセットする.
		switch (_menu) {
		//キャラ選択確認.
		case MessageMenu.SELECT:
			win_type = MessageBoxType.Selections2;
			break;
		//キャラ削除確認.
		case MessageMenu.DELETE:
			win_type = MessageBoxType.Selections2;
			break;
		//キャラ削除2回目確認.
		case MessageMenu.DELETE1:
			win_type = MessageBoxType.Selections2;
			break;
		//キャラ削除3回目確認.
		case MessageMenu.DELETE2:
			win_type = MessageBoxType.Selections2;
			break;
		//キャラ削除4回目確認.
		case MessageMenu.DELETE3:
			win_type = MessageBoxType.Selections2;
			break;
		//キャラ削除準備中.
		case MessageMenu.DELETE_WAIT:
			win_type = MessageBoxType.Selections1;
			// DELETE_WAIT builds its own box with only a Discontinue button wired to the cancel
			// callback. It puts the event into CHARA_DELETE_WAIT, restarts the delete timer, and
			// returns early so no second button set is added below.
			param_win.SetParameters(win_type, str, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
			param_win.AddButtonParamater(text_data_manager.GetChoiceText(WordsAndText.ChoiceTextID.Discontinue), true, new GeneralWindowButtonManager.OnGeneralWindowButton(this.cancel_btn_callback), false);
			MessageBoxManager.Instance.CreateMessageBox(param_win);
			msg_menu = _menu;
			//キャラ削除待ちセット.
			select_event.SetMenuState (CharaSelectEvent.MenuState.CHARA_DELETE_WAIT);
			select_event.InitDeleteTime ();
			return;
		//キャラ削除最終確認.
		case MessageMenu.DELETE_LAST:
			win_type = MessageBoxType.Selections2;
			break;
		//キャラ削除完了確認.
		case MessageMenu.DELETE_END:
			win_type = MessageBoxType.Selections1;
			break;
		//セールス枠解放確認.
		case MessageMenu.LOCK_OK:
			win_type = MessageBoxType.Selections2;
			break;
		//セールス枠解放完了.
		case MessageMenu.LOCK_OK_END:
			win_type = MessageBoxType.Selections1;
			break;
		//セールス枠解放失敗.
		case MessageMenu.LOCK_NG:
			win_type = MessageBoxType.Selections2;
			break;
		//タイトルへ戻る確認.
		case MessageMenu.TITLE:
			win_type = MessageBoxType.Selections2;
			break;
		//課金エラー時・データ取得できなかった時にOKを押すとタイトルに戻る.
		case MessageMenu.ERROR_ON_TITLE:
			win_type = MessageBoxType.Selections1;
		break;
		//処理をしない
		default:
			return;
		}

		// A single-button box gets Close bound to the OK callback. A two-button box gets No bound
		// to cancel, followed by Yes bound to OK.
		switch (win_type) {
		case MessageBoxType.Selections1:
			{
				param_win.SetParameters(win_type, str, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
				param_win.AddButtonParamater(text_data_manager.GetChoiceText(WordsAndText.ChoiceTextID.Close), true, new GeneralWindowButtonManager.OnGeneralWindowButton(this.ok_btn_callback), true);
				break;
			}
		case MessageBoxType.Selections2:
			{
				param_win.SetParameters(win_type, str, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
				param_win.AddButtonParamater(text_data_manager.GetChoiceText(WordsAndText.ChoiceTextID.No), true, new GeneralWindowButtonManager.OnGeneralWindowButton(this.cancel_btn_callback), true);
				param_win.AddButtonParamater(text_data_manager.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, new GeneralWindowButtonManager.OnGeneralWindowButton(this.ok_btn_callback), false);
				break;
			}
		default:
			break;
		}
		MessageBoxManager.Instance.CreateMessageBox(param_win);
		msg_menu = _menu;
	}

	// 文章作成.
	private string create_message( MessageMenu _menu ){
		// Menus without a case, such as NONE, return this empty string.
		string str_msg = string.Empty;
		switch (_menu) {
		//キャラ選択確認.
		case MessageMenu.SELECT:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgSelectChara);
			break;
		//キャラ削除確認.
		case MessageMenu.DELETE:
			// 「%1(%2)を削除してよろしいですか？」
			str_msg = string.Format(
							text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgDeleteChara),
							SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.Name,
							SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.GetStatus(CharaParam.Status.LV)
						);
			break;
		//キャラ削除2回目確認.
		case MessageMenu.DELETE1:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgDeleteChara1);
			break;
		//キャラ削除3回目確認.
		case MessageMenu.DELETE2:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgDeleteChara2);
			break;
		//キャラ削除4回目確認.
		case MessageMenu.DELETE3:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgDeleteChara3);
			break;
		//キャラ削除待ち.
		case MessageMenu.DELETE_WAIT:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgDeleteingChara ) +
					  "\n" + string.Format( text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_WaitDeleteSecond) , 10.ToString());
			break;
		//キャラ削除最終確認.
		case MessageMenu.DELETE_LAST:
			// 「%1(%2)を削除してよろしいですか？」
			str_msg = string.Format( text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgDeleteCharaLastTop) , SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.Name);
			break;
		//キャラ削除終了.
		case MessageMenu.DELETE_END:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgDeleteCharaEnd);
			break;
		//ロック解除確認.
		case MessageMenu.LOCK_OK:
			// 「キャラを登録できる枠が%1個から%2個に変更されます。変更に必要なオーブは%3です。よろしいですか?」
			str_msg = string.Format( text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgExtendSlot) ,
									Singleton<AccountManager>.Instance.charaSlotCnt,
									Singleton<AccountManager>.Instance.charaSlotCnt + 1,
									SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.charaSlotExtendNeedVirtualMoney );
			// With charaSlotCnt 3, the LOCK_OK text above reads from 3 slots to 4, and the price
			// comes from the manager's product controller.
			break;
		//ロック解除完了.
		case MessageMenu.LOCK_OK_END:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgExtendSlotEnd);
			break;
		//ロック解除失敗.
		case MessageMenu.LOCK_NG:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_MsgExtendSlotNg);
			break;
		//タイトルへ戻る確認.
		case MessageMenu.TITLE:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.SubMenuText_DoLogout);
			break;
		//課金エラー時・データ取得できなかった時
		case MessageMenu.ERROR_ON_TITLE:
			str_msg = text_data_manager.GetMenuTextData(WordsAndText.MenuTextID.RetryErrorMessage);
			break;
		}

		return str_msg;
	}

	/*
	 * 
	 * ここから各種ボタン.
	 * 
	 */
	// OKボタン.
	void ok_btn_callback(){
		// SELECT has no action here. Every path ends by clearing msg_menu, so a second press finds
		// NONE and does nothing.
		switch (msg_menu) {
		//キャラ選択確認.
		case MessageMenu.SELECT:
			{
				break;
			}
		//キャラ削除確認.
		case MessageMenu.DELETE:
			{
				msg_next = MessageMenu.DELETE1;
				break;
			}
		//キャラ削除2回目確認.
		case MessageMenu.DELETE1:
			{
				msg_next = MessageMenu.DELETE2;
				break;
			}
		//キャラ削除3回目確認.
		case MessageMenu.DELETE2:
			{
				msg_next = MessageMenu.DELETE3;
				break;
			}
		//キャラ削除4回目確認.
		case MessageMenu.DELETE3:
			{
				msg_next = MessageMenu.DELETE_WAIT;
				break;
			}
		//キャラ削除最終確認.
		case MessageMenu.DELETE_LAST:
			{
				// Only the last confirmation starts the server delete; the earlier ones just queue
				// the next question.
				SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.ChangeState(CharaSelectManager.CharaSelectState.DELETE_PLAYER );
				break;
			}
		//キャラ削除終了.
		case MessageMenu.DELETE_END:
			{
				select_event.RunEvent( false );
				break;
			}
		//ロック解除確認.
		case MessageMenu.LOCK_OK:
			{
				SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.ChangeState(CharaSelectManager.CharaSelectState.SLOT_EXTEND_PURCHASE );
				break;
			}
		//ロック解除完了.
		case MessageMenu.LOCK_OK_END:
			{
				select_event.RunEvent( false );
				break;
			}
		//ロック解除失敗.
		case MessageMenu.LOCK_NG:
			{
                // The event ends only when the orb-purchase webview reports back, not when this
                // button is pressed.
                SingletonMonoBehaviour<OrbShopManager>.Instance.OpenOrbPurchaseWebviewWindow(() =>
                {
                    select_event.RunEvent(false);
                });

                break;
			}
		//タイトルへ戻る.
		case MessageMenu.TITLE:
			{
				select_event.OnGoToTitle();
				break;
			}
		case MessageMenu.ERROR_ON_TITLE:
			{
				select_event.OnGoToTitle();
				break;
			}
		//処理をしない
		default:
			break;
		}
		msg_menu = MessageMenu.NONE;

		SoundManager.Instance.PlaySE(SoundManager.SE_SYS_ENTER1, 0, false, Vector3.zero);
	}

	// キャンセルボタン.
	void cancel_btn_callback(){
		// Only LOCK_OK and LOCK_NG end the event on cancel. Every cancel resets the menu state to
		// NONE, which also leaves CHARA_DELETE_WAIT when Discontinue is pressed.
		switch (msg_menu) {
		//ロック解除確認.
		case MessageMenu.LOCK_OK:
		//ロック解除失敗.
		case MessageMenu.LOCK_NG:
			{
				select_event.RunEvent( false );
				break;
			}
		//処理をしない
		default:
			break;
		}
		select_event.SetMenuState( CharaSelectEvent.MenuState.NONE );
		msg_menu = MessageMenu.NONE;

		SoundManager.Instance.PlaySE(SoundManager.SE_SYS_CANCEL1, 0, false, Vector3.zero);
	}

	// 次のメッセージボックスメニュー取得.
	public void SetNextMsg( MessageMenu _next ){
		// The box is not opened here; Update opens it on a later call once no box is awake.
		msg_next = _next;
	}







}
