/*
 * Runs the character-creation screen's UI. The constructor finds the popups, the six look buttons
 * and the two menu buttons under the "CharaCreate" prefab and registers on_button_event with
 * UIManager. Init resets button states and wires the menu callbacks, and the owner calls Update
 * every frame. A released look button goes through chara_make_button_event, which keeps a single
 * selected item in select_item, hides the previous popup and opens the keyboard, sex, voice or
 * shared looks popup. Popups report closing through on_hide_window, which clears the selection and
 * its icon. chara_create_state gates input: only UPDATE_SELECT accepts button events and polls the
 * keyboard.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * @brief キャラクター生成シーンの処理を管理するクラス.
 * @note  UI操作などを管理する.
 **/
public class CharaCreateEvent
{
	/** 名前の最大数 */
	private const int MAX_NAME = 20;

	/** キャラポップアップウィンドウのパス */
	private const string str_path_popup = "/PopUp";

	/** 性別ポップアップウィンドウのパス */
	private const string str_path_popup_sex = "/PopUpSex";

	/** ボイスポップアップウィンドウのパス */
	private const string str_path_popup_voice = "/PopUpVoice";

	/** ウィンドウのパス */
	private const string str_path_window = "/Window";

	/** アイコンオブジェクトへのパス */
	private const string str_path_icon = "/icon";

	/** テキスト設定用のパス */
	private const string str_path_text = "/text";

//======================================================================
// ポップアップ関係

	/** キャラクターポップアップウィンドウ */
	private GameObject gobj_popup = null;

	/** 性別ポップアップウィンドウ */
	private GameObject gobj_popup_sex = null;

	/** ボイスポップアップウィンドウ */
	private GameObject gobj_popup_voice = null;

	/** 選択アイコン */
	private ButtonSelectIcon select_icon = null;

	/** 名前入力用のキーボード */
	private TouchScreenKeyboard keyboard = null;

	/** キャラポップアップ制御クラス */
	private CharaCreatePopUpWindow popup_window = null;

	/** 性別ポップアップ制御クラス */
	private PopUpWindowSex popup_window_sex = null;

	/** ボイスポップアップ制御クラス */
	private PopUpWindowVoice popup_window_voice = null;

	/** 現在表示していPopUp */
	private ICharaCreatePopup current_show_window = null;

	/** メッセージボックスクラス */
	private CharaCreateMessageBox msg_box = null;

	/** キャラ生成シーンのステート */
	private CharaCreateState chara_create_state = CharaCreateState.UPDATE_SELECT;

//======================================================================
// ボタン関係

	/** ボタンへのパス */
	private readonly string[] a_str_path_btn =
	{
		"/Name/ButtonName",
		"/Sex/ButtonSex",
		"/Body/ButtonBody",
		"/Hair/ButtonHair",
		"/Face/ButtonFace",
		"/Voice/ButtonVoice",
	};

	/** 見た目アイコンへのパス */
	private readonly string[] a_str_path_item =
	{
		"/Name",
		"/Sex",
		"/Body",
		"/Hair",
		"/Face",
		"/Voice",
	};

	/** メニューボタンへのパス */
	private readonly string[] a_str_path_menu =
	{
		"/Menu/ButtonCancel",		// キャンセル
		"/Menu/ButtonEnter",		// 決定
	};


//======================================================================
// 外部パラメータ

	/** キャラクターの見た目のボタン */
	private ButtonAnimation[] a_chara_btn = new ButtonAnimation[(int)SelectItem.MAX];

	/** 見た目のアイコン */
	private RectTransform[] a_rect_item = new RectTransform[(int)SelectItem.MAX];

	/** メニューボタン */
	private CommonButton[] array_menu_button = new CommonButton[(int)SelectMenu.MAX];

//======================================================================
// 内部パラメータ
	/** 選択中の情報 */
	private SelectItem select_item = SelectItem.NONE;

//======================================================================


	/**
	 * @brief 性別を取得する.
	 * @return 性別を返す.
	 **/
	public Geo.Common.Player.LooksParameters.SexTypeCode currentSexType
	{
		// CharaCreateManager.CalcVoiceType reads this to choose between the male and female voice
		// lists; with no sex popup it falls back to MALE.
		get
		{
			return ( popup_window_sex != null )
				? popup_window_sex.sexType
				: Geo.Common.Player.LooksParameters.SexTypeCode.MALE
			;
		}
	}

