/*
 * Wraps one submenu icon found by joining the parent path with the menu's integer value. The
 * constructor adds an animation controller, builds vertical scale-in and scale-out settings, hooks
 * the button and hides the optional news badge. A click checks whether the player is busy in a 3D
 * field, plays an error or select sound, and asks SubMenuManager to run the icon's menu. The other
 * methods play the animations, set the label, switch the button's response and toggle the icon and
 * badge.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// サブメニューアイコン
/// </summary>
public class SubMenuIcon {
    private const string path_icons = "SubIcon_";
    private const string path_text  = "Text";
    private const string path_news  = "Button/NewsImage";

    private RectTransform               rect_icon_root;
    private UIAnimationController       anim;                   //!< アニメーションコントローラ

    private ParamUIAnimation            param_in;               //!< 開くアニメーション
    private ParamUIAnimation            param_out;              //!< 閉じるアニメーション
    private CommonButton                common_button;

    private SubMenuManager.SubMenu      own_menu;
    private GameObject                  news_object;
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_path_parents">親のパス</param>
    /// <param name="_menu">使用するサブメニュー</param>
    public SubMenuIcon( string _path_parents, SubMenuManager.SubMenu _menu ) {
        own_menu = _menu;

        // Example: parent path "Root" and a menu whose value is 3 give "Root/SubIcon_3".
        string _path =_path_parents + "/" + path_icons + (int)_menu;


        rect_icon_root = UIManager.FindChildObject( _path ).GetComponent<RectTransform>();
        // The controller is added to the icon root at runtime, so it does not need to exist in the
        // layout.
        anim           = rect_icon_root.gameObject.AddComponent<UIAnimationController>();

        //---- アニメーションパラメータ
        param_in = new ParamUIAnimation();
        // x stays at 1 while y goes from 0 to 1 over 0.08 seconds, so the icon unfolds vertically;
        // param_out runs the reverse.
        param_in.SetScaleAnimation( new Vector2( 1, 0) ,new Vector2( 1,1 ), InterpolationType.EaseOut );
        param_in.SetAnimationTime( 0.08f);

        param_out = new ParamUIAnimation();
        param_out.SetScaleAnimation( new Vector2( 1, 1 ), new Vector2(1, 0), InterpolationType.EaseOut );
        param_out.SetAnimationTime( 0.08f );

        common_button = rect_icon_root.transform.GetComponent<CommonButton>();
        common_button.SetResponse( on_button_event );

        //! うまくディレクトリを指定できない場合は、null代入済み
        Transform tmp = rect_icon_root.transform.FindChild(path_news);
        // The badge is optional: when it is not found, news_object stays null and SetActiveNews
        // does nothing.
        if (null != tmp)
        {
            news_object = tmp.gameObject;
            news_object.SetActive(false);
        }
    }

    /// <summary>
    /// アニメーションが終了しているか
    /// </summary>
    public bool zoomIsEnd {
        get{ 
            bool _is_end_rect = true;
            // _is_end_rect is always true, so this is true when the icon is inactive or the
            // controller reports is_end.
            return rect_icon_root.gameObject.activeSelf == false ||_is_end_rect == anim.is_end;
        }
    }

    /// <summary>テキスト設定</summary>
    public void InitText(){
        // Each lookup returns silently if its object or component is missing, leaving the label
        // unchanged.
        if( null == rect_icon_root ){
            return;
        }

        Transform _op = rect_icon_root.transform.FindChild( path_text );
        if( null == _op ) {
            return;
        }

        Text _text = _op.GetComponent<Text>();
        if( null == _text ){
            return;
        }

        _text.text = Singleton<TextDataManager>.Instance.GetSubMenuIconText( own_menu );
    }


    /// コールバック

    /// <summary>
    /// ボタンイベント
    /// </summary>
    private void on_button_event(){
        //---- sabu-kani コールバック再設定
        common_button.SetResponse(on_button_event);

        // プレイヤーコントローラーが挙動中は、エラーＳＥを鳴らしてメニューを実行しない
        if( SingletonMonoBehaviour<SceneManager>.Instance.isCurrentField3D() ) {
            PlayerController _player_ctrl = SingletonMonoBehaviour<GameManager>.Instance.playerController;
            if( null != _player_ctrl ) {
                if( _player_ctrl.isSomethingAction){
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ERROR1 );
                    return;
                }
            }
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
        SingletonMonoBehaviour<SubMenuManager>.Instance.RunMenu( own_menu );
    }

    /// <summary>
    /// アイコン表示
    /// </summary>
    public void Activate() {
        anim.RunAnimation( param_in);
    }

    /// <summary>
    /// アイコン非表示
    /// </summary>
    public void ZoomOut() {
        anim.RunAnimation( param_out );
    }

    /// <summary>
    /// 使用可能状態設定
    /// </summary>
    public void SetUsable( bool _flg ) {
        if( _flg ){
            // Usable is restored by registering the click handler again; false calls SetDeactive
            // on the button instead.
            common_button.SetResponse( on_button_event );
        }
        else{
            common_button.SetDeactive();
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void AnimationInitialize(){
        // Starting the scale-out and jumping to its end leaves the icon collapsed at y scale 0
        // without playing, so a later Activate grows from zero.
        anim.RunAnimation( param_out);
        anim.SetToEnd();
    }

    public void SetActiveNews(bool _is_active)
    {
        if (null != news_object)
        {
            news_object.SetActive(_is_active);
        }
    }

    /// <summary>
    /// アイコンの表示切替
    /// </summary>
    public void SetActive( bool _is_active ) {
        if( null != rect_icon_root ) {
            // Hiding the icon root also makes zoomIsEnd report true, whatever the animation state.
            rect_icon_root.gameObject.SetActive( _is_active );
        }
    }
}
