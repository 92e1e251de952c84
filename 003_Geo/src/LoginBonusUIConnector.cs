/*
 * Drives a login-bonus screen built from child objects found by fixed hierarchy paths: bonus
 * windows, a title, a "next" button, a message box and a character image. In the editor, Reset
 * walks the hierarchy and stores one icon collector per WindowType in an array indexed by the enum
 * value, along with the title text, next button, character image and a newly built text box. At
 * runtime Start hooks the next button and stretches the root to the screen. Callers then activate
 * a window, fill its icons by 1-based number, and slide the screen with a coroutine that plays an
 * Animation clip forwards or backwards before invoking a callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
 
using Extensions;
using Garnorex.Character;
 
/**
 * ログインボーナスコネクタ.
 */
[DisallowMultipleComponent]
public class LoginBonusUIConnector : MonoBehaviour, IWindow
{
    /// <summary>
    /// Each value except NumberOfTypes is an index into IconCollectors, and NumberOfTypes (8) sizes
    /// that array. Reordering the values changes which serialized slot each window reads.
    /// </summary>
    public enum WindowType : int
    {
        Cumulative = 0,

        Calendar7,
        Calendar14,
        Calendar31,

        ItemDetail4,
        ItemDetail3,
        ItemDetail2,
        ItemDetail1,

        NumberOfTypes
    }

    /// <summary>
    /// Clip names looked up on the Animation component by coroutine_move_animation, so they must
    /// match clips present on that component.
    /// </summary>
    private const string ANIM_NAME_ALL = "LoginBonusMoveAll";           // ログインボーナスウィンドウ全体
    private const string ANIM_NAME_ONLY_BONUS = "LoginBonusMoveOnlyBonus";   // ログインボーナスウィンドウのみ
    

    #region Window

    // ウィンドウ
    private const string WINDOW_ROOT = "WindowGroup/";
    /// <summary>
    /// Paths are relative to this object's transform and are resolved by find_icon_collector during
    /// Reset.
    /// </summary>
    private const string WINDOW_CONSECTIVE = "WindowGroup/BonusTotal";
    private const string WINDOW_CALENDAR_07 = "WindowGroup/BonusEvery_7";
    private const string WINDOW_CALENDAR_14 = "WindowGroup/BonusEvery_14";
    private const string WINDOW_CALENDAR_31 = "WindowGroup/BonusEvery_31";
    private const string WINDOW_DETAIL_4 = "WindowGroup/ItemWindow_4";
    private const string WINDOW_DETAIL_3 = "WindowGroup/ItemWindow_3";
    private const string WINDOW_DETAIL_2 = "WindowGroup/ItemWindow_2";
    private const string WINDOW_DETAIL_1 = "WindowGroup/ItemWindow_1";
    private const string NAME_WindowName = "WindowGroup/WindowName/text_title";

    /// <summary>
    /// Filled by collect_button_components and kept as a serialized reference; SetWindowName skips
    /// the update while it is null.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text TextWindowName;

    /// <summary>
    /// Start registers the press handler on this button, and SetNextFilterEnabledState shows or
    /// hides its GameObject.
    /// </summary>
    [SerializeField]
    private CommonButton ButtonNextFilter;

    #endregion

    #region Message

    // メッセージ
    private const string MESSAGE_ROOT = "Message/";
    /// <summary>
    /// Parts of the message window, each looked up separately and handed to the StoryPartTextBox
    /// constructor.
    /// </summary>
    private const string NAME_Window = "Message/Window";
    private const string NAME_MessageText = "Message/Window/Text";
    private const string NAME_NameBack = "Message/Window/NameBack";
    private const string NAME_NameText = "Message/Window/NameBack/Name";
    private const string NAME_NextSymbol = "Message/Window/NextSymbol";

    /// <summary>
    /// Rebuilt by setup_message_window. Any part whose path was not found reaches the constructor
    /// as null.
    /// </summary>
    [SerializeField]
    private StoryPartTextBox TextBox;

    #endregion

    #region Character

    private const string CHARA_ROOT = "Chara/";
    private const string NAME_CharaImage = "Chara/Chara";