	/** 外部操作できるようになっているかどうか */
	public bool isUpdateSelect
	{
		get
		{
			// CharaCreateManager.IsEnableControll returns this value, so window focus treats the
			// screen as operable only in UPDATE_SELECT.
			return ( chara_create_state == CharaCreateState.UPDATE_SELECT );
		}
	}

	/** 
	 * @brief コンストラクタ
	 **/
	public CharaCreateEvent()
	{
		string str_prefab_name = "CharaCreate";

		// キャラポップアップウィンドウに対する参照を設定
		gobj_popup = UIManager.FindChildObject(
			 str_prefab_name + str_path_popup);
		// Every popup controller gets on_hide_window, so closing any of them clears the selected
		// item, releases its button and hides the selection icon.
		popup_window = new CharaCreatePopUpWindow(on_hide_window);

		// 性別ポップアップウィンドウに対する参照を設定
		gobj_popup_sex = UIManager.FindChildObject(
			str_prefab_name + str_path_popup_sex );
		popup_window_sex = new PopUpWindowSex(on_hide_window);

		// ボイスポップアップウィンドウに対する参照を設定
		gobj_popup_voice = UIManager.FindChildObject(
			 str_prefab_name + str_path_popup_voice );
		popup_window_voice = new PopUpWindowVoice(on_hide_window);

//======================================================================
		find_btn_obj();
		find_menu_btn();
//======================================================================

		// 選択アイコンの制御クラスを作成
		select_icon = new ButtonSelectIcon(str_prefab_name + "/Window/icon");

		// Popups start hidden here, and Init hides them again, so a re-initialization also closes
		// any popup left open.
		set_active_popup_all(false);

		// ボタンイベントを設定
		SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent(on_button_event);

		// メッセージボックスのクラスを作成
		msg_box = new CharaCreateMessageBox(this);

		// 選択中の情報を初期化
		select_item = SelectItem.NONE;
	}

	/** 
	 * @brief 初期化
	 **/
	public void Init()
	{
		// 初期状態を非アクティブにする
		for( int i = 0; i<(int)SelectItem.MAX; ++i )
		{
			// This relies on find_btn_obj having filled every slot from 0 to MAX-1; it releases
			// every look button so none appears pressed.
			a_chara_btn[i].SetEnable(false);
		}

		for( int i=0; i<(int)SelectMenu.MAX; ++i )
		{
			// Casting the loop index reaches CANCEL (0) and ENTER (1); MAX is never passed because
			// the loop stops before it.
			set_callback_menu_button_event((SelectMenu)i );
		}

		set_active_popup_all(false);

		// Each sub-controller is reset after the popups are hidden. This order lets their own Init
		// run against inactive objects.
		popup_window.Init();
		popup_window_sex.Init();
		popup_window_voice.Init();

		select_icon.Init();
		msg_box.Init();
		
		// 初期状態でキャラを作る
		chara_create_state = CharaCreateState.UPDATE_SELECT;

		// 選択中の情報を初期化
		select_item = SelectItem.NONE;
	}
	
	/** 
	 * @brief 破棄を行う
	 **/
	public void Destroy()
	{
		// ボタンイベントを解除
		SingletonMonoBehaviour<UIManager>.Instance.DelButtonEvent(on_button_event);
		// Unregistering the handler means the UIManager instance no longer calls on_button_event
		// for this object after the screen is torn down.
		popup_window.Uninit();
		popup_window_voice.Uninit();
	}


	/** 
	 * @brief メニューボタンのイベントを設定
	 **/
	private void set_callback_menu_button_event(
		SelectMenu _select_menu )
	{
		int index = (int)_select_menu;
		switch( _select_menu )
		{
		case SelectMenu.CANCEL:
		case SelectMenu.ENTER:
			// The index is handed back as the callback argument, which callback_menu_button_event
			// casts to SelectMenu; for example, the Enter button returns 1, which becomes ENTER.
			array_menu_button[index].SetResponse(callback_menu_button_event, index );
			array_menu_button[index].SetDestinationColor();
			break;
		}
	}

	/** 
	 * @brief 更新を行う
	 **/
	public void Update()
	{
		// NAME_CHECK and FINISH skip keyboard and sex-popup polling, but the message box and the
		// selection icon below still update in every state.
		switch( chara_create_state )
		{
		case CharaCreateState.UPDATE_SELECT:
			update_keyboard_event();
			update_sex_popup_window();
			break;
		case CharaCreateState.NAME_CHECK:
			break;
		}
		msg_box.Update();

		select_icon.Update();
	}

