/*
 * Runs the character slot selection window. It builds six reusable slot buttons keyed by object
 * name, lets the scroll list refill them with slot numbers, and listens to UI button events to
 * track the pressed and the selected slot. A slot tap goes through run_event, which stores the
 * slot's kind in slot_btn_state and the follow-up action in select_menu_state. The next Update
 * shows the matching window and model, and turns menu_state, set by the menu button callbacks,
 * into manager state changes. Destroy removes the button event handler registered in the
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Geo;
/// <summary>
/// キャラクター作成のみのシーン
/// キャラクター選択ウィンドウのイベントクラス
/// </summary>
public class CharaSelectEvent {
	/// <summary>
	/// These path parts are joined to the root path, so slot button i is found at root +
	/// /SelectWindow/CharaMask/CharaVertical/CharaBtn_i.
	/// </summary>
	private const string str_path_select_window		= "/SelectWindow";
	private const string str_path_mask				= "/CharaMask";
	private const string str_path_vertical			= "/CharaVertical";
	private const string str_path_menu				= "/Menu";
	private const string str_path_icon				= "/icon";
	private const string str_path_scroll_bar		= "/ScrollBar";
	private const string str_path_scroll_icon		= "/IconTouch";
	private const string str_name_btn				= "CharaBtn_";
	private const string str_path_text				= "/text";
	/// <summary>
	/// Number of pooled slot button objects; the scroll list reuses these for any slot count by
	/// giving them new data numbers.
	/// </summary>
	private const int MAX_BUTOTN					= 6;
	/// <summary>
	/// 作成したキャラを削除できるようになるまでのロック時間
	/// </summary>
	public const int charaDeleteSecond				= 10;
	/// <summary>
	/// 選択スロットボタンプレハブリスト
	/// </summary>
	LinkedList<CharaSelectButton> linked_list_button;
	/// <summary>
	/// 現在添え番されているボタン
	/// </summary>
	private CharaSelectButton select_button;
	/// <summary>
	/// 直前までアイコンがあったボタン
	/// </summary>
	private CharaSelectButton prev_button;
	/// <summary>
	/// スロットボタンリスト
	/// </summary>
	private Dictionary< string, CharaSelectButton > dic_select_button = new Dictionary< string, CharaSelectButton >();
	/// <summary>
	/// 今押されて長押し状態になっているボタン
	/// </summary>
	private CharaSelectButton press_button;
	/// <summary>
	/// 現在選択中のスロットボタンNO
	/// </summary>
	private int select_button_no;
	/// <summary>
	/// キャラ削除の経過時間
	/// </summary>
	private float chara_delete_start_time;
	/// <summary>
	/// Last remaining-seconds value written into the delete message box, so the text is rewritten
	/// only when the countdown changes.
	/// </summary>
	private int chara_delete_wait_second;
	/// <summary>
	/// スクロールリソース
	/// </summary>
	private ItemReuseScroll item_scroll;
	/// <summary>
	/// スクロールバーリソース
	/// </summary>
	private ItemReuseScrollBar scroll_bar;
	/// <summary>
	/// メニューボタンリソース
	/// </summary>
	private readonly string[] a_str_menu_btn		= { "ButtonTitle", "ButtonDelete", "ButtonSelect" };
	/// <summary>
	/// Indexed by Menu values and filled from a_str_menu_btn in the same order, so both must stay
	/// in TITLE, DELETE, SELECT order.
	/// </summary>
	private CommonButton[] array_menu_button		= new CommonButton[ (int)Menu.MAX ];
	/// <summary>
	/// 現在選択中のメニュー
	/// </summary>
	private MenuState menu_state;
	/// <summary>
	/// 選択スロットのキャラによって変わる次のメニューの状態
	/// </summary>
	private MenuState select_menu_state;
	/// <summary>
	/// 選択スロットのキャラによって変わるボタン表示バリエーション
	/// </summary>
	private SlotBtnState slot_btn_state;
	/// <summary>
	/// 実行メニュー処理のコールバック状態間隔
	/// </summary>
	public enum Menu {
		/// <summary>
		/// Values double as array indices and as the int id passed back to callback_run_event.
		/// </summary>
		TITLE,				//< タイトルボタン
		DELETE,				//< 削除ボタン
		SELECT,				//< 選択ボタン
		//
		MAX					//< 数
	}
	/// <summary>
	/// メニューごとのステップ状態
	/// </summary>
	public enum MenuState {
		/// <summary>
		/// update_menu acts on a state once and resets it to NONE; CHARA_DELETE_WAIT is the
		/// exception and stays until the countdown ends.
		/// </summary>
		TITLE,				//< タイトルに戻る
		CHARA_SELECT,		//< キャラ選択しゲームスタート
		CHARA_DELETE,		//< キャラ削除実行確認
		CHARA_DELETE_WAIT,	//< キャラ削除実行待機
		CHARA_CREATE,		//< キャラ作成（未作成キャラスロット選択）
		UNLOCK,				//< スロット解放
		//
		NONE,
	}
	/// <summary>
	/// 選択スロットごとのメニューバリエーション
	/// </summary>
	public enum SlotBtnState {
		/// <summary>
		/// Copied from the tapped button's buttonState; update_slotbtn handles it on the next
		/// Update and resets it to NONE.
		/// </summary>
		CHARA_HAVE,			//< キャラ有り
		CHARA_NEW,			//< キャラ作成可能
		LOCK,				//< 未解放
		//
		NONE,
	}
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CharaSelectEvent( string _root_path ) {
		// Each button is stored under its object name CharaBtn_0 to CharaBtn_5, because UI events
		// are matched back to buttons by that name.
		string path = _root_path;
		// キャラボタン設定
		for( int i=0; i<MAX_BUTOTN; ++i ) {
			// スロットボタン生成
			CharaSelectButton btn = new CharaSelectButton( ( path+str_path_select_window+str_path_mask+str_path_vertical+"/"+str_name_btn+i ), false, false );
			// スロットボタンリストに追加
			dic_select_button.Add( str_name_btn+i, btn );
		}
		// リンクドリスト設定
		linked_list_button = new LinkedList<CharaSelectButton>( dic_select_button.Values );
		// メニューオブジェクト初期化
		for( int i=0; i<(int)Menu.MAX; ++i ) {
			// Menu button i is looked up by the name at index i of a_str_menu_btn.
			GameObject obj_btn = UIManager.FindChildObject( path+str_path_menu+"/"+a_str_menu_btn[i] );
			// ボタンコンポーネント取得
			array_menu_button[ i ] = obj_btn.GetComponent<CommonButton>();
			// ボタン説明テキスト名初期化
			WordsAndText.MenuTextID txt_id;
			switch( (Menu)i ) {
			case Menu.TITLE:
				txt_id = WordsAndText.MenuTextID.Title;
				break;
			case Menu.DELETE:
				txt_id = WordsAndText.MenuTextID.Delete;
				break;
			case Menu.SELECT:
				txt_id = WordsAndText.MenuTextID.Select;
				break;
			default:
				// The loop stops before MAX, so only the three named cases occur.
				continue;
			}
			// TextMeshの時もTextにする
			GameObject obj_txt_name = UIManager.FindChildObject( path+str_path_menu+"/"+a_str_menu_btn[i]+str_path_text );
			// A menu button without a text child keeps its label unchanged.
			if( null != obj_txt_name ) {
				Text txt_name = obj_txt_name.GetComponent<Text>();
				// TextMeshの時もTextにする
				txt_name.text = TextDataManager.Instance.GetMenuTextData( txt_id );
			}
		}
		// 選択アイコン
		selectIcon = new ButtonSelectIcon( path+str_path_select_window+str_path_icon );
		// スロットを表示するスクロールオブジェクト設定
		GameObject scroll_parent = UIManager.FindChildObject( path+str_path_select_window+str_path_mask+str_path_vertical );
		// スロットを表示するスクロールコンポーネント取得
		item_scroll = scroll_parent.GetComponent<ItemReuseScroll>();
		// スロットを表示するスクロールメニュー表示イベント追加
		item_scroll.RegisterEvent( new OnScrollUsedEvent( change_chara_select_button ) );
		// スクロールバー
		GameObject bar_obj = UIManager.FindChildObject( path+str_path_select_window+str_path_scroll_bar );
		scroll_bar = bar_obj.GetComponent<ItemReuseScrollBar>();
		// メッセージボックス
		msgBox = new CharaSelectMessageBox( this );
		// ボタンイベント登録
		SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent( on_button_event );
		// 初期化
		select_button_no	= 0;

		// select_button_no is set first because Init refreshes the buttons and marks the one whose
		// data number equals it as selected.
		Init();
	}
	/// <summary>
	/// 選択中のアイコン
	/// </summary>
	public ButtonSelectIcon selectIcon {
		get;
		private set;
	}
	/// <summary>
	/// メッセージボックス
	/// </summary>
	public CharaSelectMessageBox msgBox {
		get;
		private set;
	}
	/// <summary>
	/// 選択中ボタンNO
	/// </summary>
	public int selectBtnNo {
		get {
			return select_button_no;
		}
	}
	/// <summary>
	/// Recomputed on every access: for example a capacity of 3 with the extend slot showable gives
	/// 4, the last being the locked slot.
	/// </summary>
	private int show_slot_count {
		get {
			// スロット数取得
			int show_count = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.PlayerCapacity;
			if( SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.canShowExtendSlot ) {
				// 解放手続き
				show_count++;	// 未解放スロットボタン追加
			}
			return show_count;
		}
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		// スロット数初期化
		item_scroll.SetDataSize( show_slot_count );
		// ボタンの初期化
		InitBtn();
		// メッセージボックス初期化
		msgBox.Init();
		// 選択アイコン
		selectIcon.Init();
		// モデル像消去
		SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.SetVisibleModel( false );
		// 初期化
		slot_btn_state = SlotBtnState.NONE;
		// With both states cleared, Update does nothing until a slot or menu button is chosen.
		menu_state = MenuState.NONE;
	}
	/// <summary>
	/// ボタンの初期化
	/// </summary>
	public void InitBtn() {
		// ボタンの表示情報を一度全部更新しておく
		for( int i=0; i<show_slot_count; ++i ) {
			// Only six named buttons exist, so with 8 slots the names CharaBtn_6 and CharaBtn_7
			// are not in the dictionary and are skipped.
			change_chara_select_button( i, str_name_btn+i );
		}
		// ボタンの状態を初期化
		foreach( CharaSelectButton btn in linked_list_button ) {
			// ボタンを非選択状態にする
			btn.SetEnable( false );
		}
		// 先頭スロットボタンNO
		item_scroll.ForceDataSelect( 0 );
		// 削除ボタン等は非表示にする
		array_menu_button[ (int)Menu.SELECT ].gameObject.SetActive(false);
		// SELECT reappears in run_event and DELETE in update_slotbtn for a slot that already has a
		// character.
		array_menu_button[ (int)Menu.DELETE ].gameObject.SetActive(false);
		// スクロールバー表示・非表示設定
		scroll_bar.SetVisible( item_scroll.isEnableScrollableMoveHeight );
	}
	/// <summary>
	/// 解放
	/// </summary>
	public void Destroy() {
		// ボタンイベント廃棄
		SingletonMonoBehaviour<UIManager>.Instance.DelButtonEvent( on_button_event );
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update() {
		// Slot state is handled before the menu, so a slot tap's windows appear before any menu
		// action of the same frame.
		update_slotbtn();		// タップされたときの処理
		// メニュー更新
		update_menu();
		// メッセージウィンドウ更新
		msgBox.Update();
		// 選択アイコン更新
		selectIcon.Update();
	}
	/// <summary>
	/// ボタン状態遷移
	/// </summary>
	/// <param name="_data_number"></param>
	/// <param name="_obj_name"></param>
	private void change_chara_select_button( int _data_number, string _obj_name ) {
		// 表示数チェック
		if( _data_number >= show_slot_count ) {
			// A recycled button scrolled past the last slot is left as it is.
			return;
		}
		// スロットボタンセット
		CharaSelectButton btn = null;
		// スロットボタン配列にスロットボタンNOがあるかどうかチェック
		if( !dic_select_button.ContainsKey( _obj_name ) ) {
			// 無かったらreturn
			return;
		}
		// The scroll list reuses buttons, so the highlight and icon follow the data number:
		// scrolling the selected slot back into view restores them.
		btn = dic_select_button[ _obj_name ];
		// スロット情報化初期化
		btn.SetButtonData( _data_number );
		// 選択スロットボタンNO
		bool is_enable = ( (_data_number == selectBtnNo)? true: false );
		// ボタン状態更新
		button_enable_change( btn, is_enable );
	}
	/// <summary>
	/// 主人公ボタン処理
	/// </summary>
	private void update_slotbtn() {
		// 選択中スロットのスロットボタンの状態による処理
		if( slot_btn_state != SlotBtnState.NONE ) {
			// 各ボタンのイベント有効化
			for( int i=0; i<(int)Menu.MAX; ++i ) {
				// callback_run_event clears all menu responses on each press, so they are bound
				// again whenever a slot state is pending.
				set_callback_menu( (Menu)i );
			}
		}
		switch( slot_btn_state ) {
		case SlotBtnState.CHARA_HAVE:		// 主人公所持済み
			// 削除ボタン表示
			array_menu_button[ (int)Menu.DELETE ].gameObject.SetActive(true);
			// ウィンドウ表示
			SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.UI.ShowCharaWindow();
			// ※手詰め
			SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.Init();
			// モデル像生成
			SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.ModelChange( SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.selectPlayerID, SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.sexType );
			// Reset so the model and window are set up only once per tap.
			slot_btn_state = SlotBtnState.NONE;
			break;
		case SlotBtnState.CHARA_NEW:		// 主人公作成可能
			// 削除ボタン非表示
			array_menu_button[ (int)Menu.DELETE ].gameObject.SetActive(false);
			// ウィンドウ表示
			SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.UI.ShowMessageWindow(CharaSelectMessageWindow.MessageType.NEW_CHARA);
			slot_btn_state = SlotBtnState.NONE;
			break;
		case SlotBtnState.LOCK:		// 未解放
			// 削除ボタン非表示
			array_menu_button[ (int)Menu.DELETE ].gameObject.SetActive(false);
			// ウィンドウ表示
			SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.UI.ShowMessageWindow(CharaSelectMessageWindow.MessageType.EXTEND_CHARA);
			slot_btn_state = SlotBtnState.NONE;
			break;
		default:
			return;
		}
		// 音
		if( null != prev_button ) {
			// prev_button is null after the first selection, so that selection plays no sound.
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
		}
	}
	/// <summary>
	/// メニュー更新
	/// </summary>
	private void update_menu() {
		// メニューの設定
		switch( menu_state ) {
		case MenuState.TITLE:						// タイトルへ
			OnGoToTitle();
			break;
		case MenuState.CHARA_SELECT:				// キャラ選択
			// 選択スロットの設定
			SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetSelectSlotIndex( selectBtnNo );
			// 次シーンへ移行許可
			SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.ChangeState( CharaSelectManager.CharaSelectState.CHANGE_NEXT_SCENE );
			menu_state = MenuState.NONE;
			// 音
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_START1 );
			// Returns early so the start sound replaces the common tap sound below.
			return;
		case MenuState.CHARA_CREATE:				// キャラ作成
			// 選択スロットの設定
			SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetSelectSlotIndex( selectBtnNo );
			// スロット作成選択時ウィンドウ表示
			SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.ChangeState( CharaSelectManager.CharaSelectState.CHANGE_CHARACTER_CREATE );
			menu_state = MenuState.NONE;
			break;
		case MenuState.CHARA_DELETE:				// キャラ削除実行確認
			// メッセージウィンドウ
			msgBox.ShowMessageBox( CharaSelectMessageBox.MessageMenu.DELETE );
			menu_state = MenuState.NONE;
			break;
		case MenuState.CHARA_DELETE_WAIT:			// キャラ削除
			// 削除済みの項目はタップ出来ない（スクロール時）
			// 未削除の場合は削除実行待機
			update_delete_chara_waiting();
			// Returns every frame while waiting, staying in this state with no tap sound until the
			// countdown ends.
			return;
		case MenuState.UNLOCK:					// スロット解放
			SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.ChangeState( CharaSelectManager.CharaSelectState.SLOT_EXTEND_PURCHASE );
			menu_state = MenuState.NONE;
			break;
		default:
			return;
		}
		// 音
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );	// タップ音
	}
	/// <summary>
	/// イベント設定
	/// </summary>
	/// <param name="_menu_state"></param>
	private void set_callback_menu( Menu _menu_state ) {
		// 各ボタンイベント有効化
		int i = (int)_menu_state;
		switch( _menu_state ) {
		case Menu.TITLE:
		case Menu.DELETE:
		case Menu.SELECT:
			// The index is bound as the callback argument, so callback_run_event receives the Menu
			// value of the pressed button.
			array_menu_button[ i ].SetResponse( callback_run_event, i );
			array_menu_button[ i ].SetDestinationColor();
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// 押下イベント設定
	/// </summary>
	/// <param name="_state"></param>
	/// <param name="_game_obj"></param>
	/// <param name="_id"></param>
	private void on_button_event( ButtonEventState _state, GameObject _game_obj, int _id ) {
		// 選択画面の状態ではなかったら
		if( SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.now_state != CharaSelectManager.CharaSelectState.SELECT_PLAYER_WAIT ) {
			// タップ禁止
			return;
		}
		// Only reached while the manager is in SELECT_PLAYER_WAIT; events in any other state are
		// dropped.
		switch( _state ) {
		case ButtonEventState.Cancel:
			button_up_outside_event();
			break;
		case ButtonEventState.Touch:
			button_down_event( _game_obj.name );
			break;
		case ButtonEventState.Select:
			// スクロールバー移動中はタップしない
			if( item_scroll.isScrollMove ) {
				// A release during a scroll drag only clears the press highlight, so dragging the
				// list never selects a slot.
				button_up_outside_event();
			}
			else {
				button_up_event( _game_obj.name );
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// ボタン外離しイベント
	/// </summary>
	private void button_up_outside_event() {
		// 押しっぱなしのオブジェクトが有れば
		if( null != press_button ) {
			// 選択中のボタンでなければ
			if( press_button.dataNumber != select_button_no ) {
				// 表示を消す
				press_button.SetEnable( false );
			}
		}
	}
	/// <summary>
	/// ボタン押下イベント
	/// </summary>
	/// <param name="_game_obj_name"></param>
	private void button_down_event( string _game_obj_name ) {
		// ゲームオブジェクト名チェック
		if( !dic_select_button.ContainsKey( _game_obj_name ) ) {
			// Names not in the dictionary, such as menu buttons, are ignored here.
			return;
		}
		// ボタン設定
		CharaSelectButton btn = dic_select_button[ _game_obj_name ];
		// ボタンを有効化
		btn.SetEnable( true );
		// 押下中のボタン設定
		press_button = btn;
	}
	/// <summary>
	/// ボタンタップ終了イベント
	/// </summary>
	/// <param name="_game_obj_name"></param>
	private void button_up_event( string _game_obj_name ) {
		// ゲームオブジェクト名チェック
		if( !dic_select_button.ContainsKey( _game_obj_name ) ) {
			return;
		}
		// ボタン設定
		CharaSelectButton btn = dic_select_button[ _game_obj_name ];
		// 同じところ選んだらなにもしない
		if( selectBtnNo != btn.dataNumber ) {
			// Compares data numbers, not objects, because a pooled button can show a different
			// slot after scrolling.
			run_event( btn );
		}
	}

	/// <summary>
	/// キャラ削除完了処理
	/// </summary>
	public void CharaDeleteComp() {
		// モデルを非表示
		SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.SetVisibleModel(false);
		// キャラ情報を隠す
		SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.UI.HideCharaWindow();
		// データ初期化
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetParam( selectBtnNo, new CharaParam() );
		// スロットボタンの情報更新
		select_button.RefreshButtonData();
	}
	/// <summary>
	/// スロット解放通知受け取り処理
	/// </summary>
	public void RefreshSlotExtend() {
		// キャラパラメータ数を更新
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.RefreshCharaParamCapacity( Singleton<AccountManager>.Instance.charaSlotCnt );
		// スロット数初期化。すべてに未解放ロックはつかない。
		int show_count = show_slot_count;
		// The slot count follows the account's slot count passed to the parameter manager, plus
		// one locked slot when the extend slot is showable.
		item_scroll.SetDataSize( show_count );
		// スクロールバー・リフレッシュ
		item_scroll.Refresh();
		// スクロールバー表示・非表示設定
		scroll_bar.SetVisible( item_scroll.isEnableScrollableMoveHeight );
	}
	/// <summary>
	/// スロットボタン押下イベント実行
	/// </summary>
	/// <param name="_button">押されたスロットボタン</param>
	private void run_event( CharaSelectButton _button ) {
		// 表示ウィンドウを全部隠す
		SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.UI.HideMessageWindow();
		// Windows and model are hidden before the null check, so even a null button clears the
		// display.
		SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.UI.HideCharaWindow();
		// モデルを非表示
		SingletonDeletableMonoBehaviour<CharaModelChangeManager>.Instance.SetVisibleModel(false);
		// ボタンが選ばれていなかったら
		if( null == _button ) {
			return;
		}
		// ボタンの状態を戻す
		if( select_button != _button ) {
			if( null != select_button ) {
				select_button.SetEnable( false );
			}
			// Moves the highlight from the old selection to the new one; tapping the same object
			// keeps it.
			_button.SetEnable( true );
		}
		// メニューボタン表示開始
		array_menu_button[ (int)Menu.SELECT ].gameObject.SetActive( true );

		// 選択アイコンを表示
		if( !selectIcon.isShow ) {
			// The icon is shown on the first selection and moved afterwards.
			selectIcon.Show( _button.gameObj );
		}
		else {
			selectIcon.Move( _button.gameObj );
		}
		// スロットボタンの状態を作成
		slot_btn_state = _button.buttonState;
		// スロットボタンの状態の違いによる次のメニュー状態を作成
		switch( slot_btn_state ) {
		case SlotBtnState.CHARA_HAVE:		// 主人公所持済み
			select_menu_state = MenuState.CHARA_SELECT;
			break;
		case SlotBtnState.CHARA_NEW:		// 主人公作成可能
			select_menu_state = MenuState.CHARA_CREATE;
			break;
		case SlotBtnState.LOCK:		// 未解放
			select_menu_state = MenuState.UNLOCK;
			break;
		default:
			// Returns before select_button and select_button_no change.
			return;
		}

		// スロットボタンセッティング
		prev_button = select_button;	// 前に押したボタンを保持しておく
		// The old selection is kept in prev_button, which update_slotbtn checks to decide on the
		// selection sound.
		select_button = _button;
		// 選択中スロット更新
		select_button_no = select_button.dataNumber;
		// 選択スロットの設定
		SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.SetSelectSlotIndex( selectBtnNo );
	}

	/// <summary>
	/// ボタンの有効状態を変更する
	/// </summary>
	/// <param name="_is_enable">TRUE:表示される FALSE:非表示</param>
	private void button_enable_change( CharaSelectButton _button, bool _is_enable ) {
		// 分岐
		if( true == _is_enable ) {
			// A button showing the selected slot gets its highlight and the selection icon.
			_button.SetEnable( _is_enable );

			// 選択アイコンを表示
			selectIcon.Show( _button.gameObj );
		}
		else {
			// Only a button not showing the selected slot is reset.
			if( _button.dataNumber != selectBtnNo ) {
				// ボタンの状態を戻す
				_button.Desable();
			}
			// 選択スロットなら
			if( _button == select_button ) {
				// 選択アイコンを隠してMenuリセット
				selectIcon.Init();
			}
		}
	}

	/// <summary>
	/// スロットボタン押下イベント実行
	/// </summary>
	/// <param name="_is_force_data_select">強制データ選択フラグ</param>
	public void RunEvent( bool _is_force_data_select ) {
		// キャラセレクトから遷移するかのチェック
		if( reserv_select_player_id != 0 ) {
			// 対象キャラのスロットを選択
			int slot_index = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.GetSelectSlotFromPlayerID( reserv_select_player_id );
			// A negative index means no slot holds that player, and the current selection is kept.
			if( slot_index >= 0 ) {
				select_button_no = slot_index;
			}
			// 処理が終わったら消しておく
			reserv_select_player_id = 0;
		}
		// データ強制選択
		if( _is_force_data_select ) {
			// Scrolls the list so the selected slot is in view and bound to a pooled button before
			// the lookup below.
			item_scroll.ForceDataSelect( selectBtnNo );
		}
		// If no pooled button currently shows that slot number, nothing is selected.
		run_event( selectBtnNo );
	}
	/// <summary>
	/// スロットボタン押下イベント実行
	/// </summary>
	/// <param name="_data_number"></param>
	private void run_event( int _data_number ) {
		// データ番目のボタンを捜す
		foreach( CharaSelectButton btn in dic_select_button.Values ) {
			// Pooled buttons are searched by data number, since their names do not match slot
			// numbers after scrolling.
			if( btn.dataNumber != _data_number ) {
				continue;
			}
			// 添え番実行
			run_event( btn );
			break;
		}
	}
	/// <summary>
	/// 今選択中のメニュー実行イベント
	/// </summary>
	/// <param name="_menu_index">メニュー番号</param>
	private void callback_run_event( int _menu_index ) {
		// ボタン記憶をクリアしておく
		array_menu_button[ (int)Menu.TITLE ].SetNonResponse();
		// All three responses are cleared before any check, so later presses do nothing until
		// set_callback_menu binds them again.
		array_menu_button[ (int)Menu.DELETE ].SetNonResponse();
		array_menu_button[ (int)Menu.SELECT ].SetNonResponse();
		// MessageBox表示中は無視
		if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake ) {
			// A press while a message box is open is lost, and the buttons stay unbound until
			// update_slotbtn or SetMenuState(NONE) binds them.
			return;
		}
		switch( (Menu)_menu_index ) {
		case Menu.TITLE:		// タイトルへ
			menu_state = MenuState.TITLE;
			break;
		case Menu.DELETE:		// 上書き初期化実行
			// 選択されていなかったら
			if( null == select_button ) {
				// Delete needs a selected slot.
				return;
			}
			menu_state = MenuState.CHARA_DELETE;
			break;
		case Menu.SELECT:		// 次のメニュー状態実行
			// 選択されていなかったら
			if( null == select_button ) {
				// Select needs a selected slot.
				return;
			}
			switch( select_menu_state ) {
			case MenuState.CHARA_SELECT:
			case MenuState.CHARA_CREATE:
			case MenuState.UNLOCK:
				// Only the three follow-up states are copied; any other value leaves menu_state as
				// it was.
				menu_state = select_menu_state;
				break;
			default:
				break;
			}
			break;
		default:
			return;
		}

		// ウィンドウ隠し
		SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.UI.HideMessageWindow();
	}
	/// <summary>
	/// 削除実行時間初期化
	/// </summary>
	public void InitDeleteTime() {
		// チェック開始時間
		chara_delete_start_time = Time.time;
		// Starting from the full count means the first frame, which computes the same value, does
		// not rewrite the text.
		chara_delete_wait_second = charaDeleteSecond;
	}
	/// <summary>
	/// キャラ削除実行待機状態更新
	/// </summary>
	private void update_delete_chara_waiting() {
		// 残り時間
		int second = charaDeleteSecond - (int)( Time.time - chara_delete_start_time );
		// タイマーが０秒以下なら
		if( second <= 0 ) {
			// 「削除処理」MessageBoxを強制的閉じてMessageBoxの強制操作
			SingletonMonoBehaviour<MessageBoxManager>.Instance.Cancel();
			// メッセージボックス表示（決定するとキャラクター削除）
			msgBox.SetNextMsg( CharaSelectMessageBox.MessageMenu.DELETE_LAST );
			// 削除状態を非操作に変更
			menu_state = MenuState.NONE;
			return;
		}
		// Skips the text update within the same second.
		if( second == chara_delete_wait_second ) {
			return;
		}
		string txt = TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaSelect_MsgDeleteingChara ) + "\n"
					+ string.Format( TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaSelect_WaitDeleteSecond ), second );
		// キャラ削除実行ウィンドウのメッセージで残り時間表示
		SingletonMonoBehaviour<MessageBoxManager>.Instance.SetText( txt );
		// Stored so the message box text changes once per second.
		chara_delete_wait_second = second;
	}
	/// <summary>
	/// メニュー状態設定
	/// </summary>
	/// <param name="_state"></param>
	public void SetMenuState( MenuState _state ) {
		// Setting NONE binds the menu buttons again, since their responses were cleared on the
		// last press.
		menu_state = _state;
		if( _state == MenuState.NONE ) {
			// 各ボタンイベント有効化
			for( int i=0; i<(int)Menu.MAX; ++i ) {
				set_callback_menu( (Menu)i );
			}
		}
	}
	/// <summary>
	/// キャラセレクトの選択用データの予約
	/// </summary>
	/// <param name="_player_id"></param>
	public void ReservSelecSlotFromtPlayerID( int _player_id ) {
		// 選択プレイヤーID保持
		reserv_select_player_id = _player_id;
	}
	/// <summary>
	/// キャラセレクトの次遷移用予約
	/// </summary>
	private int reserv_select_player_id;
	/// <summary>
	/// タイトルに戻る
	/// </summary>
	public void OnGoToTitle() {
		// 次シーンへ移行
		SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.ChangeState( CharaSelectManager.CharaSelectState.LOGOUT );
		// menu_state is cleared before the scene change, so update_menu does not repeat the
		// logout.
		menu_state = MenuState.NONE;
		// ログアウトシーンへ移行
		SceneManager.Instance.LogoutSceneChange( SceneManager.ChangeType.Normal, null );
	}
}
