/*
 * Shows a durability readout with a localized label and two value rows: the "Current" row holds
 * the current and maximum durability, and the "Max" row holds the value after restoring. The
 * constructor writes the fixed label and slash texts once and caches the four number texts.
 * SetValue then fills them, colouring each value by its ratio to the maximum through GetColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButtonArmsDurability {
    private const string PATH_LABEL_TEXT = "text_label";

    private const string PATH_CURRENT = "Current";
    private const string PATH_MAX = "Max";

    private const string PATH_VALUE = "/text_value";
    private const string PATH_SLASH = "/text_slash";
    private const string PATH_MAX_VALUE = "/text_max_value";

    /// <summary>
    /// Ratio thresholds for GetColor: at or above 1.0 is green, above 0.3 is normal, above 0 is
    /// orange, and anything else is red.
    /// </summary>
    private const float CHECK_RATE_MAX = 1.0f;
    private const float CHECK_RATE = 0.3f;

    private GameObject gobj_root;

    private Text text_current_value;
    private Text text_current_max_value;

    private Text text_after_value;
    private Text text_after_max_value;

    private static readonly Color32 color_red = new Color32( 255 , 40 , 40 , 255 );
    private static readonly Color32 color_orange = new Color32( 225 , 120 , 40 , 255 );
    private static readonly Color32 color_green = new Color32( 105 , 225 , 55 , 255 );
    private static readonly Color32 color_normal = new Color32( 255 , 245 , 210 , 255 );

    public ItemButtonArmsDurability( GameObject _gobj_root ) {
        gobj_root = _gobj_root;

        Text text;
        // The label is the localized durability word followed by the localized colon.
        if ( get_child_text( PATH_LABEL_TEXT , out text ) ) {
            text.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Durability ) + Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Colon );
        }

        if ( get_child_text( PATH_CURRENT + PATH_SLASH , out text ) ) {
            text.text = Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Slash );
        }

        if ( get_child_text( PATH_MAX + PATH_SLASH , out text ) ) {
            text.text = Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Slash );
        }

        // Missing children leave these fields null, and set_text_value_and_color then skips them.
        get_child_text( PATH_CURRENT + PATH_VALUE , out text_current_value );
        get_child_text( PATH_CURRENT + PATH_MAX_VALUE , out text_current_max_value );

        get_child_text( PATH_MAX + PATH_VALUE , out text_after_value );
        get_child_text( PATH_MAX + PATH_MAX_VALUE , out text_after_max_value );
    }

    /// <summary>
    /// 表示タイプ切り替え
    /// </summary>
    /// <param name="_is_active">true: 表示 , false: 非表示</param>
    public void SetShowActive( bool _is_active ) {
        if ( null == gobj_root ) {
            return;
        }

        gobj_root.SetActive( _is_active );
    }

    /// <summary>
    /// Returns false with a null text when the child path is missing or has no Text component.
    /// </summary>
    private bool get_child_text( string _path , out Text _text ) {
        var target = gobj_root.transform.Find( _path );
        if ( null == target ) {
            _text = null;
            return false;
        }

        _text = target.GetComponent<Text>();
        if ( null == _text ) {
            _text = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// 現在値と強化後数値
    /// </summary>
    /// <param name="_current_value"></param>
    /// <param name="_max_value"></param>
    public void SetValue( int _current_value , int _max_value ) {
        // The after row always shows the maximum on both sides, e.g. SetValue(20, 100) shows
        // 20/100 in orange and 100/100 with a green value.
        set_text_value_and_color( text_current_value , _current_value , _max_value , true );
        set_text_value_and_color( text_current_max_value , _max_value , _max_value , false );

        set_text_value_and_color( text_after_value , _max_value , _max_value , true );
        set_text_value_and_color( text_after_max_value , _max_value , _max_value , false );
    }

    /// <summary>
    /// Only value texts get the ratio colour; maximum texts are always drawn in the normal colour.
    /// </summary>
    private void set_text_value_and_color( Text _text , int _set_value , int _max_value , bool _change_color ) {
        if ( null == _text ) {
            return;
        }

        _text.text = _set_value.ToString();
        if ( _change_color ) {
            _text.color = GetColor( _set_value , _max_value );
        } else {
            _text.color = color_normal;
        }
    }

    /// <summary>
    /// Float division is used, so with a max of 0 a positive current gives infinity and returns
    /// green, while a current of 0 gives NaN, which fails every comparison and returns red.
    /// </summary>
    public static Color32 GetColor( int _current_value , int max_value ) {
        float rate = 0;
        try {
            rate = ( float )_current_value / ( float )max_value;
        } catch( System.DivideByZeroException ) {
            rate = 0;
        }
        // The limits are strict, e.g. 30 of 100 is exactly 0.3 and returns orange, while 31
        // returns normal.
        if ( rate >= CHECK_RATE_MAX ) {
            // 100%
            return color_green;
        } else if ( rate > CHECK_RATE ) {
            // 30% < x <= 100%
            return color_normal;
        } else if ( rate > 0f ) {
            // 0% < x <= 30%
            return color_orange;
        } else {
            // x <= 0%
            return color_red;
        }
    }
}