	/** 
	 * @brief キーボードの入力を受け取る
	 **/
	private void update_keyboard_event()
	{
		// iPhone

		if( !TouchScreenKeyboard.isSupported || keyboard == null )
		{	return;	}

		// When the keyboard reports completion, keyboard_text_check stores the name and sets
		// keyboard to null. The early return above then stops further polling, so this branch runs
		// once per keyboard session.
		if( keyboard.done == true )
		{
			keyboard_text_check();
			// NONE (7) sorts after MAX (6), so the check against MAX keeps NONE from indexing
			// a_chara_btn.
			if( select_item < SelectItem.MAX )
			{
				a_chara_btn[(int)select_item].SetEnable(false);
			}
			select_item = SelectItem.NONE;
			select_icon.Hide();
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			return;
		}

		// A cancelled keyboard leaves the stored name untouched and drops the keyboard so it is
		// not polled again.
		if( keyboard.wasCanceled == true)
		{
			if( select_item < SelectItem.MAX )
			{
				a_chara_btn[(int)select_item].SetEnable(false);
			}
			select_item = SelectItem.NONE;
			select_icon.Hide();
			keyboard = null;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
			return;
		}
	}


	/** 
	 * @brief 性別選択のウィンドウを更新する
	 **/
	private void update_sex_popup_window()
	{
		// This only matters while SEX is selected. Once the sex popup's object becomes inactive,
		// the selection, button and icon are cleared here instead of through a hide callback.
		if( select_item != SelectItem.SEX )
		{	return;	}

		// While the sex popup is still open, the selection stays as it is.
		if( gobj_popup_sex.activeSelf == true )
		{	return;	}

		a_chara_btn[(int)select_item].SetEnable(false);
		select_item = SelectItem.NONE;
		select_icon.Hide();
	}


	/** 
	 * @brief メッセージボックスを表示
	 **/
	public void ShowMsgBox( CharaCreateMessageBox.MessageMenu _message_type )
	{
		// Setting UPDATE_SELECT again re-enables button input and keyboard polling after any other
		// state set through SetState.
		msg_box.SetNextMsg(_message_type);
		chara_create_state = CharaCreateState.UPDATE_SELECT;
	}


	/** 
	 * @brief キーボードで入力した名前をチェック
	 **/
	private void keyboard_text_check()
	{
		string check_name = keyboard.text;

		// Null or empty text skips the cleaning and is stored as it is; pressing Enter later shows
		// the NAME_NONE message for such a name.
		if( !string.IsNullOrEmpty(check_name) == true)
		{
			// 不要文字除去
			check_name = Geo.Common.WordChecker.RemoveSpecialChar(check_name);
			check_name = Geo.Common.WordChecker.RemoveUnityRechTextTag(check_name);

			// 指定した文字数の文字列に絞る
			if( check_name.Length > 10 )
			{
				// Cleaned names longer than 10 characters keep only their first 10; for example, a
				// 14-character entry is cut to characters 0 to 9.
				check_name = check_name.Substring(0, 10);
			}
		}

		// The label is filled from charaParam.Name after SetName, so it shows exactly what SetName
		// stored.
		SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.SetName(check_name);
		SingletonDeletableMonoBehaviour<CharaCreateWindowManager>.Instance.SetText(
			CharaCreateWindowManager.TextElem.NAME,
			SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.Name);

		// Clearing the reference ends polling in update_keyboard_event until create_name opens a
		// new keyboard.
		keyboard = null;
	}

//======================================================================
// ボタン検索関係

