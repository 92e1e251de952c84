/// <summary>
/// ビッグマップ上のアイコンを管理するクラス
/// </summary>

public class BigmapIconManager : MapIconManager {

    /// <summary>
    /// Path to the jamming overlay; if it is missing, jamming_root stays null and SetJammingActive
    /// throws.
    /// </summary>
    private const string path_jaaming_root = "Jamming";
    private const string path_jamming_text = "Jamming/Label/Text";
  
    private const float icon_scale = 0.7f;       // プレイヤーアイコンのスケール
    /// <summary>
    /// This is on a 0 to 255 scale, so 190 is about 75 percent opaque.
    /// </summary>
    private const int map_alpha = 190;           // マップ画像の透明度

    private string path_map_text = "/map_text";
    private UnityEngine.GameObject jamming_root;
    private bool is_finit_init_text;

    private UnityEngine.UI.Text text_map;        // マップのテキスト
    private ParamUIAnimation anim_param = new ParamUIAnimation();   // アニメーションパラメータ
    private UIAnimationController anim_ctrl;     // アニメーションコントローラ
    private UnityEngine.GameObject gobj_text;    // テキスト関連のゲームオブジェクト
    private UnityEngine.RectTransform rect_minimap; // ミニマップ自体のRecttransform

    private float animation_time = 0.12f;

    private UnityEngine.Vector2 hide_pos;
    private UnityEngine.Vector2 show_pos = new UnityEngine.Vector2( 0.0f, 0.0f );

    private UnityEngine.Vector2 hide_scale = new UnityEngine.Vector2( 0.0f, 0.0f );
    /// <summary>
    /// Opening grows from zero to 1.4x while moving from the minimap's position to the centre, over
    /// 0.12 s.
    /// </summary>
    private UnityEngine.Vector2 show_scale = new UnityEngine.Vector2( 1.4f, 1.4f );

    private bool visible_text;
    private System.Collections.Generic.List<UnityEngine.GameObject> list_text;

    // このアイコンの親となるゲームオブジェクトを返す
    public UnityEngine.GameObject gobjRoot { get; private set; }

    // 表示中かどうか
    public bool isShow { get; private set; }


    // コンストラクタ
    public BigmapIconManager( string _str_path, MiniMapSpriteManager _sprite_manager, UnityEngine.RectTransform _rect_minimap ) : base( _str_path, _sprite_manager ) {

        // パスからゲームオブジェクトを探して親となるゲームオブジェクト設定
        gobjRoot = UIManager.FindChildObject( _str_path );

        if( null == gobjRoot ) {
            GameDebug.LogError( "MiniMapIconManagerの生成に失敗 " + _str_path );
        }

        anim_ctrl = gobjRoot.GetComponentWithAdd<UIAnimationController>();
        anim_param.SetAnimationTime( animation_time );
        rect_minimap = _rect_minimap;

        gobj_text = UIManager.FindChildObject( _str_path + path_map_text );
        if( null == gobj_text ) {
            GameDebug.LogWarning( "ビックマップのテキスト取得に失敗 " + _str_path + path_map_text );
        }

        // gobj_text is only warned about when null, so this line throws if the text object is
        // missing.
        text_map = gobj_text.GetComponent<UnityEngine.UI.Text>();

        UnityEngine.Transform trans_jamming = gobjRoot.transform.FindChild( path_jaaming_root );
        if( null != trans_jamming ) {
            jamming_root = trans_jamming.gameObject;
        }


        // プレイヤーアイコンをサイズ変更(この数値で大まかに表示方法変わる?)
        SetIconScale( icon_scale );

        SetMapImageAlpha( map_alpha );

        // The big map starts closed; Show must be called to activate it.
        gobjRoot.SetActive( false );
    }

    // 全削除
    public override void DestroyAll() {
        base.DestroyAll();

        // list_text is created lazily, so this throws if no text object was ever registered.
        list_text.Clear();
    }

    public void Init() {
        // Registers the map title with the area labels so all of them are hidden during the open
        // and close animations.
        AddBigmapTextObject( gobj_text );
        gobjRoot.SetActive( false );
        isShow = false;
    }

    public void SetJammingActive( bool _is_active ) {
        jamming_root.SetActive( _is_active );
    }

    // 更新
    public override void Update() {

        // The jamming label is filled once, on the first frame the text data is ready, because it
        // may not be loaded when this is built.
        if( !is_finit_init_text && Singleton<TextDataManager>.Instance.isReady ) {
            UnityEngine.Transform trans_text = gobjRoot.transform.FindChild( path_jamming_text );
            if( null != trans_text ) {
                UnityEngine.UI.Text text = trans_text.GetComponent<UnityEngine.UI.Text>();
                if( null != text ) {
                    text.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.NowJamming );
                }
            }
            is_finit_init_text = true;
        }

        base.Update();

        // もし動作中ならなにもしない
        if( !anim_ctrl.is_end ) {
            return;
        }


        // The root is only deactivated after the close animation ends, so the shrink stays
        // visible.
        if( !isShow  && gobjRoot.activeSelf ) {
            // 非表示の場合は消す
            gobjRoot.SetActive( false );
        }

        // まだテキストを表示していない場合
        if( !visible_text && isShow ) {

            // 表示状態を変更
            change_visible_text( true );
        }
    }

    // マップのテキスト設定
    public void SetMapText( string _str_text ) {
        text_map.text = string.Format( Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.HyphenBrakets ), _str_text );
    }

    // 表示開始
    public void Show() {

        gobjRoot.SetActive( true );

        // ミニマップの座標を非表示時の座標に設定
        hide_pos = rect_minimap.anchoredPosition;

        anim_param.SetTranslateAnimation( hide_pos, show_pos, InterpolationType.EASE_OUT );
        anim_param.SetScaleAnimation( hide_scale, show_scale, InterpolationType.EASE_OUT );

        anim_ctrl.RunAnimation( anim_param );

        isShow = true;

        // 現在は非表示ステート
        // テキスト表示の非表示を再設定する必要がある。
        change_visible_text( false );
    }

    // 非表示開始
    public void Hide() {

        // This relies on Show having set hide_pos; if Hide comes before any Show, it animates
        // toward the zero vector.
        anim_param.SetTranslateAnimation( show_pos, hide_pos, InterpolationType.EASE_OUT );
        anim_param.SetScaleAnimation( show_scale, hide_scale, InterpolationType.EASE_OUT );

        anim_ctrl.RunAnimation( anim_param );

        isShow = false;

        // 文字は非表示する
        change_visible_text( false );
    }

    // テキストの表示状態を変更する
    private void change_visible_text( bool _visible ) {

        if( null == list_text ) {
            return;
        }

        foreach( UnityEngine.GameObject gobj in list_text ) {
            gobj.SetActive( _visible );
        }

        visible_text = _visible;
    }

    // テキスト表示対象のGameObject登録
    public void AddBigmapTextObject( UnityEngine.GameObject _gobj_text ) {

        if( null == list_text ) {
            list_text = new System.Collections.Generic.List<UnityEngine.GameObject>();
            // The first registration creates the list, so change_visible_text does nothing until
            // at least one text is added.
            list_text.Clear();
        }

        list_text.Add( _gobj_text );
    }
}
