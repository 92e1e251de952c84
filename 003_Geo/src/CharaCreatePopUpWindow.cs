/*
 * Runs the appearance pop-up of the character creation screen, where each row steps one look
 * setting such as hair style or eye colour up or down. The constructor binds three fixed UI rows
 * and reads per-setting option counts from master data. Init turns those counts into a
 * PopUpWindowParam per category and syncs them with the character's current looks. Show picks the
 * category from the selected menu item, zooms the camera, resyncs values and lays out as many rows
 * as the category needs. Button presses change a row's number, and change_param pushes it to the
 * character, the creation window text and the row's display; popup_param names the open category
 * and steers every per-row lookup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  キャラメイク：ポップアップウィンドウ. (外見変更用).
/// </summary>
public class CharaCreatePopUpWindow : ICharaCreatePopup, IWindow {

    const string str_path_popup         = "/PopUp";
    const string str_path_item          = "/Item_0";
    const string str_path_text          = "/text";
    const string str_path_up            = "/up_0";
    const string str_path_down          = "/down_0";
    const string str_path_item_text     = "/BackGround/name";
    const string str_path_color         = "/BackGround/Color";
    const string str_path_image         = "/image";
    /// <summary>
    /// Rows available in the pop-up; categories use at most two, since convert_looks_type maps no
    /// setting to index 2.
    /// </summary>
    public const int MAX_ITEM           = 3;
    /// <summary>
    /// BODY, HAIR and FACE double as row indices into a_param and a_max_param_num, so their order
    /// must match those tables. MAX bounds the loop in Init, and NONE marks no open category.
    /// </summary>
    private enum PopUpParam {    //ポップアップに表示する各種パラメータ.
        BODY    = 0,                // 体色判定.
        HAIR,                       // 髪型判定.
        FACE,                       // 表情判断.
        MAX,
        NONE
    }

    /// <summary>
    /// アイテムレベルでの要素.
    /// </summary>
    private class Item {

        public Text         itemText;               // アイテムの名前テキスト.
        public Text         numText;                // アイテムの個数テキスト.
        public Image        colorImage;             // アイテムの色画像.

        private RectTransform   root_transform;

        /// <summary>
        /// Every path is built from the row root, for row 1 "CharaCreate/PopUp/Item_01". The arrow
        /// buttons also append the row number, giving ".../up_01" and ".../down_01", and are
        /// registered with UIManager so their presses reach the button handler.
        /// </summary>
        public Item( string _path_root_item, int _index ) {
            
            // アイテム全体を管理するルートオブジェクト.
            GameObject  gobj_item   = find_gameobject( _path_root_item );

            // Rectを管理.
            root_transform          = gobj_item.GetComponent< RectTransform >() as RectTransform;

            // 個数テキスト.
            GameObject  gobj_text   = find_gameobject( _path_root_item + str_path_text );
            numText                 = gobj_text.GetComponent< Text >();

            gobj_text               = find_gameobject( _path_root_item + str_path_item_text );
            itemText                = gobj_text.GetComponent< Text >();

            gobjColor               = find_gameobject( _path_root_item + str_path_color );
                                    
            // アイテムの色.
            gobj_text               = find_gameobject( _path_root_item + "/BackGround/Color" + str_path_image );
            colorImage              = gobj_text.GetComponent< Image >();

            // 各ボタン取得
            gobjUp                  = find_gameobject( _path_root_item + str_path_up + _index.ToString() );
            SingletonMonoBehaviour< UIManager >.Instance.AddButton( gobjUp );
            gobjDown                = find_gameobject( _path_root_item + str_path_down + _index.ToString() );
            SingletonMonoBehaviour< UIManager >.Instance.AddButton( gobjDown );
        }

        /// <summary>
        /// 対のオブジェクト.
        /// </summary>
        public GameObject   gobjUp      { get; private set; }
        public GameObject   gobjDown    { get; private set; }

        /// <summary>
        /// 色オブジェクト.
        /// </summary>
        public GameObject   gobjColor   { get; private set; }

        /// <summary>
        /// 色オブジェクトの表示切り替え.
        /// </summary>
        /// <param name="_is_active">表示させる？</param>
        public void SetActiveColor(bool _is_active )
        {
            // Toggles the parent of the colour image, so the whole colour holder shows or hides,
            // not just the swatch.
            colorImage.transform.parent.gameObject.SetActive( _is_active );
        }

        /// <summary>
        /// 対象のゲームオブジェクトを探す.
        /// </summary>
        GameObject find_gameobject( string _path ) {
            // Returns whatever UIManager.FindChildObject gives; callers use the result directly,
            // so each path must exist in the scene.
            GameObject  areaObj         = UIManager.FindChildObject( _path );

            return areaObj;
        }

        /// <summary>
        /// UI座標の設定.
        /// </summary>
        /// <param name="_pos">座標位置</param>
        public void SetPosition( Vector2 _pos ) {
            // Anchored position, measured from the row's anchor inside the pop-up.
            root_transform.anchoredPosition     = _pos;
        }

        /// <summary>
        /// 表示設定.
        /// </summary>
        /// <param name="_is_active">表示ならtrue.</param>
        public void SetActive( bool _is_active ) {
            root_transform.gameObject.SetActive( _is_active );
        }
    }

    //===================================================
    // クラス変数.
    //===================================================
    // ポップアップウィンドウ.
    private PopUpWindow         window;
    private RectTransform       window_transform;
    /// <summary>
    /// Each entry is made in the constructor; index i matches row i of whichever category is open.
    /// </summary>
    private Item[]              array_window_item   = new Item[ MAX_ITEM ];
    private PopUpParam          popup_param;

    // 各項目のパラメータ.
    private PopUpWindowParam[]  a_param             = new PopUpWindowParam[ MAX_ITEM ];

    // 最大アイテムの端数.
    private int[,]              a_max_param_num     = new int[,] 
    { //  アイテム最大数              個数が0になったら反転?.
        { 1,    0,              0 },    // BODY.
        { 10,   1,              0 },    // HAIR.
        { 10,   1,              0 },    // FACE.
    };

    /// <summary>
    /// Called from Hide, which runs both for explicit closes and through OnEscape.
    /// </summary>
    System.Action               hide_callback;


    //===================================================
    // メソッド.
    //===================================================
    /// <summary>
    /// コンストラクタ処理.
    //  </summary>
    /// <param name="_hide_callback">閉じるボタンの時のコールバック関数.</param>
    public CharaCreatePopUpWindow( System.Action _hide_callback ) {

        // ルート. キャラ作成シーン.
        string  str_path_root   = "CharaCreate";

        // 各々のアイテム.
        for( int i = 0; i < array_window_item.Length; ++i ) {

            // 管理する対象物のパスを作成.
            string  str_path_window = str_path_root + str_path_popup + str_path_item + i.ToString();
            // Row i gets the root "CharaCreate/PopUp/Item_0" + i, for example
            // "CharaCreate/PopUp/Item_02" for i = 2.
            array_window_item[i]    = new Item( str_path_window, i );
        }

        // ボタンイベントを登録.
        SingletonMonoBehaviour< UIManager >.Instance.AddButtonEvent( on_button_event );

        //: パーツ数は( looksoinfo.xlsx から取得 ).
        set_max_parameter_count( LooksParameterType.SkinColor );
        set_max_parameter_count( LooksParameterType.HairColor );
        set_max_parameter_count( LooksParameterType.EyeColor );
        set_max_parameter_count( LooksParameterType.HairStyle );
        set_max_parameter_count( LooksParameterType.Face );

        // ウィンドウオブジェクトの取得.
        GameObject  gobj_window     = UIManager.FindChildObject( str_path_root + str_path_popup );

        // Adds a PopUpWindow component if the pop-up object has none.
        window                  = gobj_window.GetComponentWithAdd<PopUpWindow>();
        window_transform        = gobj_window.GetComponent< RectTransform >() as RectTransform;

        hide_callback           = _hide_callback;
    }

    /// <summary>
    /// パーツ数のセッティング.
    /// </summary>
    /// <param name="_type">どのタイプを登録するか.</param>
    void set_max_parameter_count( LooksParameterType _type ) {
        // パーツの個数を取得.
        int gender  = 0;
        // Gender is fixed at 0, so every count comes from the master data for sex code 0 whatever
        // character is being made.
        int max_count = MasterDataManager.charaCreateDataManager.GetMaxCount( _type, ( Geo.Common.Player.LooksParameters.SexTypeCode )gender );

        // Each setting fills one cell: SkinColor goes to BODY row 0, HairStyle and HairColor to
        // HAIR rows 0 and 1, and Face and EyeColor to FACE rows 0 and 1. Other types are ignored.
        switch( _type ) {
        case LooksParameterType.HairColor:
            a_max_param_num[( int )PopUpParam.HAIR, 1]  = max_count;
            break;
        case LooksParameterType.SkinColor:
            a_max_param_num[( int )PopUpParam.BODY, 0]  = max_count;
            break;
        case LooksParameterType.EyeColor:
            a_max_param_num[( int )PopUpParam.FACE, 1]  = max_count;
            break;
        case LooksParameterType.HairStyle:
            a_max_param_num[( int )PopUpParam.HAIR, 0]  = max_count;
            break;
        case LooksParameterType.Face:
            a_max_param_num[( int )PopUpParam.FACE, 0]  = max_count;
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init() {
        
        // Must run after the constructor has filled the counts, and needs CharaCreateManager's
        // character parameters.
        CharaParam  chara_param     = SingletonDeletableMonoBehaviour< CharaCreateManager >.Instance.charaParam;

        // 端数のパラメータをクラスに説明しておきます。
        for( int i = 0; i < ( int )PopUpParam.MAX; ++i ) {
            // Categories are built in the order BODY, HAIR, FACE, each from its matching table
            // row.
            a_param[i]          = new PopUpWindowParam( a_max_param_num[i, 0], a_max_param_num[i, 1], a_max_param_num[i, 2] );

            // 各項目に対策となるアイテム名を登録.
            set_param_text( ( PopUpParam )i );

            // 各項目アイテムに対策となるラジオボタン番号を登録（更新に必要）.
            popup_param     = ( PopUpParam )i;
            // popup_param is set to this category just above because change_param reads it. Each
            // row then looks up the character's current look id, converts it to a selection
            // number, stores it and applies it, stopping at the first row with no setting.
            for( int j = 0; j < MAX_ITEM; ++j ) {
                LooksParameterType  lp_type     = convert_looks_type( popup_param, j );

                if( LooksParameterType.Invalid == lp_type ) {
                    break;
                }

                // 各項目アイテムに対策となるオブジェクトを登録（表示用を更新）.
                int     index   = MasterDataManager.charaCreateDataManager.GetSelectNumber( lp_type, chara_param.GetAvatarLooksId( lp_type ) );
                
                a_param[i].SetNum( j, index );
                change_param( j );
            }
        }

        // ウィンドウは初期では無い.
        window.HideImmediately();

        // ポップアップパラメータを初期化
        popup_param     = PopUpParam.NONE;
    }

    /// <summary>
    /// 終了時.
    /// </summary>
    public void Uninit() {
        // ボタンイベントの登録を抹消.
        SingletonMonoBehaviour< UIManager >.Instance.DelButtonEvent( on_button_event );
    }

    /// <summary>
    /// 各、用途に応じたテキストを登録.
    /// </summary>
    void set_param_text( PopUpParam _param ) {
        // Names go into rows 0 and 1. Colour categories are set only for the colour rows: BODY row
        // 0, HAIR row 1 and FACE row 1; rows not given one here keep what PopUpWindowParam set.
        switch( _param ) {
        case PopUpParam.BODY:
            a_param[( int )_param].SetTextName( 0, Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_SkinColor ) );
            a_param[( int )_param].SetColorElem( 0, PlayerColorCategory.SKIN_COLOR );
            break;
        case PopUpParam.HAIR:
            a_param[( int )_param].SetTextName( 0, Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_HairStyle ) );
            a_param[( int )_param].SetTextName( 1, Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_HairColor ) );
            a_param[( int )_param].SetColorElem( 1, PlayerColorCategory.HAIR_COLOR );
            break;
        case PopUpParam.FACE:
            a_param[( int )_param].SetTextName( 0, Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_FaceLine ) );
            a_param[( int )_param].SetTextName( 1, Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.CharaCreate_EyeColor ) );
            a_param[( int )_param].SetColorElem( 1, PlayerColorCategory.EYE_COLOR );
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// ウィンドウの表示.
    /// </summary>
    /// <param name="_item">表示するメニュー項目.</param>
    /// <param name="_select_button_pos_y">選択したボタンのY位置.</param>
    public void Show( CharaCreateEvent.SelectItem _item, float _select_button_pos_y ) {

        // 座標を変更.
        Vector2     vec_window      = ( Vector2 )window_transform.position;
        // Only Y follows the pressed button. Casting to Vector2 drops Z, so the window's Z becomes
        // 0 when written back.
        vec_window.y                = _select_button_pos_y;
        window_transform.position   = vec_window;

        // 表示.
        window.Show();
        // The row count comes from the length of the matching enum in CharaCreateWindowManager,
        // not from convert_looks_type.
        int max_content     = 0;
        switch(  _item ) {
        case CharaCreateEvent.SelectItem.BODY:
            popup_param     = PopUpParam.BODY;
            // アイテム表示数を取得.
            max_content     = System.Enum.GetValues( typeof( CharaCreateWindowManager.BodyType ) ).Length;
            // BODY uses the DEFAULT camera view, while HAIR and FACE zoom to the neck.
            SingletonDeletableMonoBehaviour< CharaCreatePlayerCtrl >.Instance.TargetZoom( CharaCreatePlayerCtrl.ZoomTarget.DEFAULT );
            break;
        case CharaCreateEvent.SelectItem.HAIR:
            popup_param     = PopUpParam.HAIR;
            // アイテム表示数を取得.
            max_content     = System.Enum.GetValues( typeof( CharaCreateWindowManager.HairType ) ).Length;
            SingletonDeletableMonoBehaviour< CharaCreatePlayerCtrl >.Instance.TargetZoom( CharaCreatePlayerCtrl.ZoomTarget.NECK );
            break;
        case CharaCreateEvent.SelectItem.FACE:
            popup_param     = PopUpParam.FACE;
            // アイテム表示数を取得.
            max_content     = System.Enum.GetValues( typeof( CharaCreateWindowManager.FaceType ) ).Length;
            SingletonDeletableMonoBehaviour< CharaCreatePlayerCtrl >.Instance.TargetZoom( CharaCreatePlayerCtrl.ZoomTarget.NECK );
            break;
        default:
            // An unrecognised item leaves popup_param at NONE and returns before rows are laid out
            // or focus is taken.
            popup_param     = PopUpParam.NONE;
            return;
        }

        // 顔のパーツキャラ作成用データにあわせます.
        {
            CharaParam  chara_param = SingletonDeletableMonoBehaviour< CharaCreateManager >.Instance.charaParam;

            // Values are re-read from the character each time the window opens. If the parameters
            // are null, the previous numbers are kept.
            if( null != chara_param ) {
                for( int i = 0; i < MAX_ITEM; ++i ) {
                    LooksParameterType  lp_type = convert_looks_type( popup_param, i );

                    if( LooksParameterType.Invalid == lp_type ) {
                        break;
                    }

                    int index   = MasterDataManager.charaCreateDataManager.GetSelectNumber( lp_type, chara_param.GetAvatarLooksId( lp_type ) );

                    a_param[( int )popup_param].SetNum( i, index );
                }
            }
        }

        // Runs after popup_param and the numbers are set, because it reads both for each row.
        initalize_content( max_content );

        // フォーカス設定
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
    }

    /// <summary>
    /// アイテムの数を決める.
    /// </summary>
    /// <param name="_max_content">アイテムの数.</param>
    void initalize_content( int _max_content ) {
        // 高さを変更.
        Vector2     vec_window      = window_transform.sizeDelta;

        // Heights for 1, 2 and 3 rows are 220, 360 and 506; any other count leaves the current
        // height.
        switch( _max_content ) {
        case 1:
            vec_window.y            = 220.0f;
            break;
        case 2:
            vec_window.y            = 360.0f;
            break;
        case 3:
            vec_window.y            = 506.0f;
            break;
        default:
            break;
        }

        window_transform.sizeDelta  = vec_window;

        // 一番上の座標を設定. ( 1番目は 40つづつ最大3つとして ).
        Vector2     pos_item        = new Vector2( 0.0f, 80.0f * ( _max_content - 1 ) + 40.0f );
        // Rows start at y = 80 × (n - 1) + 40 and step down by 160: for n = 2 they sit at 120 and
        // -40, for n = 3 at 200, 40 and -120. Rows from index n onward are hidden.
        for( int i = 0; i < MAX_ITEM; ++i ) {
            if( i < _max_content ) {
                array_window_item[i].SetActive( true );
                array_window_item[i].SetPosition( pos_item );

                // アイテム名を再登録.
                array_window_item[i].itemText.text  = a_param[( int )popup_param].GetTextName( i );
                
                // アイテムを更新.
                change_param( i );

                // 表示指定のインデックスを160づつずらす.
                pos_item.y  -= 80.0f * 2.0f;
            }
            else {
                array_window_item[i].SetActive( false );
            }
        }
    }

    /// <summary>
    /// ウィンドウを閉じる.
    /// </summary>
    public void Hide() {
        // ウィンドウ非表示.
        window.Hide();
        // Cleared before the callback runs, so the caller sees no category open.
        popup_param                 = PopUpParam.NONE;

        // フォーカス設定
        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
        
        // 呼んだ先に通知します.
        if( null != hide_callback ) {
            // Runs after focus has been released.
            hide_callback();
        }
    }

    /// <summary>
    /// ボタンが押されたイベント.
    /// </summary>
    void on_button_event( ButtonEventState _state, GameObject _gameobj, int _id ) {

        // ボタンは押されたままなら無視.
        if( _state != ButtonEventState.Select ) {
            // Only Select events count; any other state is ignored.
            return;
        }

        // 管理対象のボタンを探す.
        for( int i = 0; i < MAX_ITEM; ++i ) {

            // +1 して変更
            if( array_window_item[i].gobjUp == _gameobj ) {
                //===================================================================================================
                // SE：インポップウィンドウボタン
                //===================================================================================================
                SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );

                // Relies on popup_param having been set by Show. The row's number changes by one
                // inside PopUpWindowParam, and change_param applies it at once.
                a_param[( int )popup_param].AddNum( i, 1 );
                change_param( i );
            }
            // -1して変更.
            if( array_window_item[i].gobjDown == _gameobj ) {
                //===================================================================================================
                // SE：インポップウィンドウボタン
                //===================================================================================================
                SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );

                // Same as above, stepping the row's number down by one.
                a_param[( int )popup_param].AddNum( i, -1 );
                change_param( i );
            }
        }
    }

    /// <summary>
    /// アイテムに応じた値に変更する.
    /// </summary>
    /// <param name="_index">アイテムのインデックス.</param>
    void change_param( int _index ) {

        // インデックスを顔のcharaタイプに変更どの種類の項目か.
        LooksParameterType  lp_type     = convert_looks_type( popup_param, _index );
        // Rows without a setting in the open category are skipped.
        if( LooksParameterType.Invalid == lp_type ) {
            return;
        }

        // キャラ作成に値を反映

        // 端数番号情報取得.
        int                 obj_index   = a_param[( int )popup_param].GetNum( _index );

        // キャラパーツ取得.
        SingletonDeletableMonoBehaviour< CharaCreateManager >.Instance.OnChangeParts( lp_type, obj_index );

        // キャラ作成-顔-のカラーの登録したテキスト.
        PlayerColorCategory     col_elem    = a_param[( int )popup_param].GetColorElem( _index );

        // The character is updated first with the new number; the same number, as text, then goes
        // to the creation window and to this row.
        string                  str_index   = obj_index.ToString();
        // 表示するテキストの種類.
        CharaCreateWindowManager.TextElem   te_type     = convert_content_type( lp_type );

        // 色を取得.
        UnityEngine.Color                   elem_col    = SingletonDeletableMonoBehaviour< CharaCreateManager >.Instance.GetPartsColor( col_elem );

        // The text is always updated, but the colour only when the row has a valid category.
        SingletonDeletableMonoBehaviour< CharaCreateWindowManager >.Instance.SetText( te_type, str_index );
        // カラーのデフォルト指定時は色を更新しません.
        if( PlayerColorCategory.INVALID != col_elem ) {
            
            SingletonDeletableMonoBehaviour< CharaCreateWindowManager >.Instance.SetColor( te_type, elem_col );
        }

        // 更新.
        array_window_item[_index].numText.text  = str_index;

        // The swatch is shown and tinted only when the text element has a colour type and the row
        // has a valid category. An element with a colour type but no valid category leaves the
        // swatch as it was.
        if( CharaCreateWindowManager.HasColorType( te_type ) ) {
            // 指定したカラーコードを持っている場合.
            if( PlayerColorCategory.INVALID != col_elem ) {
                array_window_item[_index].SetActiveColor( true );
                array_window_item[_index].colorImage.color  = elem_col;
            }            
        }
        // 指定したカラーコードを持っていない場合.
        else {
            array_window_item[_index].SetActiveColor( false );
        }
    }

    /// <summary>
    /// CHaraCreateEventのアイテムタイプ番号とCharaCreateWindowManagerのアイテムタイプ番号を変換.
    /// </summary>
    CharaCreateWindowManager.TextElem convert_content_type( LooksParameterType _type ) {
        // Maps each look setting to its text slot in the creation window; unknown types give
        // INVALID.
        switch( _type ) {
        case LooksParameterType.SkinColor:
            return CharaCreateWindowManager.TextElem.SKIN_COLOR;
        case LooksParameterType.HairStyle:
            return CharaCreateWindowManager.TextElem.HAIR_STYLE;
        case LooksParameterType.HairColor:
            return CharaCreateWindowManager.TextElem.HAIR_COLOR;
        case LooksParameterType.Face:
            return CharaCreateWindowManager.TextElem.FACE_LINE;
        case LooksParameterType.EyeColor:
            return CharaCreateWindowManager.TextElem.EYE_COLOR;
        default:
            return CharaCreateWindowManager.TextElem.INVALID;
        }
    }

    /// <summary>
    /// 顔 が求められたアイテム番号タイプを、顔のデータのインデックスに変える.
    /// </summary>
    /// <param name="_popup_param">ポップアップのパラメータタイプ.</param>
    /// <param name="_content_index">アイテムのインデックス.</param>
    /// <returns>対となるアイテムタイプ.</returns>
    LooksParameterType convert_looks_type( PopUpParam _popup_param, int _content_index ) {
        // BODY has one setting and HAIR and FACE two each. Any other category or row index returns
        // Invalid, which the loops in Init and Show use as their stop.
        switch( _popup_param ) {
        case PopUpParam.BODY:
            switch( _content_index ) {
            case 0:
                return LooksParameterType.SkinColor;
            }
            break;
        case PopUpParam.HAIR:
            switch( _content_index ) {
            case 0:
                return LooksParameterType.HairStyle;
            case 1:
                return LooksParameterType.HairColor;
            }
            break;
        case PopUpParam.FACE:
            switch( _content_index ) {
            case 0:
                return LooksParameterType.Face;
            case 1:
                return LooksParameterType.EyeColor;
            }
            break;
        }

        return LooksParameterType.Invalid;
    }

    public WindowPriority Priority
    {
        // Fixed priority reported to the focus manager.
        get { return WindowPriority.CharacterCreatePopup; }
    }
    public bool IsEnableControll
    {
        // Input is accepted only while the pop-up is shown.
        get { return window.isShow; }
    }
    public void OnEscape()
    {
        //===================================================================================================
        // SE：戻る
        //===================================================================================================
        SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );

        // Escape closes the window the same way Hide does, so hide_callback also runs.
        Hide();
    }
}