	/** 
	 * @brief ボタンを検索する
	 **/
	private void find_btn_obj()
	{
		string str_prefab_name = "CharaCreate";

		// 見た目のボタン
		for( int i = 0; i < (int)SelectItem.MAX; ++i )
		{
			// ボタン
			if( a_chara_btn[i] == null )
			{
				// The wrapper and its label are created only for an empty slot, so a second call
				// keeps the existing buttons. A path built here looks like
				// "CharaCreate/Window/Sex/ButtonSex".
				a_chara_btn[i] = new ButtonAnimation(
					str_prefab_name +
					str_path_window +
					a_str_path_btn[i],
					false );

				// ボタンのテキストを設定
				WordsAndText.MenuTextID textID = WordsAndText.MenuTextID.Name;
				// Each look item maps to its label text; note that BODY uses the Skin text ID.
				switch( (SelectItem)i )
				{
				case SelectItem.NAME:	// 名前
					textID = WordsAndText.MenuTextID.Name;
					break;
				case SelectItem.SEX:	// 性別
					textID = WordsAndText.MenuTextID.Sex;
					break;
				case SelectItem.BODY:	// 体型
					textID = WordsAndText.MenuTextID.Skin;
					break;
				case SelectItem.HAIR:	// 髪型
					textID = WordsAndText.MenuTextID.Hair;
					break;
				case SelectItem.FACE:	// 顔
					textID = WordsAndText.MenuTextID.Face;
					break;
				case SelectItem.VOICE:	// 声
					textID = WordsAndText.MenuTextID.Voice;
					break;
				default:
					continue;
				}
				// This is the button's child text object, for example
				// "CharaCreate/Window/Name/ButtonName/text". If it is missing, the label keeps its
				// prefab text.
				GameObject goText =  
					UIManager.FindChildObject(
						 str_prefab_name +
						 str_path_window +
						 a_str_path_btn[i] +
						 str_path_text );
				if( goText != null )
				{
					Text components = goText.GetComponent<Text>();
					components.text = Singleton<TextDataManager>.Instance.GetMenuTextData(textID);
				}
			}
			// アイテムに設定されたアイコン
			GameObject gobj = UIManager.FindChildObject(
				str_prefab_name +
				str_path_window +
				a_str_path_item[i] );
			// a_rect_item is refreshed on every call, even for buttons that already existed.
			a_rect_item[i] = gobj.GetComponent<RectTransform>();
		}
	}

	/** 
	 * @brief メニューボタンを検索する
	 **/
	private void find_menu_btn()
	{
		string str_prefab_name = "CharaCreate";

		// メニューボタン
		for( int i = 0; i < (int)SelectMenu.MAX; ++i )
		{
			// ボタン
			GameObject gobj = UIManager.FindChildObject(
				str_prefab_name +
				a_str_path_menu[i] );
			// The button component is stored before its label is set, so Init can later attach
			// callbacks to both menu buttons.
			array_menu_button[i] = gobj.GetComponent<CommonButton>();

			WordsAndText.MenuTextID textID;
			switch( (SelectMenu)i )
			{
			case SelectMenu.CANCEL:
				textID = WordsAndText.MenuTextID.Cancel;
				break;
			case SelectMenu.ENTER:
				textID = WordsAndText.MenuTextID.Enter;
				break;
			default:
				continue;
			}

			gobj =  
				UIManager.FindChildObject(
					 str_prefab_name +
					 a_str_path_menu[i] +
					 str_path_text );
			if( gobj != null )
			{
				Text components = gobj.GetComponent<Text>();
				components.text = Singleton<TextDataManager>.Instance.GetMenuTextData(textID);
			}
		}
	}

	
//======================================================================

	/** 
	 * @brief ボタンイベント
	 * @param[in] _state    ボタンの入力状態
	 * @param[in] _game_obj ボタンオブジェクト
	 * @param[in] _id       ボタンID
	 **/
	private void on_button_event( 
		ButtonEventState _state, GameObject _game_obj, int _id )
	{
		// After OnCancel sets FINISH, or in NAME_CHECK, every button event is dropped, including
		// look-button presses.
		if( chara_create_state != CharaCreateState.UPDATE_SELECT )
		{
			return;
		}

		switch( _state )
		{
		// On a release outside the button, pressed visuals are reset while the current selection
		// is kept.
		case ButtonEventState.Cancel:	// ボタンが別の場所で離された
			button_up_outside_event();
			break;
		case ButtonEventState.Touch:		// ボタンが押された
			button_down_event(_game_obj);
			break;
		case ButtonEventState.Select:		// ボタンが離された
			button_up_event(_game_obj);
			break;
		}
	}

	/** 
	 * @brief UI操作イベント示唆ボタンが別の場所で離された
	 **/
	private void button_up_outside_event()
	{
		// すべてのボタンの押下状態を解除する
		for( int i=0; i<(int)SelectItem.MAX; ++i )
		{
			// Every look button is released first, clearing whichever one the aborted touch had
			// lit.
			a_chara_btn[i].SetEnable(false);
		}

		// 選択した見た目のボタンだけは常に押した状態にしておく
		if( select_item < SelectItem.MAX )
		{
			// Then only the selected item is lit again, so the open item always looks pressed.
			a_chara_btn[(int)select_item].SetEnable(true);
		}
	}

