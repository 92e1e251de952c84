/*
 * Runs the full-screen menu where an enchant scroll adds an arms skill to an item. It wires the
 * references held by an ArmsSkillEnchantMenuUI into several parts: a background window, a category
 * and filter popup, an item list, an item detail panel, a result panel and a
 * GrantArmsSkillListWindow. The constructor only stores the container and callbacks and builds the
 * skill list window. Initialize must run before any other method, because it creates the
 * background window, the filter and the item list that the rest of the class uses. The caller
 * picks one of the two Setup...CategoryButton layouts, binds button and item callbacks, and feeds
 * item arrays. It then opens confirmation boxes, the result panel or the grant list, and category
 * and filter choices come back through the two constructor callbacks.
 */
using System;
using System.Collections.Generic;
using Geo.Common;
using UnityEngine;
using WordsAndText;

/// <summary>
/// 神機特性付加メニュー
/// </summary>
public class ArmsSkillEnchantMenu
{
	#region - Public Def -

	/// <summary>
	/// ボタンタイプ
	/// </summary>
	public enum ButtonType
	{
		/// <summary>
		/// Each value's integer is also the key id handed to a button's callback, so a handler can
		/// tell which button fired. For example, DecideButton arrives as 1 and ResultCenterButton
		/// as 6.
		/// </summary>
		UseButton,
		DecideButton,
		ReturnButton,
		CloseButton,
		LCategoryButton,
		RCategoryButton,
		ResultCenterButton,
		ResultDecideButton,
		ResultReturnButton,
	}

	/// <summary>
	/// ウィンドウタイプ
	/// </summary>
	public enum WindowType
	{
		/// <summary>
		/// Background only makes show_window return true without opening anything. Each of the
		/// other values selects one of the four message box fields.
		/// </summary>
		Background,
		OverWriteConfirm,
		EnchantConfirm,
		EnchantScrollExpiredNotice,
		NotEnchantTargetNotice,
	}

	#endregion

	/// <summary>
	/// ボタンに表示可能なスキルの最大数。これより多いと下スクロールバーが表示される。
	/// </summary>
	private const int	SHOW_SCROLL_BUTTON_COUNT = 4;

	#region - UIコンテナ -

	/// <summary>
	/// Stays null if the constructor received a null container, and every later method reads it
	/// without a check.
	/// </summary>
	private readonly ArmsSkillEnchantMenuUI ui_container = null;			// UIコンテナ
	/// <summary>
	/// Built in the constructor from the container's UniqueSkillListWindow. It is filled and opened
	/// by OpenGrantSkillWindow.
	/// </summary>
	private readonly GrantArmsSkillListWindow ui_skill_list_window = null;

	/// <summary>
	/// Created in Initialize. Both SetTitleText overloads and the CloseButton callback and text go
	/// through it, so they need Initialize to have run.
	/// </summary>
	private CommonFullScreenWindow background_window = null;	// 背景ウィンドウクラス

	/// <summary>
	/// Created in Initialize with the Avatar category and All filter. Its selected category is read
	/// back when the right-hand filter changes.
	/// </summary>
	private ItemCategoryAndFilterWindow category_filter = null;	// アイテム分類フィルター
	private ItemSelect item_list = null;						// アイテム選択リスト
	private ItemDetail item_detail = null;						// アイテム詳細

	/// <summary>
	/// show_window picks one of these four by WindowType. A null field gets a new ParamMessageBox
	/// for that call.
	/// </summary>
	private ParamMessageBox over_write_confirm_window = null;	// 付加確認(上書き)
	private ParamMessageBox enchant_confirm_window = null;		// 付加確認(通常)
	private ParamMessageBox enchant_scroll_expired_notice_window = null;	// 付加スクロールに期限切れ警告
	private ParamMessageBox not_enchant_target_notice_window = null; // 付加対象はない警告

	#endregion

	#region - Default -

	/// <summary>
	/// Title color used by the one-argument SetTitleText, including the empty title set during
	/// Initialize.
	/// </summary>
	private readonly Color32 DEFAULT_TITLE_COLOR = new Color32( 205, 130, 65, 255 );

