/*
 * Wraps one option menu tab object: the constructor finds its label and effect image and hides the
 * effect. SetTab then assigns the tab's menu type and converted label text, and SetActiveBlink
 * shows or hides the effect, starting the blink animation on the first show.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionTab {

    private const string NAME_TEXT = "Text";
    private const string NAME_EFFECT = "Effect";
    private const string NAME_EFFECT_IMAGE = "Image";
    private const float ANIMATION_TIME = 0.8f;

    public OptionMenuType OptionType { get; private set; }  // オプション種別

    private Text text;  // テキスト
    private GameObject effect_object;   // エフェクト本体オブジェクト
    private Image effect;   // エフェクト
    private SimpleBlinkUIAnimation blink;   // 点滅
    private Vector2 animation_scale_1 = new Vector2(1.1f, 1.1f);    // 点滅(Scale) 1
    private Vector2 animation_scale_2 = new Vector2(0.7f, 0.7f);    // 点滅(Scale) 2
    private Color animation_color_1 = Color.white;  // 点滅(Color) 1
    private Color animation_color_2 = Color.yellow; // 点滅(Color) 2
    /// <summary>
    /// Only ever set to true here, so blinking is started at most once per tab.
    /// </summary>
    private bool is_blink;  // 点滅しているか
    private bool is_pushed_tab; // タブ押したか

    // コンストラクタ
    public OptionTab( GameObject _game_object ){
        // The object needs children named Text and Effect, with Image under Effect; a missing one
        // makes FindChild return null and throws here.
        GameObject text_object = _game_object.transform.FindChild( NAME_TEXT ).gameObject;
        text = text_object.GetComponent<Text>();
        effect_object = _game_object.transform.FindChild( NAME_EFFECT ).gameObject;
        GameObject effect_image = effect_object.transform.FindChild( NAME_EFFECT_IMAGE ).gameObject;
        effect = effect_image.GetComponent<Image>();

        blink = effect.gameObject.GetComponentWithAdd<SimpleBlinkUIAnimation>();

        // The effect stays hidden until SetActiveBlink(true).
        effect_object.SetActive( false );
    }

    // セット
    public void SetTab( OptionMenuType _option_type, string _text ){
        OptionType = _option_type;
        text.text = SpecialCharConverter.Convert( _text );
    }

    // エフェクト表示、非表示
    public void SetActiveBlink( bool _is_active ){
        // Hiding only deactivates the object and leaves is_blink set, so a later show does not
        // call StartBlink again.
        effect_object.SetActive( _is_active );

        if( _is_active  &&  !is_blink ){
            blink.StartBlink( animation_scale_1, animation_scale_2, animation_color_1, animation_color_2, ANIMATION_TIME );
            is_blink = true;
        }
    }
}