	/** 
	 * @brief ボタンが押された
	 * @param[in] _game_obj ボタンオブジェクト
	 **/
	private void button_down_event(GameObject _game_obj)
	{
		for( int i=0; i<(int)SelectItem.MAX; ++i )
		{
			if( a_chara_btn[i] == null )
			{	continue;	}
			// Buttons are matched by GameObject identity. Menu buttons are not in a_chara_btn, so
			// they are handled only through their own callbacks.
			if( a_chara_btn[i].gameObj == _game_obj )
			{
				a_chara_btn[i].SetEnable(true);
			}
		}
	}

	/** 
	 * @brief ボタンが離された
	 * @param[in] _game_obj ボタンオブジェクト
	 **/
	private void button_up_event(GameObject _game_obj)
	{
		// 見た目ボタンのイベントの場合
		for( int i=0; i<(int)SelectItem.MAX; ++i )
		{
			if( a_chara_btn[i] == null )
			{	continue;	}
			// Only the button whose object matches runs chara_make_button_event; touch-down alone
			// never changes the selection.
			if( a_chara_btn[i].gameObj != _game_obj )
			{	continue;	}

			// ボタンにあったイベントを実行
			chara_make_button_event( (SelectItem)i );
		}
	}
	
//======================================================================
// メニューボタン用イベント

	/** 
	 * @brief メニューボタンのコールバック
	 * @param[in] _select_menu_index 選択したメニュー
	 **/
	private void callback_menu_button_event( 
		int _select_menu_index )
	{
		// The int comes from the index given to SetResponse in set_callback_menu_button_event.
		SelectMenu select_menu = (SelectMenu)_select_menu_index;

		// イベント内でメスとが開いたので再度登録
		set_callback_menu_button_event( select_menu );

		// メッセージボックスがアクティブの場合処理を行わない
		if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake )
		{
			return;
		}

		switch( select_menu )
		{
		case SelectMenu.CANCEL:
			msg_box.SetNextMsg(CharaCreateMessageBox.MessageMenu.CANCEL);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
			break;
		case SelectMenu.ENTER:
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			// Enter with a null or empty name shows NAME_NONE instead of the ENTER confirmation;
			// both paths play the enter sound.
			if( string.IsNullOrEmpty(SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.Name) == true ) {
				msg_box.SetNextMsg(CharaCreateMessageBox.MessageMenu.NAME_NONE);
			}
			else {
				msg_box.SetNextMsg(CharaCreateMessageBox.MessageMenu.ENTER);
			}
			break;
		}
	}