	#endregion

	#region - コールバック -

	/// <summary>
	/// フィルター更新時のコールバック
	/// </summary>
	public delegate void delegate_callback_filter_change( ItemCategoryAndFilterType _type );
	/// <summary>
	/// Called only from category_filter_select_right, with the newly chosen filter type.
	/// </summary>
	private delegate_callback_filter_change callback_filter_change = null;
	/// <summary>
	/// ソート更新時のコールバック
	/// </summary>
	public delegate void delegate_callback_sort_change( ItemCategoryAndFilterType _type );
	/// <summary>
	/// Called only from category_filter_select_left, so a change of the left-hand category is
	/// reported here.
	/// </summary>
	private delegate_callback_sort_change callback_sort_change = null;

	#endregion

	#region - 付加結果 -

	/// <summary>
	/// Created in Initialize from the container's ResultItemDetailCaption. ShowResult fills it with
	/// the target item's name and icon.
	/// </summary>
	private DetailCaption result_detail_catption = null;	// 名称詳細

	#endregion

	/// <param name="_ui_container">UIコンテナ</param>
	/// <param name="_callback_filter_change">フィルター更新時のコールバック</param>
	/// <param name="_callback_sort_change">ソート更新時のコールバック</param>
	public ArmsSkillEnchantMenu( ArmsSkillEnchantMenuUI _ui_container,
								 delegate_callback_filter_change _callback_filter_change,
								 delegate_callback_sort_change _callback_sort_change,
								 GrantArmsSkillListWindow.CloseCallback _callback_close_grant_skill_window
	                           )
	{
		// With a null container the constructor returns before storing anything, so the callbacks
		// and the skill list window also stay null.
		if ( null == _ui_container ){
			return;
		}
		this.ui_container = _ui_container;
		this.callback_filter_change = _callback_filter_change;
		this.callback_sort_change = _callback_sort_change;
		this.ui_skill_list_window = new GrantArmsSkillListWindow( ui_container.UniqueSkillListWindow, _callback_close_grant_skill_window );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// The order of steps matters. The root object is registered and positioned first, and the
		// background is created before SetTitleText, which writes through it. The filter popup,
		// fade filter and result panel start hidden, and the detail panel starts cleared.
		GameObject ui_object = ui_container.gameObject;
		// ルート登録
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject( UIIndex.FullScreenMenu, ui_object );
		// 配置
		RectTransform rect_transform = ui_object.GetComponent<RectTransform>();
		// Centres the menu and scales it uniformly by UIManager.RelativeUIScale.
		rect_transform.anchoredPosition = UIManager.AnchorPosition( AnchorHoriz.Center, AnchorVert.Center );
		rect_transform.localScale = new Vector2( UIManager.RelativeUIScale, UIManager.RelativeUIScale );
		// UIの兄弟紐づけ
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();

		// 背景作成
		background_window = new CommonFullScreenWindow();
		background_window.AttachPrefab( this.ui_container.PrefabBackground );
		// Sibling index 0 places the background behind every other child of the menu root.
		background_window.SetParentAndSiblingIndex( ui_object.transform, 0 );

		// カテゴリーフィルター作成
		category_filter = new ItemCategoryAndFilterWindow( ItemCategoryAndFilterType.Avatar, ItemCategoryAndFilterType.All, ItemCategoryAndFilterShowType.Avatar );
		this.category_filter.AttachPrefab( this.ui_container.prefabCategoryFilter );
		// The popup is parented to LayerFront so it draws above the item list.
		this.category_filter.SetParentAndSiblingIndex( this.ui_container.LayerFront, 0 );
		category_filter.HideImmediately();

		// 画面フィルター
		this.ui_container.FadeFilter.SetVisibleImmediate( false );

		// 詳細の作成
		ui_container.ItemDetail.InitalizeCreated( ItemDetailShowType.None );
		// Clears the detail panel until SetDetailItem supplies an item.
		ui_container.ItemDetail.SetDetail( null, null );

		// アイテムリストの作成
		item_list = new ItemSelect( ui_container.ItemList, 4, ItemListType.ItemMenu );
		this.item_detail = ui_container.ItemDetail;

		// 各ボタン初期化
		ui_container.TextUseButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.ExecUse );
		ui_container.TextDecideButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.Decide );
		ui_container.TextReturnButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.Back );
		// The category button labels start blank; the Setup methods fill them through the
		// category_filter_select_* calls.
		ui_container.TextCategoryButtonLeft.text = string.Empty;
		ui_container.TextCategoryButtonRight.text = string.Empty;

		// 付加結果
		ui_container.TextResultCenterButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.Close );
		ui_container.TextResultDecideButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.Yes );
		ui_container.TextResultReturnButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.No );
		this.SetTitleText( string.Empty );
		ui_container.TextResultCaption.text = TextDataManager.Instance.GetMenuTextData( MenuTextID.ArmsSkillEnchantMenuCaptionResult );
		// The result panel stays hidden until ShowResult activates it.
		ui_container.Result.SetActive( false );
		this.result_detail_catption = new DetailCaption( ui_container.ResultItemDetailCaption, ItemDetailShowType.None );

		// Hides the grant list with no transition, so the menu opens without it.
		ui_skill_list_window.CloseImmediate();
	}

	/// <summary>
	/// 点滅の更新
	/// </summary>
	public void Update()
	{
		// Must be called every frame after Initialize, since item_list only exists from then on.
		item_list.UpdateBlinkAlphaText();
	}

	/// <summary>
	/// リリース
	/// </summary>
	public void Release()
	{
		// Destroys the whole UI hierarchy. This object is not usable after this call.
		if ( null != this.ui_container && null != this.ui_container.gameObject ){
			UnityEngine.Object.Destroy( this.ui_container.gameObject );
		}
	}

	#region - 共通処理 -

	/// <summary>
	/// タイトルテキストの設定
	/// </summary>
	/// <param name="_title_text">表示テキスト</param>
	public void SetTitleText( string _title_text )
	{
		// Same as the two-argument overload with DEFAULT_TITLE_COLOR.
		background_window.SetTitleText( _title_text, DEFAULT_TITLE_COLOR );
	}
	/// <summary>
	/// タイトルテキストの設定
	/// </summary>
	/// <param name="_title_text">表示テキスト</param>
	/// <param name="_color">色</param>
	public void SetTitleText( string _title_text, Color _color )
	{
		background_window.SetTitleText( _title_text, _color );
	}

	/// <summary>
	/// カテゴリボタンのセットアップ - 付加スクロール用
	/// </summary>
	/// <remarks>付加スクロールは所持している全ての神機特性付加可能アイテムを表示する</remarks>
	public void SetupEnchantScrollCategoryButton()
	{
		// カテゴリを全部、フィルターを無しにする
		this.category_filter_select_left( ItemCategoryAndFilterType.All, true );
		// Passing true makes both select methods rewrite their button labels and fire the external
		// callbacks right away. Invalid is passed as the filter type here.
		this.category_filter_select_right( ItemCategoryAndFilterType.Invalid, true );

		// 左カテゴリ変更ボタンを押せなくする
		ui_container.CategoryButtonLeft.SetNonResponse();
		// フィルタ変更ボタンを押せなくする
		ui_container.CategoryButtonRight.SetDeactive();
		// 使用ボタンを非アクティブにする
		ui_container.UseButton.SetNonResponse();
		// The select calls above re-bind the category buttons with SetResponse, so the
		// SetNonResponse and SetDeactive calls must come after them or the buttons would stay
		// pressable.
		ui_container.UseButton.gameObject.SetActive( false );
		ui_container.DecideButton.gameObject.SetActive( true );
		ui_container.DecideButton.SetDestinationColor();
		ui_container.DecideButton.SetDeactive();
		ui_container.ReturnButton.gameObject.SetActive( true );
		ui_container.ReturnButton.SetDestinationColor();
		ui_container.ReturnButton.SetDeactive();

		// In this layout the decide button shows the Use label, and the return button shows the
		// grant list label rather than Back.
		ui_container.TextDecideButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.Use );
		ui_container.TextReturnButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.GrantArmsSkillList );
	}

	/// <summary>
	/// カテゴリボタンのセットアップ - 対象選択用
	/// </summary>
	/// <remarks>神機および神機ホルダーのみ付加対象とする</remarks>
	public void SetupEnchantTargetCategoryButton()
	{
		// カテゴリを 神機, フィルターを すべて にする
		this.category_filter_select_left( ItemCategoryAndFilterType.Avatar, true );
		// As in the scroll layout, the select calls run first so the button settings below
		// override what they bound. The right button is then re-bound to reopen the filter popup.
		this.category_filter_select_right( ItemCategoryAndFilterType.All, true );

		// 左カテゴリ変更ボタンを押せなくする
		ui_container.CategoryButtonLeft.SetNonResponse();
		// フィルタ変更ボタンを押せるようにする
		ui_container.CategoryButtonRight.SetResponse( this.show_filter_right_type );
		// 使用ボタンを非アクティブにする
		ui_container.UseButton.SetNonResponse();
		ui_container.UseButton.gameObject.SetActive( false );
		ui_container.DecideButton.gameObject.SetActive( true );
		ui_container.DecideButton.SetDestinationColor();
		ui_container.DecideButton.SetDeactive();
		ui_container.ReturnButton.gameObject.SetActive( true );
		// Unlike the scroll layout, the return button is not deactivated here, and the labels go
		// back to Decide and Back.
		ui_container.ReturnButton.SetDestinationColor();

		ui_container.TextDecideButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.Decide );
		ui_container.TextReturnButton.text = TextDataManager.Instance.GetChoiceText( ChoiceTextID.Back );
	}

	/// <summary>
	/// ボタンにコールバックの設定 - キーID付
	/// </summary>
	/// <param name="_button">ボタン</param>
	/// <param name="_callback">コールしする関数とidオブジェクトのセット</param>
	/// <param name="_key_id">使用特別なカテゴリーボタン</param>
	private void SetButtonCallback( CommonButton _button, CommonButton.CallbackWithInteger _callback, int _key_id )
	{
		// A null button is ignored. A null callback disables the button and greys it out instead
		// of leaving an old handler attached.
		if ( null == _button ) {
			return;
		}
		if ( null == _callback ) {
			_button.SetNonResponse();
			_button.SetDestinationColor();
			_button.SetDeactive();
		} else {
			_button.SetResponse( _callback, _key_id );
		}
	}

	/// <summary>
	/// ボタンにコールバックの設定 - キーID付
	/// </summary>
	/// <param name="_type">使用特別なカテゴリーボタン</param>
	/// <param name="_callback">コールしする関数とidオブジェクトのセット</param>
	public void SetButtonCallback( ButtonType _type, CommonButton.CallbackWithInteger _callback )
	{
		// The key id passed on is the enum value cast to int. LCategoryButton and RCategoryButton
		// reach the default branch and change nothing, because the category buttons are bound by
		// the select methods.
		switch ( _type ) {
		case ButtonType.UseButton:
			this.SetButtonCallback( ui_container.UseButton, _callback, ((int)_type) );
			break;
		case ButtonType.DecideButton:
			this.SetButtonCallback( ui_container.DecideButton, _callback, ((int)_type) );
			break;
		case ButtonType.ReturnButton:
			this.SetButtonCallback( ui_container.ReturnButton, _callback, ((int)_type) );
			break;
		case ButtonType.CloseButton:
			// The close button belongs to the background window, so it is bound through that
			// window rather than through a CommonButton on the container.
			background_window.SetExitButtonResponse( _callback, ((int)_type) );
			break;
		case ButtonType.ResultCenterButton:
			this.SetButtonCallback( ui_container.ResultCenterButton, _callback, ((int)_type) );
			break;
		case ButtonType.ResultDecideButton:
			this.SetButtonCallback( ui_container.ResultDecideButton, _callback, ((int)_type) );
			break;
		case ButtonType.ResultReturnButton:
			this.SetButtonCallback( ui_container.ResultReturnButton, _callback, ((int)_type) );
			break;
		default:
			break;
		};
	}

	/// <summary>
	/// ボタンテキストの設定
	/// </summary>
	/// <param name="_type">設定するボタンタイプ</param>
	/// <param name="_text">表示テキスト</param>
	public void SetButtonText( ButtonType _type, string _text )
	{
		// The three Result* button types reach the default branch and keep the labels set in
		// Initialize.
		switch ( _type ) {
		case ButtonType.UseButton:
			ui_container.TextUseButton.text = _text;
			break;
		case ButtonType.DecideButton:
			ui_container.TextDecideButton.text = _text;
			break;
		case ButtonType.ReturnButton:
			ui_container.TextReturnButton.text = _text;
			break;
		case ButtonType.CloseButton:
			background_window.SetExitButtonText( _text );
			break;
		case ButtonType.LCategoryButton:
			ui_container.TextCategoryButtonLeft.text = _text;
			break;
		case ButtonType.RCategoryButton:
			ui_container.TextCategoryButtonRight.text = _text;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 画面を半透明にするフィルタ変更
	/// </summary>
	/// <param name="_is_active">表示のオンオフ</param>
	public void SetVisibleBackFade( bool _is_active )
	{
		// Returns early when the fade already has the requested visibility, so SetVisible is only
		// called on an actual change.
		if ( this.ui_container.FadeFilter.isVisible == _is_active ) {
			return;
		}
		this.ui_container.FadeFilter.SetVisible( _is_active );
	}

	/// <summary>
	/// 選択されたアイテムのコールバックを登録
	/// </summary>
	/// <param name="_callback">アイテム選択時のコールバック</param>
	public void SetCallbackSelectItemList( ItemSelect.CallbackEvent _callback )
	{
		item_list.SetSelectEvent( _callback );
	}

	/// <summary>
	/// アイテムリストをセットして次の要素から表示
	/// </summary>
	/// <param name="_item_list">表示したいアイテムリスト<param>
	/// <param name="_is_move_top">スクロールするかどうか</param>
	/// <param name="_is_enable_sort">ソートをかけるかどうか</param>
	public void SetItemScroll( InventoryItemParameter[] _item_list, bool _is_move_top = true, bool _is_enable_sort = false )
	{
		// Forwards straight to ItemSelect. By default the list scrolls to the top and stays
		// unsorted.
		this.item_list.SetItemList( _item_list, _is_move_top, _is_enable_sort );
	}

	/// <summary>
	/// アイテム詳細を更新
	/// </summary>
	/// <param name="_item_param">アイテムパラメータ</param>
	public void SetDetailItem( InventoryItemParameter _item_param )
	{
		// A null item is passed through to the detail panel, as Initialize does when it clears the
		// panel.
		item_detail.SetDetail( _item_param, null );
	}

	/// <summary>
	/// アイテム詳細の有効期限を更新
	/// </summary>
	/// <param name="_item_param">アイテムパラメータ</param>
	private void SetDetailItemExpirationDate( InventoryItemParameter _item_param )
	{
		// Only enchant scrolls update the label; for any other item, or for null, the previous
		// text and color stay. expirationDate is read as a tick count. The format receives year,
		// month and day, plus an empty fourth argument.
		if ( null != _item_param && _item_param.itemType == Geo.Common.GameParameter.ItemType.EnchantScroll ) {
			DateTime date = new DateTime( _item_param.expirationDate );
			ui_container.TextExpirationDate.text = string.Format( TextDataManager.Instance.GetMenuTextData( MenuTextID.EnchantScrollExpirationDate ),
			                                                      date.Year.ToString(),
			                                                      date.Month.ToString(),
			                                                      date.Day.ToString(), string.Empty );
			// Items flagged by isExpirationCheck are shown in the red COLOR_EXPIRATION_DATE_NG;
			// all others get COLOR_EXPIRATION_DATE_OK.
			ui_container.TextExpirationDate.color = ( _item_param.isExpirationCheck ) ? COLOR_EXPIRATION_DATE_NG : COLOR_EXPIRATION_DATE_OK;
		}
	}

	/// <summary>
	/// 左カテゴリ変更ボタン押下時に呼ばれる関数
	/// </summary>
	private void show_filter_left_category()
	{
		// サウンド
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		// The background is faded while the popup is open; the select callback turns the fade off
		// again.
		this.SetVisibleBackFade( true );
		this.category_filter.ShowCategoryArmsWindow( this.category_filter_select_left );
	}

	/// <summary>
	/// 右フィルタ変更ボタン押下時に呼ばれる関数
	/// </summary>
	private void show_filter_right_type()
	{
		// サウンド
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		this.SetVisibleBackFade( true );
		// The popup reports the choice through category_filter_select_right, which also clears the
		// fade.
		this.category_filter.ShowFilterWindow( this.category_filter_select_right );
	}

	/// <summary>
	/// 左カテゴリ変更ボタンが指定された時の処理
	/// </summary>
	/// <param name="_type">変更ボタン</param>
	/// <param name="_is_changed">表示ウィンドウの種類が変わったかどうか、falseなら変更しない</param>
	private void category_filter_select_left( ItemCategoryAndFilterType _type, bool _is_changed )
	{
		// Runs on every popup result, whether or not the choice changed. The fade is cleared and
		// the button re-bound before the early return, so a cancelled popup still leaves the
		// button usable.
		this.SetVisibleBackFade( false );
		// 変更ボタンのコールバック設定
		this.ui_container.CategoryButtonLeft.SetResponse( this.show_filter_left_category );
		if ( false == _is_changed ) {
			return;
		}
		// 変更ボタンのテキスト変更
		this.ui_container.TextCategoryButtonLeft.text = ItemCategoryAndFilterWindow.GetTextFromItemCategoryAndFilterType( _type );
		// 左カテゴリー変更のコールバック
		if ( null != this.callback_sort_change ) {
			// A left-hand category change is reported through the sort callback, not the filter
			// callback.
			this.callback_sort_change( _type );
		}
	}
	/// <summary>
	/// 右フィルタ変更ボタンが指定された時の処理
	/// </summary>
	/// <param name="_type">変更ボタン</param>
	/// <param name="_is_changed">表示ウィンドウの種類が変わったかどうか、falseなら変更しない</param>
	private void category_filter_select_right( ItemCategoryAndFilterType _type, bool _is_changed )
	{
		// As on the left, the fade is cleared and the button re-bound before the early return.
		this.SetVisibleBackFade( false );
		// 変更ボタンのコールバック設定
		this.ui_container.CategoryButtonRight.SetResponse( this.show_filter_right_type );
		if ( false == _is_changed ) {
			return;
		}
		// 変更ボタンのテキスト変更
		this.ui_container.TextCategoryButtonRight.text = ItemCategoryAndFilterWindow.GetTextFromItemCategoryAndFilterType( _type );
		// 右フィルタ変更のコールバック
		this.category_filter.SetFilter( category_filter.selectCategory, _type );
		if ( null != this.callback_filter_change ) {
			this.callback_filter_change( _type );
		}
	}

	/// <summary>
	/// 指定ウィンドウの表示
	/// </summary>
	/// <param name="_type">ウィンドウタイプ</param>
	/// <param name="_message_box_type">メッセージボックスタイプ</param>
	/// <param name="_message">表示帯テキスト</param>
	/// <param name="_array_param">クリックイベントなど</param>
	public bool show_window( WindowType _type, MessageBoxType _message_box_type, string _message, params ParamGeneralWindowButton[] _array_param )
	{
		// If the selected field is null, a new ParamMessageBox is built. Buttons from _array_param
		// are appended in order before the parameters are set.
		ParamMessageBox message_box = null;

		switch ( _type ) {
		case WindowType.Background:
			// Background and unknown types return true without creating a message box.
			return true;
		case WindowType.OverWriteConfirm:
			message_box = over_write_confirm_window;
			break;
		case WindowType.EnchantConfirm:
			message_box = enchant_confirm_window;
			break;
		case WindowType.EnchantScrollExpiredNotice:
			message_box = enchant_scroll_expired_notice_window;
			break;
		case WindowType.NotEnchantTargetNotice:
			message_box = not_enchant_target_notice_window;
			break;
		default:
			return true;
		}

		if ( null == message_box ) {
			message_box = new ParamMessageBox();
		}
		if ( null != _array_param ) {
			int length = _array_param.Length;
			for ( int i = 0; i < length; i++ ) {
				ParamGeneralWindowButton temp_param = _array_param[i];

				// 作成パラメータ変更処理
				message_box.AddButtonParamater( temp_param.textButton, temp_param.canUse, temp_param.callbackFunction, false );
			}
		}
		// The box gets a light backdrop and centred text.
		message_box.SetParameters( _message_box_type, _message, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter );
	
		// 作成
		return ( SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( message_box ) < 0 ) ? false : true;
	}

	#endregion

	#region - 付加結果 -

	/// <summary>
	/// 神機特性ボタンにスキルを設定
	/// </summary>
	/// <param name="_skill">設定するスキル</param>
	public void SetResultArmsSkillButton( EquipSkill _skill )
	{
		// A null skill clears both the displayed skill and the callback. Otherwise, the skill and
		// its skillData are shown and the callback is bound.
		EquipSkillButton button = ui_container.ResultArmsSkillButton;
		if ( null == button ) {
			return;
		}
		if ( null != _skill ) {
			button.ChangeSkill( _skill, _skill.skillData, null );
			button.SetCallbackEvent( callback_arms_skill_button, null, null );
		} else {
			button.ChangeSkill( null, null, null );
			button.SetCallbackEvent( null, null, null );
		}
	}

	/// <summary>
	/// 付加結果の表示
	/// </summary>
	/// <param name="_item_param">付加対象</param>
	/// <param name="_callback">閉じるボタンを押したときのコールバック</param>
	public void ShowResult( InventoryItemParameter _item_param, CommonButton.CallbackWithInteger _callback )
	{
		// Only the centre button is shown in the result view, bound with key id 6. The decide and
		// return buttons are hidden. _item_param is read without a null check.
		ui_container.Result.SetActive( true );
		// ボタン
		ui_container.ResultCenterButton.gameObject.SetActive( true );
		this.SetButtonCallback( ui_container.ResultCenterButton, _callback, (int)ButtonType.ResultCenterButton );
		ui_container.ResultDecideButton.gameObject.SetActive( false );
		ui_container.ResultReturnButton.gameObject.SetActive( false );
		// 神機特性データ
		ui_container.ResultArmsSkillButton.ChangeSkill( null, null, null );
		ArmsSkillCollection arms_skill_collection = _item_param.armsSkillCollection;
		if ( null != arms_skill_collection ) {
			// 付加できる数は１なので一つ
			EquipSkill skill = arms_skill_collection.GetArmsSkill( 0 );
			if ( null != skill ) {
				ui_container.ResultArmsSkillButton.ChangeSkill( skill, skill.skillData, null );
			}
		}
		// 名称・詳細キャプション
		result_detail_catption.SetCaption( _item_param.Name, _item_param.iconParam, _item_param );
	}

	/// <summary>
	/// 付加結果を隠す
	/// </summary>
	public void CloseResult()
	{
		// Unbinds the centre button before hiding the panel, so it no longer responds.
		ui_container.ResultCenterButton.SetNonResponse();
		ui_container.Result.SetActive( false );
	}

	/// <summary>
	/// 神機特性ボタンコールバック
	/// </summary>
	private void callback_arms_skill_button( EquipSkill _skill, IEquipSkillData _skill_data )
	{
	}

	#endregion

	#region - 神機特性付与可能一覧 -

	/// <summary>
	/// 神機特性付与可能一覧ウィンドウを開く
	/// </summary>
	/// <param name="_datas">神機スキルデータ (DBマスターから取得したレア度の数)</param>
	public void OpenGrantSkillWindow( AvatarSkillInstallLotTableData[] _datas )
	{
		// 引数から取り出して独自の順番でソートされたデータに入れる
		List<IEquipSkillData> datas = new List<IEquipSkillData>();
		// _datas.Length is read directly here, so the array must not be null even though
		// sum_percentage tolerates null. Each row becomes an EquipSkill built from its skill id
		// and level, and only its skillData goes into the list.
		for ( int i = 0; i < _datas.Length; ++i ) {
			AvatarSkillInstallLotTableData data = _datas[i];
			EquipSkill skill_data = new EquipSkill( data.ArmsSkillID, data.Level, 0, false, true );
			datas.Add( skill_data.skillData );
		}
		// Sorts by level with the highest first, then by ascending id.
		datas.Sort( compare_level_desc_and_skill_id_asc );

		// 表示、確率は検索して足し算して渡す
		LevelPercentage[] percentages = GrantArmsSkillListWindow.CreateDefaultLevelPercentageData();
		// Starts from a fresh copy of the five default levels (5 down to 1) and fills each one
		// with the total chance for that level. Rows at any other level are not counted.
		for ( int i = 0; i < percentages.Length; ++i ) {
			percentages[i].Percentage = sum_percentage( _datas, percentages[i].Level );
		}
		ui_skill_list_window.SetLevelPercentage( percentages );
		ui_skill_list_window.SetSkillList( datas.ToArray() );
		ui_skill_list_window.Open();

		// 背景にフェードをかける
		this.SetVisibleBackFade( true );
	}

	/// <summary>
	/// DBマスターデータ内の指定したスレベルの確率を合計
	/// </summary>
	/// <param name="_datas">DBマスターのデータ</param>
	/// <param name="_search_level">集計したいレベル</param>
	/// <returns>指定したレベルの確率%の値</returns>
	private static float sum_percentage( AvatarSkillInstallLotTableData[] _datas, int _search_level )
	{
		// Adds up Percentage over every row whose Level matches, and returns 0 for null or no
		// match. For example, rows (5, 0.1), (5, 0.05) and (4, 0.2) searched for level 5 give
		// 0.15.
		float percentage = 0f;
		if ( null == _datas ) {
			return percentage;
		}
		for ( int i = 0; i < _datas.Length; ++i ) {
			if ( _datas[i].Level != _search_level ) {
				continue;
			}
			percentage += _datas[i].Percentage;
		}
		return percentage;
	}

	/// <summary>
	/// レベル降順、ゲーム内ID昇順のソートの優先
	/// </summary>
	/// <param name="_a">IEquipSkillData型</param>
	/// <param name="_b">IEquipSkillData型</param>
	/// <returns>レベル降順、ゲーム内ID昇順のソート</returns>
	private static int compare_level_desc_and_skill_id_asc( IEquipSkillData _a, IEquipSkillData _b )
	{
		// スキルレベル降順の比較(降順比較は比較元と先を入れ替える)
		int ret = _b.Lv - _a.Lv;
		// Level decides first: with levels 5 and 3, the result is 3 - 5 = -2, so the level 5 skill
		// sorts first. When levels are equal, ids 10 and 12 give 10 - 12 = -2, so id 10 comes
		// first.
		if ( ret != 0 ) {
			return ret;
		}
		// ゲーム内ID昇順の比較
		return _a.Id - _b.Id;
	}
	#endregion

	// 確認
	private static readonly Color32 COLOR_EXPIRATION_DATE_OK = new Color32( 255, 245, 210, 255 );
	/// <summary>
	/// Color for scrolls flagged by isExpirationCheck. The OK color above is used otherwise.
	/// </summary>
	private static readonly Color32 COLOR_EXPIRATION_DATE_NG = new Color32( 225,  40, 40, 255 );
}
