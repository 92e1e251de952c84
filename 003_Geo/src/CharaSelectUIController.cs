/*
 * Drives the character selection screen's base UI container. The constructor attaches the
 * container to the shared canvas and builds the slide-in slot window, the character data window,
 * the message window and the error box. Init resets those windows and registers tap handlers;
 * Release destroys the container and removes the handlers. The tap handlers set
 * is_touch_select_win to whether the first finger went down inside the slot window. The other
 * methods forward show and hide requests to the windows this class owns.
 */
using UnityEngine;
using Geo;

/// <summary>
/// キャラクター選択画面の基底UI操作クラス
/// </summary>
public class CharaSelectUIController {
	/// <summary>
	/// 基底UIコンテナ
	/// </summary>
	private CharaSelectUI ui_container = null;
	/// <summary>
	/// Orb表示テキスト生成オブジェクト
	/// </summary>
	private OrbText ui_orb;
	/// <summary>
	/// タップウィンドウ
	/// </summary>
	private SlideWindow select_window;
	/// <summary>
	/// Cached so each tap-down can be hit-tested against the slot window's rectangle.
	/// </summary>
	private RectTransform rect_select_win;

	/// <summary>
	/// 選択ウィンドウをタップ中かチェック
	/// </summary>
	public bool is_touch_select_win;

