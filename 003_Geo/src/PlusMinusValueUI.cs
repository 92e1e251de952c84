/*
 * Integer value picker with a minus button, a plus button and a text label, kept within a range.
 * Initialize stores the range and the long-touch step, then forces the starting value through
 * change_value. A button press turns the touch state into a step of 1 or the long-touch step,
 * negates it for minus, plays a select sound and passes the sum to change_value. change_value
 * clamps the value, turns off the button at whichever end is reached, updates the label and
 * notifies the user set with SetUser.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusMinusValueUI : MonoBehaviour {
    [SerializeField] PlusMinusButtonSet plus_minus_button;      /// ±ボタン
    [SerializeField] Text               text_value;             /// 値テキスト

    /// <summary>
    /// Step used for ReallyFastRepeat when Initialize is given no step of its own.
    /// </summary>
    private const int DEFAULT_ADD_LONG_TOUCH = 10;

    /// <summary>
    /// 取得
    /// </summary>
    public int currentValue{
        get { return current_value; }
    }

    int range_min;                                              /// 値の最小
    int range_max;                                              /// 値の最大
    int current_value;                                          /// 現在の値

    IPlusMinusValueUser user;
    int add_value_long_touch = DEFAULT_ADD_LONG_TOUCH;         /// ロングタッチ１ループの増加値

    private void Awake(){
        // Both buttons start off, and the first change_value from Initialize turns on the ones
        // that apply.
        plus_minus_button.SetActive( PlusMinusButtonSet.ButtonType.Minus, false );
        plus_minus_button.SetActive( PlusMinusButtonSet.ButtonType.Plus, false);

        plus_minus_button.SetCallback( on_press_plus_minus );
    }
    /// <summary>
    /// 値変更の通知先を設定
    /// </summary>
    public void SetUser( IPlusMinusValueUser _user ){
        user = _user;
    }

    /// <summary>
    /// 押された時
    /// </summary>
    private void on_press_plus_minus( PlusMinusButtonSet.ButtonType _select_button, PlusMinusButtonSet.TouchState _long_touch_state ){
        int _add_value = 0;

        //---- 押されている状態
        switch( _long_touch_state ){
        case PlusMinusButtonSet.TouchState.InitialTouch:
        case PlusMinusButtonSet.TouchState.Repeat:
        case PlusMinusButtonSet.TouchState.FastRepeat:
            _add_value += 1;
            break;
        case PlusMinusButtonSet.TouchState.ReallyFastRepeat:
            _add_value += add_value_long_touch;
            break;
        }

        //---- 増減値のマイナス補正
        if( _select_button == PlusMinusButtonSet.ButtonType.Minus ){
            _add_value *= -1;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
        // Example: value 5, range 0 to 12, minus held at ReallyFastRepeat with step 10 gives 5 -
        // 10 = -5, which is clamped to 0 and turns off minus.
        change_value( current_value + _add_value, false );
    }

    /// <summary>値の変更</summary>
    /// <param name="_new_value">変更後の値</param>
    /// <param name="_is_force_init">強制的な充て直しの有無</param>
    private void change_value( int _new_value, bool _is_force_init ) {
        // Forced calls skip this check, so Initialize refreshes the buttons and label even when
        // the start value equals current_value's default of 0.
        if( !_is_force_init && current_value == _new_value ) {
            return;
        }

        //---- 最小値
        if( _new_value <= range_min ) {
            _new_value = range_min;
            plus_minus_button.SetActive( PlusMinusButtonSet.ButtonType.Minus, false );
        }
        else {
            plus_minus_button.SetActive( PlusMinusButtonSet.ButtonType.Minus, true );
        }

        //---- 最大値
        if( _new_value >= range_max ) {
            _new_value = range_max;
            plus_minus_button.SetActive( PlusMinusButtonSet.ButtonType.Plus, false);
        }
        else {
            plus_minus_button.SetActive( PlusMinusButtonSet.ButtonType.Plus, true);
        }
        current_value   = _new_value;
        text_value.text = current_value.ToString();

        //----- user に通知
        if( user != null ){
            // Called for every change that passes the early check, including forced ones from
            // Initialize and SetCurrretValue when a user is set.
            user.OnChangeValue( current_value );
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize( int _current_value, int _min_value, int _max_value, int _add_long_touch_value = DEFAULT_ADD_LONG_TOUCH ) {
        range_min          = _min_value;
        range_max          = _max_value;
        add_value_long_touch   = _add_long_touch_value;

        change_value( _current_value, true );
    }

    /// <summary>現在値を外部から設定する</summary>
    /// <param name="_value">指定した値</param>
    public void SetCurrretValue( int _value ) {
        change_value( _value, true );
    }
}
