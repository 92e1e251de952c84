/*
 * Drives the equipment selection popup, which holds one pre-built scroll view each for the Big,
 * Medium and Small button types. Show activates one of them, fills it with the button data list
 * and attaches the shared scroll bar. Select and long-press events from the views go to the
 * callbacks given to SetEquipButtonCallback. The detach button asks UIEquipChangeManager for
 * confirmation before reporting the part with zero ids through remove_change_callback. Show puts
 * EquipSelectManager into the popup state and registers with WindowFocusManager. Update, when the
 * window is not shown, asks EquipSelectManager to return to the previous state. InitalizeSetting
 * has to supply equip_select before Hide runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using UnityEngine.UI;

/// <summary>
/// ポップアップ
/// </summary>
public class EquipPopUp : IWindow, IEquipPopUp
{
    // ポップアップビュー管理リスト
    private class PopUpViewParam
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_path_rect">パスで使用する 矩形オブジェクト名</param>
        /// <param name="_name_button_base">装備ボタンのオブジェクト名ベース</param>
        /// <param name="_max_button_count">生成する装備ボタンの最大数</param>
        /// <param name="_button_size">装備ボタン1個の縦サイズ</param>
        public PopUpViewParam( string _path_rect, string _name_button_base, int _max_button_count, float _button_size )
        {
            this.pathRect = _path_rect;
            this.nameButtonBase = _name_button_base;
            this.maxButtonCount = _max_button_count;
            this.buttonSize = _button_size;
        }
        /// <summary>
        /// Fixed at construction. maxButtonCount is how many child objects, named nameButtonBase
        /// followed by an index from 0, PopUpView looks up.
        /// </summary>
        public string pathRect { get; private set; } 
        public string nameButtonBase { get; private set; } 
        public int maxButtonCount { get; private set; }
        public float buttonSize { get; private set; }
    }

    /// <summary>
    /// Wraps one scroll view whose fixed pool of button objects is recycled by ItemReuseScroll. The
    /// scroll reports which data index a named button now shows, and the view redraws that button
    /// from the list given to Show.
    /// </summary>
    private class PopUpView
    {
        public PopUpView( GameObject _game_object, PopUpViewParam _param, EquipButton.ButtonType _button_type )
        {
            if( null == _game_object )
            {
                return;
            }
            if( _param == null )
            {
                return;
            }

            this.gameObject = _game_object;

            // itemReuseScroll取得
            var scroll_view = gameObject.transform.Find( PATH_SCROLL_VIEW );
            this.itemScroll = scroll_view.GetComponent<ItemReuseScroll>();

            // コンテンツサイズにあわせるコンポーネントのサイズ調整
            var size_fitter = scroll_view.gameObject.GetComponentWithAdd<ContentSizeFitter>();
            // Both axes fit to preferred size, so the scroll content resizes to its children.
            size_fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            size_fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

            this.view_param = _param;

            // スクロールコールバック
            this.itemScroll.RegisterEvent( change_button_event );

            // ラジオボタン取得
            this.radio_button = scroll_view.GetComponent<ItemReuseRadioBlinkAlphaButton>();
            // Select and LongPress forward to the outer callbacks, while Play and Stop drive the
            // button's own effect.
            this.radio_button.SetCallbackEvent( CallbackButtonType.Select, this.on_select_event );
            this.radio_button.SetCallbackEvent( CallbackButtonType.Play, this.on_play_event );
            this.radio_button.SetCallbackEvent( CallbackButtonType.Stop, this.on_stop_event );
            this.radio_button.SetCallbackEvent( CallbackButtonType.LongPress, this.on_long_press_event );
        
            this.dic_button.Clear();

            // ボタンオブジェクト取得
            for( int i = 0; i < this.view_param.maxButtonCount; i++ )
            {
                // Buttons are keyed by full object name, for example EquipButtonSmall_0 to
                // EquipButtonSmall_7 for the small view. These are the names the scroll and radio
                // events pass back.
                string nameButton = this.view_param.nameButtonBase + i;
                var button = scroll_view.Find( nameButton );

                // 装備ボタンの取得
                var equip_button = button.gameObject.GetComponent<EquipButton>();

                // 登録
                this.dic_button.Add( nameButton, equip_button );
            }

            // Stays null until Show, so change_button_event ignores recycle events that arrive
            // before any data exists.
            this.list_button_data  = null;
        }

        public ItemReuseScroll itemScroll { get; private set; }
        public GameObject gameObject { get; private set; }
        public bool isShowScrollBar
        {
            get { return itemScroll.isEnableScrollableMoveHeight; }
        }

        // スクロールヴューパス
        private const string PATH_SCROLL_VIEW = "ScrollView";

        // 装備ボタン生成パラメータ
        private EquipPopUp.PopUpViewParam view_param;

        // 装備ボタンリスト
        private Dictionary<string, EquipButton> dic_button = new Dictionary<string, EquipButton>();

        // ManyItemScroll制御用
        private ItemReuseRadioBlinkAlphaButton radio_button;

        private List<EquipButtonData> list_button_data;
        private int max_data;

        /// <summary>
        /// Index of the equipped entry, or negative when the slot is empty. Only the row whose
        /// index equals it is drawn as equipped.
        /// </summary>
        private int equip_no;

        // コールバック
        private EquipButtonCallbackEvent select_callback;
        private EquipButtonCallbackEvent longpress_callback;
        
        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            this.gameObject.SetActive( false );
        }

        /// <summary>
        /// Called by ItemReuseScroll whenever a pooled button is given a data index. Unknown names,
        /// missing data, and indexes outside 0 to max_data-1 are ignored.
        /// </summary>
        private void change_button_event( int _data_number, string _obj_name )
        {
            if( this.dic_button.ContainsKey( _obj_name ) == false )
            {
                return;
            }
            if( this.list_button_data == null )
            {
                return;
            }
            if( _data_number < 0 || _data_number >= max_data )
            {
                return;
            }
            // ボタン取得
            var button = this.dic_button[ _obj_name ];

            // リストデータからボタン情報に反映
            var button_info = this.list_button_data[ _data_number ];

            // 状態遷移
            button.Change( button_info, ( _data_number == this.equip_no ) );
        }

        // メニュー表示
        public void Show( int _equip_no, List<EquipButtonData> _list_button_data )
        {
            if( _list_button_data == null )
            {
                return;
            }
            this.gameObject.SetActive( true );
            // A negative equip number still scrolls to index 0, while equip_no keeps the negative
            // value. For example, -1 jumps to the first item and no row compares equal to -1.
            int select_index = _equip_no;
            if( _equip_no < 0 )
            {
                select_index = 0;
            }

            this.equip_no = _equip_no;
            this.list_button_data = _list_button_data;

            this.max_data = _list_button_data.Count;

            this.itemScroll.SetDataSize( this.max_data );
            this.itemScroll.ForceDataSelect( select_index );
        }

        // 装備ボタンの検索
        private EquipButton find_button( string _button_name )
        {
            if( this.dic_button.ContainsKey( _button_name ) == false )
            {
                return null;
            }

            // ボタン取得
            return this.dic_button[ _button_name ];
        }

        // selectボタンイベント
        private void on_select_event( string _button_name )
        {
            var button = this.find_button( _button_name );
            if( null == button )
            {
                return;
            }

            // 装備ボタンの選択イベント
            if( this.select_callback != null )
            {
                this.select_callback( button );
            }
        }

        /// <summary>
        /// 演出再生
        /// </summary>
        private void on_play_event( string _button_name )
        {
            var button = this.find_button( _button_name );
            if( null == button )
            {
                return;
            }

            // ボタン再生
            button.OnPlay();
        }

        /// <summary>
        /// 演出停止
        /// </summary>
        private void on_stop_event( string _button_name )
        {
            var button = this.find_button( _button_name );
            if( null == button )
            {
                return;
            }

            // ボタン停止
            button.OnStop();
        }

        /// <summary>
        /// 長押しイベント
        /// </summary>
        private void on_long_press_event( string _button_name )
        {
            var button = this.find_button( _button_name );
            if( null == button )
            {
                return;
            }

            // 長押しイベント
            if( this.longpress_callback != null )
            {
                this.longpress_callback( button );
            }
        }

        public void SetCallback( EquipButtonCallbackEvent _select_callback, EquipButtonCallbackEvent _long_press_callback )
        {
            this.select_callback = _select_callback;
            this.longpress_callback = _long_press_callback;
        }
	
        /// <summary>
        /// 制御を有効にする
        /// </summary>
        public void SetEnable( bool _enable )
        {
            // ラジオボタン解除
            if( _enable == true )
            {
                // Enabling clears every radio selection first, so a reopened popup starts with
                // nothing selected.
                this.radio_button.DeselectImmediateAll();
            }

            this.radio_button.SetEnable( _enable );            
            this.itemScroll.SetEnableMove( _enable );
        }
    }

    private PopUpWindow popup_window;

    /// <summary>
    /// Fragments are appended to the menu root in the constructor. For example, SubMenu/EquipMenu +
    /// /PopUp + /Menu + /Sort + /text locates the sort label.
    /// </summary>
    private string PATH_POPUP = "/PopUp";
    private string PATH_MASK = "/Mask";
    private string PATH_MENU = "/Menu";
    private string PATH_SORT = "/Sort";
    private string PATH_TEXT = "/text";
    private string PATH_SCROLL_BAR = "/ScrollBar";

    private string NAME_CLOSE = "PopUpClose";
    private string NAME_BUTTON_REMOVE = "EquipRemoveButton";

    private CommonButton close_button;
    private CommonButton remove_button;

    /// <summary>
    /// Unlike the other fragments, this path already includes /PopUp.
    /// </summary>
    private string PATH_NO_ITEM_TEXT = "/PopUp/non_item_text";
    private GameObject non_item_text_object;


    private ItemReuseScrollBar scroll_bar;

    // ビューのリスト
    private List<PopUpView> list_view = new List<PopUpView>();

    // 装備ボタンの生成パラメータ
    private PopUpViewParam view_param_big = new PopUpViewParam( "/ScrollRectBig", "EquipButtonBig_", 5, 158.0f );
    /// <summary>
    /// Big and Medium each pool 5 buttons of height 158, and Small pools 8 of height 94. The counts
    /// have to match the button objects in the scene, because the lookup loop dereferences every
    /// object it finds.
    /// </summary>
    private PopUpViewParam view_param_medium = new PopUpViewParam( "/ScrollRectMedium", "EquipButtonMedium_", 5, 158.0f );
    private PopUpViewParam view_param_small = new PopUpViewParam( "/ScrollRectSmall", "EquipButtonSmall_", 8, 94.0f );

    // ボタン種類
    private EquipButton.ButtonType button_type;

    /// <summary>
    /// Both are remembered from the last Show for the detach flow. is_empty_equip is true when Show
    /// received a negative equip number.
    /// </summary>
    private EquipPartsType current_parts_type;
    private bool is_empty_equip;

    // 選択可能なパーツか
    private IEquipSelect equip_select;

    // 装備、取得コールバック
    public Action<EquipPartsType, long, int> remove_change_callback = null;

    // コンストラクタ
    public EquipPopUp()
    {
        string path = "SubMenu/EquipMenu";

        // ポップアップウィンドウを取得
        var go = this.find_gameobject( path + PATH_POPUP );
        this.popup_window = go.GetComponentWithAdd<PopUpWindow>();

        // 文字列
        go = this.find_gameobject( path + PATH_POPUP + PATH_MENU + PATH_SORT + PATH_TEXT );
        go.GetComponent<Text>().text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Sort );

        // 閉じるボタンを取得
        go = find_gameobject( path + PATH_POPUP + "/" + NAME_CLOSE );
        this.close_button = go.GetComponent<CommonButton>();

        // 装備解除ボタン
        go = find_gameobject( path + PATH_POPUP + PATH_MENU + "/" + NAME_BUTTON_REMOVE );
        this.remove_button = go.GetComponent<CommonButton>();

        go = find_gameobject( path + PATH_POPUP + PATH_MENU + "/" + NAME_BUTTON_REMOVE + PATH_TEXT );
        var remove_text = go.GetComponent<Text>();
        remove_text.text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Detach );

        // スクロールバー
        go = find_gameobject( path + PATH_POPUP + PATH_SCROLL_BAR );
        this.scroll_bar = go.GetComponent<ItemReuseScrollBar>();

        // ビュー検索
        this.find_item_scroll( path + PATH_POPUP + PATH_MASK );

        // テキストなしオブジェクト
        this.non_item_text_object = find_gameobject( path + PATH_NO_ITEM_TEXT );
        var non_item_text = non_item_text_object.GetComponent<Text>();
        non_item_text.text = TextDataManager.Instance.GetMenuTextData( WordsAndText.MenuTextID.HasNotEquip );

        // 初期化
        this.Init();
    }


    // GameObject検索
    private GameObject find_gameobject( string _path )
    {
        GameObject go = UIManager.FindChildObject( _path );
        return go;
    }

    // アイテムスクロール取得
    private void find_item_scroll( string _path )
    {
        // リストクリア
        this.list_view.Clear();

        // Show and Init index list_view by the integer button type. That lines up with this list
        // only while the handled types are the enum's leading values, in order.
        for( int i = 0; i < (int)EquipButton.ButtonType.Max; i++ )
        {
            EquipButton.ButtonType button_type = (EquipButton.ButtonType)i;

            PopUpViewParam view_param = null;
            switch( button_type )
            {
                case EquipButton.ButtonType.Big: { view_param = view_param_big; } break;
                case EquipButton.ButtonType.Medium: { view_param = view_param_medium; } break;
                case EquipButton.ButtonType.Small: { view_param = view_param_small; } break;
                default: continue;
            }

            var go = find_gameobject( _path + view_param.pathRect );

            // ポップアップビューを生成
            PopUpView view = new PopUpView( go, view_param, button_type );

            // リストに追加
            this.list_view.Add( view );
        }
    }

    /// <summary>
    /// ポップアップ表示
    /// </summary>
    public bool isShow
    {
        get { return this.popup_window.isShow; }
    }

    /// <summary>
    /// ドラッグ中
    /// </summary>
    public bool isDrag
    {
        get
        {
            bool is_drag = false;
            foreach( PopUpView view in this.list_view )
            {
                // True if any view is mid-scroll, hidden ones included. The mannequin controller
                // checks this through IEquipPopUp before rotating.
                is_drag |= view.itemScroll.isScrollMove;
            }
            return is_drag;
        }
    }

    /// <summary>
    /// 初期化設定
    /// </summary>
    public void InitalizeSetting( IEquipSelect _equip_select )
    {
        this.equip_select = _equip_select;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Hides without animation and disables input, then deactivates every view, so nothing is
        // visible until Show.
        this.popup_window.HideImmediately();

        this.SetEnable( false );

        // ビューの初期化
        for( int i = 0; i < (int)EquipButton.ButtonType.Max; i++ )
        {
            this.list_view[ i ].Init();
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // 閉じる
        if( this.popup_window.isShow == false )
        {
            // 戻す
            Singleton<EquipSelectManager>.Instance.ChangePrevEquipState();
        }
    }

    // 閉じるコールバック
    private void callback_close()
    {
        // コールバック設定
        this.close_button.SetResponse( this.callback_close );

        // ポップアップを閉じる
        this.Hide();
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void Show(
            EquipPartsType _parts_type,
            List<EquipButtonData> _list_button_data,
            int _equip_no, EquipButton.ButtonType _button_type )
    {
        // Ignored while already shown, so a second Show cannot swap the list under an open popup.
        if( this.isShow == true )
        {
            return;
        }

        this.current_parts_type = _parts_type;
        this.is_empty_equip = ( _equip_no < 0 );

        // ポップアップ閉じる
        this.close_button.SetResponse( this.callback_close );

        // 解除対象か
        if( EquipDataUtility.IsRemoveType( _parts_type ) == false )
        {
            // 解除系のパーツ以外では解除ボタンを非表示にする
            this.remove_button.gameObject.SetActive( false );
        }
        else
        {
            if ( remove_button.gameObject.activeSelf == false )
            {
                remove_button.gameObject.SetActive( true );
            }

            // With nothing equipped, the detach button is shown but deactivated. SetEnable only
            // rewires it while its isDeactive flag is false.
            if ( this.is_empty_equip == true)
            {
                // ボタンを押下できない状態にしておく
                this.remove_button.SetDeactive();
            }
            else
            {
                // 装備中でボタンを押下できる状態
                this.remove_button.SetResponse( this.on_remove_button_select );
                this.remove_button.SetDestinationColor();
            }
        }

        // The button type indexes list_view. An out-of-range value returns after the close and
        // detach buttons were set up, but before anything is shown.
        int array_no = (int)_button_type;
        if( array_no < 0 || array_no > 3 )
        {
            return;
        }

        // ビューの初期化
        for( int i = 0; i < (int)EquipButton.ButtonType.Max; i++ )
        {
            // Every view is hidden first, so only the chosen size ends up active.
            this.list_view[ i ].Init();
        }

        // ポップアップ表示
        this.popup_window.Show();

        // ビューの取得
        var view = this.list_view[ array_no ];

        // スクロールのアタッチ
        this.scroll_bar.AttachItemScroll( view.itemScroll );

        // ビューの表示
        view.Show( _equip_no, _list_button_data );

        // スクロールバーの表示
        this.scroll_bar.SetVisible( view.isShowScrollBar );

        // アイテムなしの表示
        this.non_item_text_object.SetActive( _list_button_data == null || _list_button_data.Count <= 0 );

        // ポップアップ状態
        Singleton<EquipSelectManager>.Instance.ChangeEquipState( UIEquipSelectMenu.EquipState.Popup );

        // 動作可能にする
        this.SetEnable( true );

        // Registers with the focus manager so that OnEscape can close the popup. Hide and
        // HideImmediately unregister it.
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
    }

    // 装備解除選択
    private void on_remove_button_select()
    {
        // 解除選択ウィンドウ
        Singleton<UIEquipChangeManager>.Instance.ShowRemove( this.current_parts_type, this.on_remove_decide, this.on_remove_cancel );

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
    }

    // 装備解除決定
    private void on_remove_decide()
    {
        // 装備変更コールバック
        this.remove_change_callback( this.current_parts_type, 0L, 0 );

        // After reporting the current part with ids 0 and 0 through remove_change_callback, the
        // decide path only plays the confirm sound and leaves the popup open.
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

    }

    // 装備解除キャンセル
    private void on_remove_cancel()
    {
        // Cancelling rewires the detach button only when something is equipped, matching the state
        // Show set up.
        if ( this.is_empty_equip == false)
        {
            // 装備中でボタンを押下できる状態
            this.remove_button.SetResponse( this.on_remove_button_select );
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide()
    {
        // Does nothing when already hidden, so the deselect, the sound and the focus release
        // happen once per close.
        if( this.isShow == false )
        {
            return;
        }

        // ポップアップ選択解除
        this.equip_select.SetButtonNonSelectState();
        
        this.popup_window.Hide();

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);

        Singleton<WindowFocusManager>.Instance.CloseWindow( this );

    }

    /// <summary>
    /// すぐに非表示
    /// </summary>
    public void HideImmediately()
    {
        // Unlike Hide, this skips the shown check, the deselect and the sound, but it still
        // unregisters from the focus manager.
        this.popup_window.HideImmediately();

        Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

    public void SetEquipButtonCallback(
            EquipButtonCallbackEvent _select_callback,
            EquipButtonCallbackEvent _long_press_callback,
            System.Action<EquipPartsType, long, int> _remove_change_callback )
    {
        // Every view gets the same select and long-press handlers, so the caller can tell sizes
        // apart only by the EquipButton passed in.
        foreach( PopUpView view in this.list_view )
        {
            view.SetCallback( _select_callback, _long_press_callback );
        }

        this.remove_change_callback = _remove_change_callback;
    }


	/// <summary>
	/// 動作可能状態にする
	/// </summary>
	public void SetEnable( bool _enable )
    {
        // Enabling also clears each view's radio selection. Disabling makes the close button
        // unresponsive, and the detach button too unless it is deactivated.
        foreach( PopUpView view in this.list_view )
        {
            if( view != null )
            {
                view.SetEnable( _enable );
            }
        }


        // クローズ
        if ( _enable == true)
        {
            this.close_button.SetResponse( this.callback_close );
        }
        else
        {
            this.close_button.SetNonResponse();
        }

        // 解除ボタン
        if (this.remove_button.isDeactive == false)
        {
            if (_enable == true)
            {
                this.remove_button.SetResponse( this.on_remove_button_select );
            }
            else
            {
                this.remove_button.SetNonResponse();
            }

        }
    }

    #region IWindow実装

    public WindowPriority Priority {
        get { return WindowPriority.EquipMenuSelectList; }
    }
    /// <summary>
    /// Reports itself controllable exactly while the popup window is shown.
    /// </summary>
    public bool IsEnableControll {
        get{ return this.popup_window.isShow;}
    }
    /// <summary>
    /// Escape goes through callback_close, which hides the popup the same way the close button
    /// does.
    /// </summary>
    public void OnEscape()
    {
        this.callback_close();
    }

    #endregion
}