//======================================================================
// 見た目ボタン用イベント

	/** 
	 * @brief キャラ作成用ボタンが押されたイベント
	 * @param[in] _item 選択した項目
	 **/
	private void chara_make_button_event(SelectItem _item)
	{
		// 前回選択したボタンの状態を変更する
		if( select_item < SelectItem.MAX )
		{
			// The previous item's button is released before anything else, so at most one look
			// button stays pressed.
			a_chara_btn[(int)select_item].SetEnable(false);
		}

		// 前回選択していた項目を取る
		SelectItem prev_item = select_item;

		// ポップアップを非表示にする
		if( current_show_window != null )
		{
			// Any open popup is hidden and forgotten before the new item is handled. This is why
			// pressing a different item swaps popups directly.
			current_show_window.Hide();
			current_show_window = null;
		}
		
		// 同じ項目を押した場合、キャンセル扱いにする
		if( _item == prev_item )
		{
			// Pressing the selected item again closes its popup and plays the cancel sound, but
			// select_item keeps its value.
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
		}
		else
		{
			// 押されたものを今選択している項目と
			select_item = _item;

			// ウィンドウを表示する
			show_window_event( prev_item );
		}
	}

	/** 
	 * @brief ウィンドウを閉じた時に呼ばれるコールバック
	 **/
	private void on_hide_window()
	{
		// This guard excludes only NONE; select_item otherwise holds a value below MAX here.
		if( select_item != SelectItem.NONE )
		{
			a_chara_btn[(int)select_item].SetEnable(false);
		}
		select_item = SelectItem.NONE;
		select_icon.Hide();
	}

	/** 
	 * @brief ウィンドウの表示イベント
	 * @param[in] _prev_item 前回選択していた項目
	 **/
	private void show_window_event( SelectItem _prev_item )
	{
		// 効果音を鳴らす
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);

		// 現在選択しているのを押した状態にする
		a_chara_btn[(int)select_item].SetEnable(true);
		
		// 選択しているもので処理を変える
		switch( select_item )
		{
		case SelectItem.NAME:
			// NAME opens a keyboard instead of a popup, so current_show_window stays null; the
			// camera zoom returns to DEFAULT.
			create_name();
			SingletonDeletableMonoBehaviour<CharaCreatePlayerCtrl>.Instance.TargetZoom(CharaCreatePlayerCtrl.ZoomTarget.DEFAULT);
			break;
		case SelectItem.SEX:
			popup_window_sex.Show();
			current_show_window = popup_window_sex;
			break;
		case SelectItem.BODY:
		case SelectItem.HAIR:
		case SelectItem.FACE:
			// BODY, HAIR and FACE share a single popup, which receives the item and the button's
			// world-space y position.
			popup_window.Show( select_item, a_chara_btn[(int)select_item].gameObj.transform.position.y );
			current_show_window = popup_window;
			break;
		case SelectItem.VOICE:
			popup_window_voice.Show();
			current_show_window = popup_window_voice;
			break;
		}

		// アイコンの表示
		if( _prev_item == SelectItem.NONE )
		{
			// Coming from no selection, the icon is shown on the button; when switching from
			// another item, it moves to the new button.
			select_icon.Show( a_chara_btn[(int)select_item].gameObj );
		}
		else
		{
			select_icon.Move( a_chara_btn[(int)select_item].gameObj );
		}
	}

	/** 
	 * @brief 表示関係のオブジェクトのアクティブを設定する
	 **/
	private void set_active_popup_all( bool _active )
	{
		// All three popup objects are toggled together; each must have been found in the
		// constructor.
		gobj_popup.SetActive(_active);
		gobj_popup_sex.SetActive(_active);
		gobj_popup_voice.SetActive(_active);
	}

	/** 
	 * @brief キーボードで名前を設定する
	 **/
	private void create_name()
	{
		if( keyboard != null )
		{
			// A keyboard that is already open is deactivated and dropped before a new one opens,
			// so only one is ever polled.
			keyboard.active = false;
			keyboard = null;
		}

		// 前回入力した名前を取得する
		string str = SingletonDeletableMonoBehaviour<CharaCreateManager>.Instance.charaParam.Name;

		// iPhoneよう
		keyboard = TouchScreenKeyboard.Open(
			str,
			TouchScreenKeyboardType.Default );
	}

	/** 
	 * @brief 状態を設定する
	 **/
	public void SetState(CharaCreateState _state)
	{
		// Any state other than UPDATE_SELECT blocks button events and keyboard polling until
		// ShowMsgBox or Init resets it.
		chara_create_state = _state;
	}

	/** 
	 * @brief キャンセル処理
	 **/
	public void OnCancel()
	{
		// 処理を受け付けないようにする
		SetState(CharaCreateState.FINISH);

		// キャラクター選択画面に戻る
		SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.SceneChange(CharaSelectSceneManager.Scene.SELECT);
	}

	/** キャラクター生成シーンのステート */
	public enum CharaCreateState
	{
		/// <summary>
		/// Only UPDATE_SELECT lets button events and keyboard polling through.
		/// </summary>
		UPDATE_SELECT = 0,				// 選択処理が可能な状態
		NAME_CHECK,						// 名前チェック
		FINISH,
	};


	/** 選択できるアイテム */
	public enum SelectItem
	{
		NAME = 0,
		SEX,
		BODY,
		HAIR,
		FACE,
		VOICE,
		/// <summary>
		/// MAX (6) sizes a_chara_btn and a_rect_item and bounds every loop. NONE is placed after
		/// it, so "&lt; MAX" checks exclude it.
		/// </summary>
		MAX,
		NONE,
	};

	/** 選択できるメニューボタン */
	public enum SelectMenu
	{
		/// <summary>
		/// The values 0 and 1 are the array_menu_button indexes and the callback arguments; MAX is
		/// the array size.
		/// </summary>
		CANCEL,
		ENTER,
		MAX,
	}
}