    [SerializeField]
    private UnityEngine.UI.Image ImageCharacter;

    #endregion

    /// <summary>
    /// Indexed by (int)WindowType. A slot stays null when its path or its LoginBonusIconCollector
    /// component is missing, and every accessor skips null slots.
    /// </summary>
    [SerializeField]
    private LoginBonusIconCollector[] IconCollectors;


    private RectTransform rect_transform = null;

    /// <summary>
    /// Cached in Start and used by coroutine_move_animation with no null check, so the Animation
    /// component with both clips must exist before a slide starts.
    /// </summary>
    private Animation ui_animation = null;

    /// <summary>
    /// Single slot set by RegisterNextFilterCallback; a later registration replaces the earlier
    /// one.
    /// </summary>
    private Action callback_on_next = null;

    /// <summary>
    /// Sits directly under the root, not under WindowGroup like the other window paths.
    /// </summary>
    private const string NAME_NextButtonFilter = "NextButtonFilter";


    #region Reset
    /// <summary>
    /// Editor setup. setup_icon_collector also fills the title text and next button through
    /// collect_button_components.
    /// </summary>
    private void Reset()
    {
        setup_icon_collector();

        setup_character_image();

        setup_message_window();
    }
    #endregion

    void Start()
    {
        if( ButtonNextFilter != null )
        {
            // Button presses are routed to callback_on_NextButtonFilter, which forwards them to
            // whatever callback is registered at that moment.
            ButtonNextFilter.SetResponse( callback_on_NextButtonFilter );
        }


        rect_transform = GetComponent<RectTransform>();
        ui_animation = GetComponent<Animation>();

        if( rect_transform != null )
        {
            // Scales the screen size into UI units so the root covers the whole screen. For
            // example, 1920x1080 with an inverse scale of 0.5 gives a sizeDelta of 960x540.
            rect_transform.sizeDelta = UIManager.InverseRelativeUIScale * new Vector2( (float)Screen.width, (float)Screen.height );
        }
    }



    #region SetupElement
    private void setup_icon_collector()
    {
        // One slot per real window type, 8 in all, so a cast enum value can be used directly as
        // the index.
        IconCollectors = new LoginBonusIconCollector[(int)WindowType.NumberOfTypes];

        // Enum.GetValues also yields NumberOfTypes, which is skipped because its value equals the
        // array length.
        foreach( WindowType _type in Enum.GetValues( typeof( WindowType ) ) )
        {
            if( _type == WindowType.NumberOfTypes )
            {
                continue;
            }

            IconCollectors[(int)_type] = find_icon_collector( _type );
        }



        collect_button_components();
    }
    private LoginBonusIconCollector find_icon_collector( WindowType _type )
    {
        string _path = string.Empty;

        switch( _type )
        {
        case WindowType.Cumulative:
            _path = WINDOW_CONSECTIVE;
            break;

        case WindowType.Calendar7:
            _path = WINDOW_CALENDAR_07;
            break;
        case WindowType.Calendar14:
            _path = WINDOW_CALENDAR_14;
            break;
        case WindowType.Calendar31:
            _path = WINDOW_CALENDAR_31;
            break;

        case WindowType.ItemDetail1:
            _path = WINDOW_DETAIL_1;
            break;
        case WindowType.ItemDetail2:
            _path = WINDOW_DETAIL_2;
            break;
        case WindowType.ItemDetail3:
            _path = WINDOW_DETAIL_3;
            break;
        case WindowType.ItemDetail4:
            _path = WINDOW_DETAIL_4;
            break;
        }


        // Returns null when the child or its component is missing, leaving that slot empty rather
        // than failing.
        Transform _t = transform.FindChild( _path );
        if( _t == null )
        {
            return null;
        }


        LoginBonusIconCollector _ibc = _t.GetComponent<LoginBonusIconCollector>();
        if( _ibc == null )
        {
            return null;
        }


        return _ibc;
    }
    private void collect_button_components()
    {
        // Only components found here overwrite the serialized fields; a missing child leaves the
        // old value in place.
        Transform _title = transform.FindChild( NAME_WindowName );

        if( _title != null )
        {
            TextWindowName = _title.GetComponent<UnityEngine.UI.Text>();
        }
        else
        {
        }





        //ButtonNextFilter
        Transform _nbf = transform.FindChild( NAME_NextButtonFilter );

        if( _nbf != null )
        {
            ButtonNextFilter = _nbf.GetComponent<CommonButton>();
        }
        else
        {
        }
    }