	/// <summary>
	/// メッセージ表示
	/// </summary>
	private CharaSelectMessageWindow message_window;
	/// <summary>
	/// 情報ウィンドウ
	/// </summary>
	private CharaSelectDataWindow chara_data_window;
	/// <summary>
	/// エラーメッセージ表示ウィンドウ
	/// </summary>
	private ParamMessageBox error_message_window;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_ui_container">UIコンテナ</param>
	public CharaSelectUIController( CharaSelectUI _ui_container ) {
		// With no container, every field keeps its default and no window is created.
		if( null == _ui_container ) {
			return;
		}
		// UIコンテナの保持
		ui_container = _ui_container;
		// キャラ選択ウィンドウのタップ初期化
		is_touch_select_win	= false;

		// 親ObjectをCanvasに登録
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild( ui_container.transform );
		// Object登録
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject( UIIndex.CharaSelect );
		// 描画ソート
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
		// ルート位置初期化
		ui_container.Root.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		// 所持Orb表示テキスト生成オブジェクト生成
		ui_orb = new OrbText( ui_container.OrbText );

		// 選択キャラ情報ウィンドウ
		message_window = new CharaSelectMessageWindow( "CharaSelect" );
		// Both windows are built from the same CharaSelect root path.
		chara_data_window = new CharaSelectDataWindow( "CharaSelect" );
		// タップウィンドウコンポーネントセット
		rect_select_win = ui_container.SelectWindow.GetComponent<RectTransform>();
		// タップウィンドウ生成
		select_window = new SlideWindow( "CharaSelect/SelectWindow" );
		// スライドウィンドウいれる
		Vector2 pos = select_window.hidePos;
		// Only the hidden position's x is replaced; its y keeps the window's own value.
		pos.x = -1350.0f;
		select_window.SetHidePos( pos );

		error_message_window = new ParamMessageBox();
	}
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init() {
		select_window.Init();
		// ウィンドウ初期化
		message_window.Init();
		chara_data_window.Init();


		// タップイベントを削除しておく( ※手詰め )
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapUp( event_tap_up );
		// Removing before adding keeps a repeated Init from registering the handlers twice.
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapDown( event_tap_down );
		// タップイベントを登録
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapUp( event_tap_up );
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapDown( event_tap_down );

		// タイトルテキスト設定
		SetTitleText( TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharacterSelectTitle ) );
	}
	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update() {
		chara_data_window.Update();
	}
	/// <summary>
	/// 解放
	/// </summary>
	public void Release() {
		// The container and its object are both checked before destroying.
		if( null != ui_container && null != ui_container.gameObject ) {
			GameObject.Destroy( ui_container.gameObject );
		}
		ui_orb.Release();

		// タップイベントを削除
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapUp( event_tap_up );
		SingletonMonoBehaviour<UIManager>.Instance.touchManager.DelCallbackEventTapDown( event_tap_down );
	}

	/// <summary>
	/// 指タップ開始通知
	/// </summary>
	/// <param name="_fingerID">指ID</param>
	/// <param name="_pos">タップ座標</param>
	private void event_tap_down( int _fingerID, Vector2 _pos ) {
		// 指が1本目で、選択ウィンドウ内の座標かどうかを調査
		if( 0 == _fingerID ) {
			// Only finger 0 going down inside the slot window's rectangle sets the flag.
			if( SingletonMonoBehaviour<UIManager>.Instance.RectangleContainsUI( ref rect_select_win, ref _pos ) ) {
				// 選択ウィンドウをタッチした
				is_touch_select_win = true;
			}
		}
	}
	/// <summary>
	/// 指タップ解除通知
	/// </summary>
	/// <param name="_fingerID">指ID</param>
	/// <param name="_pos">タップ座標</param>
	private void event_tap_up( int _fingerID, Vector2 _pos ) {
		// 指が1本目なら
		if( 0 == _fingerID ) {
			// Any release of finger 0 clears the flag, wherever it happens.
			is_touch_select_win = false;
		}
	}

	/// <summary>
	/// タイトルテキスト設定
	/// </summary>
	/// <param name="_title_text"></param>
	private void SetTitleText( string _title_text ) {
		ui_container.TextTitle.text = _title_text;
	}
	/// <summary>
	/// キャラクター選択ウィンドウ表示
	/// </summary>
	/// <returns>False:アニメーション中か表示済み</returns>
	public bool ShowSelectWindow() {
		// 画面が隠れている状態とタップウィンドウが表示されていない状態であれば
		if( !select_window.isShow && !SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ) {
			// Returns false while the window is shown or a fade is animating, so callers can try
			// again later.
			select_window.Show();
			return true;
		}
		return false;
	}
	/// <summary>
	/// キャラクター選択ウィンドウ非表示
	/// </summary>
	public void HideSelectWindow() {
		select_window.Hide();
	}
	/// <summary>
	/// キャラクター選択ウィンドウ中央に表示する画像を表示
	/// </summary>
	public void ShowCharaWindow() {
		// 表示
		chara_data_window.Show();
	}
	/// <summary>
	/// キャラクター選択ウィンドウ中央に表示する画像を非表示
	/// </summary>
	public void HideCharaWindow() {
		// 非表示
		chara_data_window.Hide();
	}
	/// <summary>
	/// 新規作成可能メッセージウィンドウ表示
	/// </summary>
	/// <param name="_type">メッセージ種類</param>
	public void ShowMessageWindow( CharaSelectMessageWindow.MessageType _type ) {
		// 表示
		message_window.Show( _type );
	}
	/// <summary>
	/// 新規作成可能メッセージウィンドウ非表示
	/// </summary>
	public void HideMessageWindow() {
		// 非表示
		message_window.Hide();
	}

	private bool ShowErrorMessage( string _message, GeneralWindowButtonManager.OnGeneralWindowButton _close_button_function) {
		error_message_window.SetParameters( MessageBoxType.Selections1, _message );
		error_message_window.AddButtonParamater( TextDataManager.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close ), true, _close_button_function, false );
		// A handle of 0 or more from CreateMessageBox counts as success.
		return ( SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( error_message_window ) >= 0 );
	}

	/// <summary>
	/// ショップメンテナンス中メッセージボックス表示
	/// </summary>
	/// <param name="_close_button_function"></param>
	/// <returns></returns>
	public bool ShowShopMaintenanceMessage( GeneralWindowButtonManager.OnGeneralWindowButton _close_button_function ) {
		// Shows the maintenance text with a single Close button that calls the given function.
		return ShowErrorMessage( TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.ShopMaintenanceErrorMessage ), _close_button_function );
	}
}
