/*
 * Builds near-death menu buttons from a list of settings that a subclass supplies; each button's
 * ID is its index in that list. Once the base class reports that the link aid block has finished,
 * OnUpdateShowDialog opens a confirmation for the chosen index. When the dialog is shown it clears
 * the flag, so the dialog opens only once per block.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// 蘇生方法を選ぶボタンを並べる瀕死メニュー. ボタンを選ぶとリンクエイドをブロックし、確定したら確認ダイアログを出す.
/// はいで蘇生方法を通知し、いいえならブロックを解いてメニューへ戻る.
/// </summary>
public abstract class ChoiceDeadStateMenu : DeadStateMenuBase
{
	protected class ButtonSetting
	{
		public WordsAndText.MenuTextID textId;
		public WordsAndText.MenuTextID messageId;
		public RecoveryType recoveryType;
		public ButtonSetting( WordsAndText.MenuTextID _text_id, WordsAndText.MenuTextID _message_id, RecoveryType _recovery_type )
		{
			textId = _text_id;
			messageId = _message_id;
			recoveryType = _recovery_type;
		}
	}

	private readonly ButtonSetting[] buttons;
	private bool is_block_finished = false;

	protected ChoiceDeadStateMenu( GameObject _menu_prefab, GameObject _fade_prefab, bool _use_revive_purchase, ButtonSetting[] _buttons ) : base( _menu_prefab, _fade_prefab, _use_revive_purchase )
	{
		buttons = _buttons;
	}

	protected override List<DeadStateButtonParameter> CreateDeadMenuButtonParam()
	{
		List<DeadStateButtonParameter> list = new List<DeadStateButtonParameter>();
		for( int i = 0; i < buttons.Length; ++i ) {
			list.Add( new DeadStateButtonParameter( i, Singleton<TextDataManager>.Instance.GetMenuTextData( buttons[i].textId ) ) );
		}
		return list;
	}

	protected override void OnFinishLinkAidBlock( int _select_dead_menu_button_id )
	{
		is_block_finished = true;
	}

	protected override void OnUpdateShowDialog( int _button_id )
	{
		// リンクエイドのブロックが確定するまで待つ
		if( !is_block_finished || _button_id < 0 || buttons.Length <= _button_id ) {
			return;
		}

		ButtonSetting setting = buttons[ _button_id ];
		string message = Singleton<TextDataManager>.Instance.GetMenuTextData( setting.messageId );
		// If ShowDialog returns false the flag stays set, so the next update tries again with the
		// same button.
		if( ShowDialog( message, () => on_select_yes( setting ), on_select_no ) ) {
			is_block_finished = false;
			ChangeSelectDialogNextUI( UIType.None );
		}
	}

	private void on_select_yes( ButtonSetting _setting )
	{
		// A coin recovery goes through the revive purchase when that option is enabled; every
		// other choice is sent straight on as its recovery type.
		if( _setting.recoveryType == RecoveryType.CointRecovery && useRevivePurchase ) {
			RequestRevivePurchase();
			return;
		}
		ExecuteEvent( _setting.recoveryType );
	}

	private void on_select_no()
	{
		RequestLinkAidBlockRelease();
	}
}