    /// <summary>
    /// Each part is optional. A missing object leaves its local null, and the text box is still
    /// constructed with it.
    /// </summary>
    private void setup_message_window()
    {
        UnityEngine.UI.Image _window = null;
        UnityEngine.UI.Text _text = null;
        UnityEngine.UI.Image _name_back = null;
        UnityEngine.UI.Text _name_text = null;
        UnityEngine.UI.Image _next_cursor = null;


        Transform _w = transform.FindChild( NAME_Window );
        if( _w != null )
        {
            _window = _w.gameObject.GetComponent<UnityEngine.UI.Image>();
        }
        else
        {
        }
        Transform _t = transform.FindChild( NAME_MessageText );
        if( _t != null )
        {
            _text = _t.gameObject.GetComponent<UnityEngine.UI.Text>();
        }
        else
        {
        }
        Transform _nm = transform.FindChild( NAME_NameBack );
        if( _nm != null )
        {
            _name_back = _nm.gameObject.GetComponent<UnityEngine.UI.Image>();
        }
        else
        {
        }
        Transform _n = transform.FindChild( NAME_NameText );
        if( _n != null )
        {
            _name_text = _n.gameObject.GetComponent<UnityEngine.UI.Text>();
        }
        else
        {
        }
        Transform _ns = transform.FindChild( NAME_NextSymbol );
        if( _ns != null )
        {
            _next_cursor = _ns.gameObject.GetComponent<UnityEngine.UI.Image>();
        }
        else
        {
        }


        // Replaces any existing text box, so running Reset again discards the earlier one.
        TextBox = new StoryPartTextBox( _window, _text, _name_back, _name_text, _next_cursor );
    }


    private void setup_character_image()
    {
        Transform _ci = transform.FindChild( NAME_CharaImage );
        if( _ci != null )
        {
            ImageCharacter = _ci.GetComponent<UnityEngine.UI.Image>();
        }
        else
        {
        }
    }
    #endregion


    /// <summary>
    /// Callers pass one of the eight real window types, because the cast value is used as an index
    /// directly. Both a null array and an empty slot give null.
    /// </summary>
    private LoginBonusIconCollector get_icon_collector( WindowType _type )
    {
        if( IconCollectors == null )
        {
            return null;
        }

        LoginBonusIconCollector _lbic = IconCollectors[(int)_type];
        if( _lbic == null )
        {
            return null;
        }


        return _lbic;
    }


    #region IWindowCommon
    /// <summary>
    /// Activates the window, then fills icons starting at number 1, so _params[0] goes to icon 1.
    /// _params must not be null. Does nothing if the window is missing.
    /// </summary>
    public void ActivateWindow( WindowType _type, LoginBonusIconDisplayParam[] _params )
    {
        LoginBonusIconCollector _iic = get_icon_collector( _type );

        if( _iic == null )
        {
            return;
        }



        _iic.Activate();

        for( int i = 0; i < _params.Length; i++ )
        {
            this.SetIcon( _type, i + 1, _params[i] );
        }



        // Only the 31-day calendar clears its unused tail. With 28 params, icons 1 to 28 are
        // filled and icons 29 to 31 get null, which hides them; the other calendars keep whatever
        // their extra icons showed before.
        if( _type == WindowType.Calendar31 )
        {
            int _next_index = _params.Length + 1;

            for( int i = _next_index; i <= 31; i++ )
            {
                this.SetIcon( _type, i, null );
            }
        }
    }



