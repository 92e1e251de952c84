/*
 * Runs the detail caption: item name, icon, and a lock toggle whose picture is fully opaque when
 * the item is locked and faint otherwise. It is built with a show type, which hides the lock
 * button at first and shows the bar for non-accessories in equip-change mode. SetCaption must run
 * first so a parameter is stored; until then a lock press does nothing. A press flips the stored
 * parameter's lock state, refreshes the picture, hands the parameter to the registered callback
 * and plays a sound.
 */
using UnityEngine;
using Geo.Common.GameParameter;

public class DetailCaption
{
	private const float LOCK_ALPHA   = 1.0f;
	/// <summary>
	/// Lock picture alpha: 1.0 when isLock is true, 0.2 when false; the RGB stays white.
	/// </summary>
	private const float UNLOCK_ALPHA = 0.2f;
	private AttachDetailCaption attach_caption;

	private Color color_lock;							// 鍵用の色
	private InventoryItemParameter parameter;			// クリアー用

	private CallbackLockEvent callback_event;			// アイテムLOCK押下時に呼ばれるイベント
	private ItemDetailShowType show_type;

	public DetailCaption(AttachDetailCaption _attach_caption, ItemDetailShowType _show_type) {
		attach_caption = _attach_caption;

		// それ以外のパラメータ
		show_type = _show_type;
		color_lock = Color.white;
		// The response is attached here but removed again below, so the button starts hidden and
		// unresponsive in every show type until SetCaption or SetEnableLockButton turns it back
		// on.
		attach_caption.LockButton.SetResponse( callback_lock_button_event );

		// 使用個所によって使わないボタン
		if( ItemDetailShowType.ShopMenuBuy  == _show_type
		 || ItemDetailShowType.ShopMenuSell == _show_type) {
			attach_caption.LockButton.SetNonResponse();
			attach_caption.LockButton.gameObject.SetActive( false );
		}

		// そもそも一旦非表示
		attach_caption.LockButton.SetNonResponse();
		attach_caption.LockButton.gameObject.SetActive( false );
	}

	// キャプションの設定
	public void SetCaption( string _caption, ItemIconParam _icon_param, InventoryItemParameter _parameter ) {
		// A null parameter keeps the previous caption, icon and stored parameter.
		if( null == _parameter ) {
			return;
		}
		parameter = _parameter;

		// 情報の設定
		attach_caption.CaptionText.text = _caption;
		attach_caption.Icon.SetIcon( _icon_param );

		lock_color_change();

		// 押せるもの設定
		attach_caption.LockButton.SetResponse( callback_lock_button_event );
		// This shows the caption root only; the lock button's own active state is set separately
		// through SetVisibleLock.
		SetVisible( true );

		// The bar is touched only in equip-change mode: hidden for accessories, shown for every
		// other item type.
		if( ItemDetailShowType.EquipChange == show_type ) {
			if( _parameter.itemType == ItemType.Accessory ) {
				attach_caption.BarObject.SetActive( false );
			} else {
				attach_caption.BarObject.SetActive( true );
			}
		}
	}

	// [Lock]ボタンを押した際に呼ばれるコールバック
	public void SetCallbackLock( CallbackLockEvent _callback ) {
		callback_event = _callback;
	}

	public void SetVisibleLock( bool _visible ) {
		attach_caption.LockButton.gameObject.SetActive( _visible );
	}

	public void SetEnableLockButton( bool _enable ) {
		if( _enable ) {
			attach_caption.LockButton.SetResponse( callback_lock_button_event );
		} else {
			attach_caption.LockButton.SetNonResponse();
		}
	}

	private void lock_color_change()
	{
		color_lock.a = parameter.isLock ? LOCK_ALPHA : UNLOCK_ALPHA;
		attach_caption.LockImage.color = color_lock;
	}

	private void callback_lock_button_event()
	{
		// Presses are ignored before any caption is set and while the caption is not active in the
		// hierarchy.
		if( null == parameter ) {
			return;
		}

		if( false == attach_caption.RootTransform.gameObject.activeInHierarchy ) {
			return;
		}

		// 再度アイテムロック設定できる状態にする
		attach_caption.LockButton.SetResponse( callback_lock_button_event );

		// ロック切り替え
		parameter.SetLockState( ! parameter.isLock );
		// The state is flipped before the callback runs, so the listener receives the parameter
		// already in its new lock state.
		lock_color_change();

		if( callback_event != null ) {
			callback_event( this.parameter );
		}
		this.play_se_lock();
	}

	public void SetVisible( bool _visible ) {
		attach_caption.RootTransform.gameObject.SetActive( _visible );
	}

	private void play_se_lock() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_RUNE_KEY);
	}


	public delegate void CallbackLockEvent( InventoryItemParameter _param );
}
