/*
 * Routes touches to registered UI buttons and turns per-frame pointer hits into Touch, Press_In,
 * Press_Out, Select and Cancel events. ButtonListIdDefine gives buttons ids, with extension
 * methods deciding which ids let other fingers act and which count as skill buttons, plus
 * conversions to and from the battle skill enum. In ButtonListManager, press flags are cleared by
 * InitializePreTouchIvent, set by pointer events from the input handler, and read by
 * UpdateButtonEvent, so those three must run in that order each frame. CheckBoxCommonButton
 * toggles check images on a list of CommonButtons and reports the new state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// ※主にバトル画面用に使用するタッチ入力対象の定義
public static class ButtonListIdDefine
{
    // 内部処理を高速化するためintで管理する。
    public enum ButtonId
    {
       Invalid = 0,

       Default,     // 汎用
       VirtualStick,// ジョイスティック
        SkillButtonSmall_1,
        SkillButtonSmall_2,
        SkillButtonSmall_3,
        SkillButtonSmall_4,
        SkillButtonMiddle,
        SkillButtonLarge,
        SkillButtonPageChange,
        SkillButtonItemChange
    }

    // 他で使える指タッチが、本処理では他で使えない処理を定義
    public static bool IsEnableOtherTouchButtonId(this ButtonId _button_id )
    {
        // Returns false only for Default and for values outside the enum; Invalid, VirtualStick
        // and every skill id return true.
        switch( _button_id )
        {
            case ButtonId.Invalid:
            case ButtonId.VirtualStick:
            case ButtonId.SkillButtonSmall_1:
            case ButtonId.SkillButtonSmall_2:
            case ButtonId.SkillButtonSmall_3:
            case ButtonId.SkillButtonSmall_4:
            case ButtonId.SkillButtonMiddle:
            case ButtonId.SkillButtonLarge:
            case ButtonId.SkillButtonPageChange:
            case ButtonId.SkillButtonItemChange:
                return true;

            default:
                break;
        }
        return false;
    }

    // フリック操作中のカメラ操作を制限するため、各ボタンの判定を行う
    public static bool IsSkillButton(this ButtonId _button_id)
    {
        // True for the eight skill ids, page and item change included; false for Invalid, Default
        // and VirtualStick.
        switch (_button_id)
        {
            case ButtonId.SkillButtonSmall_1:
            case ButtonId.SkillButtonSmall_2:
            case ButtonId.SkillButtonSmall_3:
            case ButtonId.SkillButtonSmall_4:
            case ButtonId.SkillButtonMiddle:
            case ButtonId.SkillButtonLarge:
            case ButtonId.SkillButtonPageChange:
            case ButtonId.SkillButtonItemChange:
                return true;

            default:
                break;
        }
        return false;
    }

    // スキルボタン列挙型からIDへ変換する
    public static ButtonId ConvertSkillButtonToId(UIBtlSpritesManager.Skill _skill)
    {
        switch (_skill)
        {
            case UIBtlSpritesManager.Skill.BTN_SMALL1:
                return ButtonId.SkillButtonSmall_1;
            case UIBtlSpritesManager.Skill.BTN_SMALL2:
                return ButtonId.SkillButtonSmall_2;
            case UIBtlSpritesManager.Skill.BTN_SMALL3:
                return ButtonId.SkillButtonSmall_3;
            case UIBtlSpritesManager.Skill.BTN_SMALL4:
                return ButtonId.SkillButtonSmall_4;
            // BTN_SMALL5 maps to SkillButtonMiddle and ConvertButtonIdToSkill maps it back, so the
            // two functions are inverses on the eight skill entries.
            case UIBtlSpritesManager.Skill.BTN_SMALL5:
                return ButtonId.SkillButtonMiddle;
            case UIBtlSpritesManager.Skill.BTN_LARGE:
                return ButtonId.SkillButtonLarge;
            case UIBtlSpritesManager.Skill.BTN_PAGE:
                return ButtonId.SkillButtonPageChange;
            case UIBtlSpritesManager.Skill.BTN_ITEM:
                return ButtonId.SkillButtonItemChange;

            default:
                break;
        }
        return ButtonId.Invalid;
    }

    // IDからスキルボタン列挙型へ変換する
    public static UIBtlSpritesManager.Skill ConvertButtonIdToSkill(int _button_id)
    {
        // Takes the raw int that event callbacks carry; non-skill ids and out-of-range ints yield
        // INVALID.
        switch( (ButtonId)_button_id )
        {
            case ButtonId.SkillButtonSmall_1:
                return UIBtlSpritesManager.Skill.BTN_SMALL1;
            case ButtonId.SkillButtonSmall_2:
                return UIBtlSpritesManager.Skill.BTN_SMALL2;
            case ButtonId.SkillButtonSmall_3:
                return UIBtlSpritesManager.Skill.BTN_SMALL3;
            case ButtonId.SkillButtonSmall_4:
                return UIBtlSpritesManager.Skill.BTN_SMALL4;
            case ButtonId.SkillButtonMiddle:
                return UIBtlSpritesManager.Skill.BTN_SMALL5;
            case ButtonId.SkillButtonLarge:
                return UIBtlSpritesManager.Skill.BTN_LARGE;
            case ButtonId.SkillButtonPageChange:
                return UIBtlSpritesManager.Skill.BTN_PAGE;
            case ButtonId.SkillButtonItemChange:
                return UIBtlSpritesManager.Skill.BTN_ITEM;

            default:
                break;
        }
        return UIBtlSpritesManager.Skill.INVALID;
    }
}

/// <summary>
/// Keeps one Element per registered button and, in each UpdateButtonEvent, turns their state into
/// events for a multicast OnButtonEvent, while remembering which button and finger were touched
/// first.
/// </summary>
internal class ButtonListManager
{
    /// <summary>
    /// b_ButtonTouch and b_SkillButtonTouch are recomputed by every UpdateButtonEvent;
    /// skillButtonTouchID keeps its old value on frames with no skill touch.
    /// </summary>
    public bool b_ButtonTouch { get; private set; }
    public bool b_SkillButtonTouch { get; private set; }    // 他のIDも取るようになったら分けた方がいい
    public int  skillButtonTouchID { get; private set; }

    private OnButtonEvent       button_event;

    /// <summary>
    /// First-touched button and its finger, carried from one UpdateButtonEvent to the next; Invalid
    /// and INVALID_TOUCH_ID mean nothing was recorded.
    /// </summary>
    private ButtonListIdDefine.ButtonId first_touch_button_id;
    private int                 current_first_touch_id;      

    private List<Element>       a_buttons = new List<Element>();   

    // 予め指定しておく配列の要素数
    const int DEFAULT_BUTTONS_SIZE = 8;
    const int INVALID_TOUCH_ID = -1;

    /// <summary>
    /// Needs a UIManager instance at construction; when its inputHandler is null, no pointer events
    /// reach the Elements.
    /// </summary>
    public ButtonListManager()
    {
        UITouchInputHandler input = SingletonMonoBehaviour<UIManager>.Instance.inputHandler;
        if (null != input)
        {
            input.AddPointerEvent_BLM( onPointerEventBLM );
        }
    }
    
    /// <summary>
    /// リストへ追加
    /// </summary>
    /// <param name="_button"></param>
    public void Add( GameObject _button )
    {
        if( null == _button )
        {
            return;
        }
        
        // Plain Add gives the element the Default id, the only declared id for which
        // IsEnableOtherTouchButtonId is false.
        Element elem= new Element();
        elem.Init( _button );
        a_buttons.Add( elem );
    }

    // ID付きで追加するように変更
    public void AddwithID( GameObject _button, ButtonListIdDefine.ButtonId _id )
    {
        if( null == _button )
        {
            return;
        }
        
        Element elem= new Element();

        // 同IDの要素が無いかチェック
        bool Find = false;
        // When another element already holds _id, the new one falls back to Default, so each id
        // other than Default belongs to at most one element.
        for (int i = 0; i < a_buttons.Count; i++)
        {
            if( a_buttons[i].buttonId == _id )
            {
                Find = true;
                break;
            }
        }
        // 二重登録を回避
        if (Find == true)
        {
            elem.Init(_button );
        }
        else
        {
            elem.InitwithID( _button, _id );
        }
        a_buttons.Add( elem );
    }

    /// <summary>
    /// タッチした時のCB設定
    /// </summary>
    /// <param name="_event"></param>
    public void AddEventCallback( OnButtonEvent _event )
    {
        if( null == _event )
        {
            return;
        }

        // Delegate.Combine appends to the invocation list; adding the same delegate twice makes it
        // run twice per event.
        if( null == button_event )
        {                   
            button_event = _event;
        }
        else
        {   // Delegateに加算
			button_event = System.Delegate.Combine(button_event, _event) as OnButtonEvent;
        }
    }
    public void DelEventCallback( OnButtonEvent _event )
    {
        if( null != _event && null != button_event )
        {   
            // Delegate.Remove drops the last matching entry and yields null once the list is
            // empty, which makes UpdateButtonEvent return early.
            button_event = System.Delegate.Remove( button_event, _event ) as OnButtonEvent;
        }
    }

    /// <summary>
    /// なんかのUI処理がされた時のイベント処理
    /// </summary>
    private void onPointerEventBLM( ref TouchEventData _eventDat )
    {
        // Forwards each pointer event to every Element; each Element ignores events whose
        // touchObject is not its own button.
        if ( (null == _eventDat.touchObject ))
        {
            return;
        }

        int button_count = a_buttons.Count;
        for (int i = 0; i < button_count; i++)
        {
            a_buttons[i].OnPointerEvent( _eventDat.touchObject, _eventDat.touchPosition, _eventDat.pointerId, _eventDat.isTouchDown);
        }
    }


    // タッチ処理前の初期化
    public void InitializePreTouchIvent()
    {
        // Clears each Element's per-frame press flags before pointer events arrive; buttons whose
        // GameObject was destroyed compare equal to null under Unity's equality and are removed
        // after the loop, so indexing stays valid.
        bool bRemove = false;
        int button_count = a_buttons.Count;
        for (int i = 0; i < button_count; i++)
        {
            Element element = a_buttons[i];
            if(element.button == null)
            {
                bRemove = true;
                continue;
            }

            element.PreUpdate();
        }

        if(bRemove == true)
        {
            a_buttons.RemoveAll(a => a.button == null);
        }
    }

    /// <summary>
    /// 各ボタン毎のイベント処理
    /// </summary>
    public void UpdateButtonEvent()
    {
        // 戻り値用GET変数初期化
        b_ButtonTouch           = false;
        b_SkillButtonTouch      = false;
        // Snapshot of last frame's first finger and whether its button allowed other fingers; the
        // stored pair is then cleared and rebuilt from this frame's events.
        int            current_frame_first_touch_id = current_first_touch_id;
        bool           is_enable_other_touch = first_touch_button_id.IsEnableOtherTouchButtonId();

        current_first_touch_id = INVALID_TOUCH_ID;
        first_touch_button_id = ButtonListIdDefine.ButtonId.Invalid;

        // With no callback registered, Run is not called, so the Elements' state machines do not
        // advance.
        if( null == button_event ) return;

        for( int i = 0, button_count = a_buttons.Count ; i < button_count; i++ )
        {
            Element button_element = a_buttons[i];
            // イベント結果を取得する
            ButtonEventState event_state = button_element.Run();
            if(event_state == ButtonEventState.None)
            { continue; }

            // Skips an event only when all three hold: last frame's first button was Default, this
            // button is Default, and last frame's first finger did not touch it. Example: finger 0
            // holds one Default button and finger 1 presses another, so finger 1's events are
            // dropped; a skill button pressed by finger 1 still passes.
            var buttonID = button_element.buttonId;

            // 他の指を処理する判定が無い場合は無条件で抜ける
            if( false == is_enable_other_touch                                    // 最初のボタンが他の指を許可しない
                && false == buttonID.IsEnableOtherTouchButtonId()                    // 現在確認しているボタンも許可しない
                && button_element.lastTouchID != current_frame_first_touch_id )      // 現在確認しているボタンが最初の指で触られていない
            { continue; }

            // イベントのCB
            button_event( event_state, button_element.button, (int)button_element.buttonId );
            // ボタンを一つでも押しているか？
            if ( false == b_ButtonTouch ) { b_ButtonTouch = true; }
			
            // 最初にタッチしたボタンと指のIDを保存
            if( (first_touch_button_id == ButtonListIdDefine.ButtonId.Invalid && button_element.touchID == current_frame_first_touch_id) ||
                current_frame_first_touch_id == INVALID_TOUCH_ID )
            {
                // Reached for the first dispatched button on the remembered finger, or whenever
                // that finger is INVALID_TOUCH_ID. A releasing Element reports touchID -1, so it
                // is recorded with INVALID_TOUCH_ID and a later element can still take the slot;
                // is_enable_other_touch changes at once and gates the rest of the loop.
                first_touch_button_id = buttonID;
                is_enable_other_touch = first_touch_button_id.IsEnableOtherTouchButtonId();
                current_first_touch_id = button_element.touchID;
                current_frame_first_touch_id = current_first_touch_id;
            }
            // スキルボタンを一つでも押しているか？
            if ( false == b_SkillButtonTouch )
            {
                // Only the first skill button dispatched in the loop sets skillButtonTouchID; on
                // its release frame that id is -1.
                if (buttonID.IsSkillButton())
                {
                    skillButtonTouchID = button_element.touchID;
                    b_SkillButtonTouch = true;
                }
            }
        }
    }
    /// <summary>
    /// Returns false for the finger recorded first; any other finger is allowed unless the first
    /// button was Default, and with nothing recorded (Invalid) it is allowed.
    /// </summary>
    public bool IsEnableTouch( int _finger_id )
    {
        // 最初にタッチした指は無効
        if ( _finger_id == current_first_touch_id )
        {    
            return false;
        }
        return first_touch_button_id.IsEnableOtherTouchButtonId();
    }

    /// <summary>
    /// ボタン列挙クラス
    /// </summary>
    public class Element
    {
        /// <summary>
        /// Each Element is a per-button state machine: OnPointerEvent records this frame's press
        /// and Run turns it into an event; -1 marks no finger.
        /// </summary>
        public const int default_touch_id = -1;
        public GameObject       button { get; private set; }   // ボタンのオブジェクト。これが目印
        public bool             b_pressed { get; private set; }       // 押されたか
        public ButtonListIdDefine.ButtonId buttonId { get; private set; }   // ボタンのID
        public int              touchID { get; private set; }           // 触っているタッチID
        /// <summary>
        /// lastTouchID survives the release, while Run resets touchID to -1 when the touch ends.
        /// </summary>
        public int              lastTouchID { get; private set; }       // 触ったタッチID
        enum EventState
        {                   
            None,            
            Touch,          
        }

        private RectTransform   press_rect;     // 触っているもの
        private EventState      current_event_state;// 現在のイベント状況
        private bool            b_contains;// 範囲内か
        /// <summary>
        /// Latches true once any pointer event of the frame reports a touch-down; PreUpdate clears
        /// it together with b_pressed.
        /// </summary>
        private bool            is_touch_down; // 同フレームでの状態切り替え用

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init( GameObject _button )
        {
            // Init and InitwithID differ only in the id; both reset the state machine to None.
            button              = _button;
            current_event_state = EventState.None;
            b_pressed           = false;
            buttonId            = ButtonListIdDefine.ButtonId.Default;
            touchID             = default_touch_id;
            lastTouchID         = default_touch_id;
        }
        public void InitwithID( GameObject _button, ButtonListIdDefine.ButtonId _id )
        {
            button              = _button;
            current_event_state = EventState.None;
            b_pressed           = false;
            buttonId            = _id;
            touchID             = default_touch_id;
            lastTouchID         = default_touch_id;
        }

        public void PreUpdate()
        {
            this.is_touch_down = false;
            this.b_pressed = false;
        }

        /// <summary>
        /// Accepts only events for this Element's button; the RectTransform is cached and fetched
        /// again only when the pressed object changes.
        /// </summary>
        public void OnPointerEvent( GameObject _press, Vector2 _pos, int _touch_id, bool _is_touch_down )
        {
            if (_press != button)
            {
                return;         
            }

            if ( null == press_rect || press_rect.gameObject != _press )
            {
                // RectTransformを取得
                press_rect = _press.GetComponent<RectTransform>();
            }

            if ( false == is_touch_down )
            {
                this.is_touch_down = _is_touch_down;
            }

            bool isContainsRect = false;
            if (null != press_rect)
            {
                if (SingletonMonoBehaviour<UIManager>.Instance.RectangleContainsUI(ref press_rect, ref _pos))
                {
                    isContainsRect = true;
                }
            }


            // b_contains keeps the result of the last event, so on a frame with no event Run picks
            // Select or Cancel from where the finger last was.
            b_contains  = isContainsRect;// 判定結果を保保
            b_pressed   = true;
            touchID = _touch_id;
            lastTouchID = touchID;
        }

        /// ボタンイベント処理
        public ButtonEventState Run()
        {                                          
            // Example over frames: press gives Touch; held inside with no touch-down flag gives
            // Press_In; dragged out gives Press_Out; a frame with no pointer event gives Cancel,
            // since b_contains still holds the outside result. A new touch-down while in Touch
            // also ends the touch with Select or Cancel, and the next frame can start again with
            // Touch.
            switch( current_event_state )
            {
            case EventState.None:
                if( b_pressed )
                {
                    current_event_state = EventState.Touch;
                    return ButtonEventState.Touch;
                }
                break;

            case EventState.Touch:
                if (false == b_pressed || is_touch_down)
                {
                    current_event_state = EventState.None;
                    touchID = default_touch_id;

                    // 指が範囲内か
                    if ( b_contains ){ return ButtonEventState.Select;}
                    return ButtonEventState.Cancel;
                }
                // 指が範囲内か
                if(b_contains ){ return ButtonEventState.Press_In;}
                return ButtonEventState.Press_Out;
            }
            // None also covers an idle Element with no press this frame.
            return ButtonEventState.None;
        }

	}// class Element

};// class ButtonListManager


/// <summary>
/// Wires each listed CommonButton to callback_select_button with its list index, and toggles the
/// paired check image on each accepted press.
/// </summary>
public class CheckBoxCommonButton : MonoBehaviour
{
    [System.Serializable]
    public class CheckBox
    {
        public CheckBox(CommonButton _button, Image _image)
        {
            common_button   = _button;
            check_image     = _image;
        }

        public CommonButton commonButton{ get { return common_button; } }
        /// <summary>
        /// False when no check image is assigned; otherwise the image's own active flag, not its
        /// state in the hierarchy.
        /// </summary>
        public bool         isVisibleCheck
        {
            get 
            {
                if( null == check_image )
                {
                    return false;
                }
                return check_image.gameObject.activeSelf;
            }
        }

        public void         SetVisibleCheck( bool _visible )
        {
            if( null == check_image )
            {
                return;
            }
            check_image.gameObject.SetActive( _visible );
        }
        /// <summary>
        /// Flips the check image's active flag; this is the toggle used on each accepted press.
        /// </summary>
        public void         ChangeVisible()
        {
            check_image.gameObject.SetActive( !check_image.gameObject.activeSelf );
        }

        [SerializeField]
        private CommonButton    common_button;
        [SerializeField]
        private Image           check_image;
    }

    public delegate void CallbackButtonEventWithIndex( int _index, bool _visible_check);
    public delegate void CallbackButtonEventWithName( string _button_name, bool _visible_check );


    [SerializeField]
    private UIScrollRect scroll_rect;

    [SerializeField]
    private List<CheckBox>  list_check_box;
    /// <summary>
    /// Keyed by the button GameObject's name; Dictionary.Add throws on a duplicate name, so names
    /// in the list must differ.
    /// </summary>
    private Dictionary<string, CheckBox> dic_check_box = new Dictionary<string, CheckBox>();

    private CallbackButtonEventWithName     callback_event_with_name;
    private CallbackButtonEventWithIndex    callback_event_with_index;

    public int  buttonLength
    {
        get { return list_check_box.Count; }
    }

    

    private void    Awake()
    {
        if(null == list_check_box)
        {
            return;
        }

        int index = 0;
        foreach( CheckBox check_box in list_check_box )
        {   
            CommonButton common_button = check_box.commonButton;
            // The index passed here is what callback_select_button receives as _num and uses to
            // find the CheckBox.
            common_button.SetResponse( callback_select_button, index );
            dic_check_box.Add( common_button.gameObject.name, check_box );
            index++;
        }

    }

    
    private void    callback_select_button( int _num )
    {
        if( _num < 0 || _num >= list_check_box.Count )
        {
            return;
        }

        CommonButton    common_button = list_check_box[_num].commonButton;

        // While the scroll view is being dragged, a press toggles nothing; the response is still
        // re-registered with the same index, as on the normal path.
        if ( null != scroll_rect && scroll_rect.isDrag )
        {
            common_button.SetResponse( callback_select_button, _num );
            return;
        }

        // Toggles first, so both callbacks receive the new check state.
        list_check_box[_num].ChangeVisible();

        if ( null != callback_event_with_name )
        {
            callback_event_with_name(common_button.gameObject.name, list_check_box[_num].isVisibleCheck );
        }
        if ( null != callback_event_with_index )
        {
            callback_event_with_index(_num, list_check_box[_num].isVisibleCheck );
        }

        common_button.SetResponse( callback_select_button, _num );
    }

    /// <summary>
    /// The two SetResponse overloads are exclusive: setting one clears the other, so only one
    /// callback fires per toggle.
    /// </summary>
    public void SetResponse( CallbackButtonEventWithName _callback )
    {
        callback_event_with_name    = _callback;
        callback_event_with_index   = null;
    }
    public void SetResponse( CallbackButtonEventWithIndex _callback )
    {
        callback_event_with_index   = _callback;
        callback_event_with_name    = null;
    }

    /// <summary>
    /// Walks the dictionary and counts every entry, skipped or not, so each button gets the index
    /// of its position in the enumeration; buttons with isDeactive set are left as they are.
    /// </summary>
    public void SetEnable( bool _enable )
    {
        int index = 0;
        foreach ( CheckBox check_box in dic_check_box.Values )
        {
            CommonButton    button = check_box.commonButton;
            if( true == button.isDeactive )
            {
                index++;
                continue;
            }
            if( true == _enable )
            {
                button.SetResponse(callback_select_button, index);
            }else
            {
                button.SetNonResponse();
            }
            index++;
        }
    }

    /// <summary>
    /// 非アクティブに設定とレスポンスを無しにする
    /// </summary>
    public void    SetDeactive( bool _is_deactive)
    {
        // Deactivates every button, or restores the response on every button without checking
        // isDeactive.
        int index = 0;
        foreach ( CheckBox check_box in dic_check_box.Values )
        {
            CommonButton    button = check_box.commonButton;
            if( true == _is_deactive )
            {
                button.SetDeactive();
            }else
            {
                button.SetResponse(callback_select_button, index);
            }
            index++;
        }
    }

    // @調整用
    public void SetVisibleCheck( int _button_index, bool _visible )
    {
        if( false == (0 <= _button_index && _button_index < buttonLength) )
        {
            return;
        }
        CheckBox check_box  = list_check_box[_button_index];
        check_box.SetVisibleCheck( _visible );
    }
    /// <summary>
    /// Sets every check image and re-registers every button's response with its list index.
    /// </summary>
    public void SetVisibleCheckAll( bool _visible )
    {
        int index = 0;

        foreach( CheckBox check_box in list_check_box )
        {
            CommonButton    button = check_box.commonButton;
            button.SetResponse(callback_select_button, index);
            check_box.SetVisibleCheck(_visible);
            index++;
        }
    }

    /// <summary>
    /// Shows or hides the whole button GameObject; out-of-range indexes are ignored.
    /// </summary>
    public void SetVisibleButton( int _button_index, bool _visible )
    {
        if ( false == (0 <= _button_index && _button_index < buttonLength) )
        {
            return;
        }
        CheckBox    check_box = list_check_box[_button_index];
        check_box.commonButton.gameObject.SetActive( _visible );
    }
    public void SetVisibleButtonAll( bool _visible )
    {
        foreach( CheckBox check_box in list_check_box )
        {
            CommonButton    button = check_box.commonButton;
            button.gameObject.SetActive(_visible);
        }
    }
    /// <summary>
    /// _path is a Transform.Find path relative to the button; returns null for an out-of-range
    /// index or when no child matches.
    /// </summary>
    public GameObject   FindChildObject( int _button_index, string _path )
    {
        if ( false == (0 <= _button_index && _button_index < buttonLength) )
        {
            return null;
        }
        Transform child = list_check_box[_button_index].commonButton.transform.Find( _path );
        if( null == child )
        {
            return null;
        }
        return child.gameObject;
    }
}