    //
    // アニメーション付き
    //
    public WindowType ActivateContentsWindow( LoginBonusIconDisplayParam[] _params, Action _callback_on_close )
    {
        // Icons are filled before the open animation starts. The chosen type is returned so the
        // caller can pass it to DeactivateContentsWindow later.
        WindowType _type = select_contents_window( _params.Length );


        for( int i = 0; i < _params.Length; i++ )
        {
            this.SetIcon( _type, i + 1, _params[i] );
        }


        LoginBonusIconCollector _iic = get_icon_collector( _type );

        if( _iic == null )
        {
            return _type;
        }


        // _callback_on_close is handed to the collector's animated activation.
        _iic.ActivateWithAnimaiton( _callback_on_close );


        return _type;
    }
    /// <summary>
    /// Counts 1 to 4 pick the matching detail window; any other count, including 0 or 5, falls back
    /// to ItemDetail1.
    /// </summary>
    private WindowType select_contents_window( int _data_size )
    {
        switch( _data_size )
        {
        case 1:
            return WindowType.ItemDetail1;
        case 2:
            return WindowType.ItemDetail2;
        case 3:
            return WindowType.ItemDetail3;
        case 4:
            return WindowType.ItemDetail4;
        default:
            return WindowType.ItemDetail1;
        }
    }
    public void DeactivateContentsWindow( WindowType _window_type, Action _callback_on_deactivate )
    {
        LoginBonusIconCollector _iic = get_icon_collector( _window_type );

        if( _iic == null )
        {
            return;
        }

        _iic.DeactivateWithAnimaiton( _callback_on_deactivate );
    }



    /// <summary>
    /// Empty slots are skipped, but IconCollectors itself must be non-null because foreach over a
    /// null array throws.
    /// </summary>
    public void DeactivateWindowAll()
    {
        foreach( LoginBonusIconCollector _iic in IconCollectors )
        {
            if( _iic == null )
            {
                continue;
            }

            _iic.Deactivate();
        }
    }



    public void SetWindowName( string _name )
    {
        if( TextWindowName == null )
        {
            return;
        }


        TextWindowName.text = _name;
    }



    public void SetWindowText( WindowType _window_type, string _message )
    {
        LoginBonusIconCollector _iic = get_icon_collector( _window_type );

        if( _iic == null )
        {
            return;
        }

        _iic.SetWindowText( _message );
    }


    /// <summary>
    /// Icon 1 shows the current day and icon 2 the next day, and the template text receives the
    /// current day. Both icons are used without null checks, so the cumulative window needs icons 1
    /// and 2.
    /// </summary>
    public void SetCumlativeDaysText( int _curr_day, int _next_day )
    {
        LoginBonusIconCollector _iic = get_icon_collector( WindowType.Cumulative );

        if( _iic == null )
        {
            return;
        }


        _iic.SetTemplateText( _curr_day );

        LoginBonusIcon _it = _iic.GetIcon( 1 );
        _it.SetDayText( _curr_day );


        LoginBonusIcon _in = _iic.GetIcon( 2 );
        _in.SetDayText( _next_day );
    }



    /// <summary>
    /// A null _param hides the icon and any other value displays it. A missing window or icon makes
    /// the call do nothing.
    /// </summary>
    public void SetIcon( WindowType _window_type, int _icon_number, LoginBonusIconDisplayParam _param )
    {
        LoginBonusIconCollector _iic = get_icon_collector( _window_type );

        if( _iic == null )
        {
            return;
        }


        LoginBonusIcon _icon = _iic.GetIcon( _icon_number );

        if( _icon == null )
        {
            return;
        }



        if( _param == null )
        {
            _icon.DeactivateIcon();
        }
        else
        {
            _icon.DisplayIcon( _param );
        }
    }



    /// <summary>
    /// Silently ignored when the window or icon is missing, in which case _callback is never
    /// invoked.
    /// </summary>
    public void StartCheckMarkAnimation( WindowType _window_type, int _icon_number, Action _callback )
    {
        LoginBonusIconCollector _iic = get_icon_collector( _window_type );

        if( _iic == null )
        {
            return;
        }


        LoginBonusIcon _icon = _iic.GetIcon( _icon_number );

        if( _icon == null )
        {
            return;
        }


        _icon.StartCheckMarkAnimation( _callback );
    }



    /// <summary>
    /// Plays the chosen clip forwards; StartSlideOut plays the same clip in reverse.
    /// </summary>
    public void StartSlideIn( bool _only_login_bonus_window, Action _callback )
    {
        StartCoroutine( coroutine_move_animation( _only_login_bonus_window, false, _callback ) );
    }
    /// <summary>
    /// アニメーション開始. ログインボーナスを隠す
    /// </summary>
    public void StartSlideOut( bool _only_login_bonus_window, Action _callback )
    {
        StartCoroutine( coroutine_move_animation( _only_login_bonus_window, true, _callback ) );
    }
    /// <summary>
    /// Waits one frame first, then runs the clip from 0 to its length, or from its length back to 0
    /// at speed -1. The loop ends on the first frame past the goal, then stops the animation and
    /// calls _callback. For example, a 0.5 s clip played forwards ends on the first frame where
    /// time exceeds 0.5.
    /// </summary>
    private IEnumerator coroutine_move_animation( bool _only_bonus_window, bool _is_reverse, Action _callback )
    {
        yield return null;



        AnimationState _animation_state = _only_bonus_window
                                                ? ui_animation[ANIM_NAME_ONLY_BONUS]
                                                : ui_animation[ANIM_NAME_ALL];

        float _goal_time = 0.0f;

        // Speed and start time are applied after Play, on the same state that the loop polls.
        ui_animation.Play( _animation_state.name );


        if( _is_reverse )
        {
            _animation_state.speed = -1.0f;
            _animation_state.time = _animation_state.length;
            _goal_time = 0.0f;
        }
        else
        {
            _animation_state.speed = 1.0f;
            _animation_state.time = 0.0f;
            _goal_time = _animation_state.length;
        }



        while( true )
        {
            if( _is_reverse )
            {
                if( _animation_state.time < _goal_time )
                {
                    break;
                }
            }
            else
            {
                if( _animation_state.time > _goal_time )
                {
                    break;
                }
            }

            yield return null;
        }

        // Stops every clip on the component, not just this one, before the callback runs.
        ui_animation.Stop();



        if( _callback != null )
        {
            _callback();
        }
    }


    public void RegisterNextFilterCallback( Action _callback )
    {
        callback_on_next = _callback;
    }
    /// <summary>
    /// Runs the registered callback, then registers itself on the button again, so each press
    /// reinstalls the same handler.
    /// </summary>
    private void callback_on_NextButtonFilter()
    {
        if( callback_on_next != null ) 
        {
            callback_on_next();
        }


        if( ButtonNextFilter != null )
        {
            ButtonNextFilter.SetResponse( callback_on_NextButtonFilter );
        }
    }


    public void SetNextFilterEnabledState( bool _state )
    {
        if( ButtonNextFilter == null )
        {
            return;
        }

        ButtonNextFilter.gameObject.SetActive( _state );
    }

    public void SetCharacterImage( Sprite _sprite )
    {
        if( ImageCharacter == null )
        {
            return;
        }

        ImageCharacter.sprite = _sprite;
    }
    public void SetCharacterName( string _name )
    {
        if( TextBox == null )
        {
            return;
        }

        TextBox.SetName( _name );
    }
    public void SetMessageText( string _text )
    {
        if( TextBox == null )
        {
            return;
        }

        // Message text always uses normal size, white colour and the normal typing speed.
        TextBox.SetText( _text,
                         StoryPartTextSize.NORMAL,
                         Color.white,
                         AutoTypeText.TypeSpeed.Normal
           );
    }
    /// <summary>
    /// Shows the whole message at once.
    /// </summary>
    public void MessageViewAll()
    {
        if( TextBox == null )
        {
            return;
        }

        TextBox.TextViewAll();
    }
    #endregion
    

    #region IWindow
    public WindowPriority Priority
    {
        get { return WindowPriority.LoginBonusBaseWindow; }
    }


    /// <summary>
    /// Always false for this window.
    /// </summary>
    public bool IsEnableControll
    {
        get { return false; }
    }


    /// <summary>
    /// Empty, so an escape request has no effect on this window.
    /// </summary>
    public void OnEscape()
    {
    }
    #endregion
}
