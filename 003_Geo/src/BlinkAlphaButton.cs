/*
 * Drives a button's highlight: a filter Image fades in toward full alpha when the button is
 * touched, a blink animation on it is advanced every frame while playing, and it fades out to zero
 * when released. Button events from UIManager reach on_button_event, registered in Start, which
 * turns them into Play, Stop or the select callbacks, while check_long_press in Update fires the
 * long-press callbacks. ButtonState gates input: only Enable lets events through, and the other
 * states hold until Stop, DeselectImmediate or SetEnable resets them. Plain and numbered callbacks
 * fire side by side, and listed Graphics switch between select and deselect colours.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof(UIOnClickHandler) )]
public class BlinkAlphaButton : MonoBehaviour {

    public delegate void CallbackEvent();
    public delegate void CallbackEventNum( int _num );

	public const float ANIMATION_TIME = 0.5f;

    /// <summary>
    /// Only Enable lets pointer events and long presses through; Selected is entered by a select
    /// event, a long press or SelectImmediate, and BlackoutDisable is the disabled state in which
    /// black_out_filter is shown.
    /// </summary>
    private enum ButtonState
    {
        Enable,
        Selected,
        Disable,
        BlackoutDisable
    }

    [System.Serializable]
    public class AttachColorObject
    {
        public Graphic Object;
        public Color SelectObjectColor;
        public Color DeselectObjectColor;
    }
    /// <summary>
    /// START_ALPHA and GOAL_ALPHA are the two alpha values handed to the blink animation of
    /// image_filter; GOAL_ALPHA is also the target of the fade-in.
    /// </summary>
    private const float START_ALPHA = 0.7f;
    private const float GOAL_ALPHA = 1.0f;
    /// <summary>
    /// Length in seconds of both the fade-in after Play and the fade-out after Stop.
    /// </summary>
    private const float END_TIME = 0.2f;

    /// <summary>
    /// Seconds a press must last, counted from the last Play, before is_long_press turns true.
    /// </summary>
    private const float LONG_PRESS_TIME = 0.5f;


    [SerializeField]
    private Image image_filter; 
    [SerializeField]
    private Image    black_out_filter;    
    [SerializeField]
    private AttachColorObject[] attach_color_object;

	public bool isEnable
	{
		get { return ButtonState.Enable == button_state; }
	}

    /// <summary>
    /// Set by Play and SelectImmediate, cleared when the fade-out ends or by DeselectImmediate;
    /// while false, Update skips all animation and the long-press check.
    /// </summary>
    public bool isPlaying { get; private set; }

    CallbackEvent callback_event_play;
    CallbackEvent callback_event_stop;
    CallbackEvent callback_event_select;
    CallbackEvent callback_event_long_press;
    CallbackEventNum callback_event_play_num;
    CallbackEventNum callback_event_stop_num;
    CallbackEventNum callback_event_select_num;
    CallbackEventNum callback_event_long_press_num;
    /// <summary>
    /// Shared by all four numbered callbacks: each numbered SetCallbackEvent call overwrites it, so
    /// setting Play with 3 and then Stop with 5 makes both receive 5.
    /// </summary>
    int num_callback = 0;

    /// <summary>
    /// Compares the clock with the time of the last Play: Play at 10.0 s makes this true from 10.5
    /// s on, and it stays true until the next Play.
    /// </summary>
    private bool is_long_press
    {
        get { return Time.time >= long_press_start_time + LONG_PRESS_TIME ? true : false; }
    }

    private ButtonState button_state;

    private BlinkAlphaAnimation alpha_animation;
	private float current_alpha;
    private CanvasRenderer renderer_filter;

	private float current_time;

	private bool is_start_animation;
	private bool is_end_animation;

    private float long_press_start_time;
    /// <summary>
    /// Last event accepted by on_button_event; it lets Press_In restart the fade only after
    /// Press_Out, lets Stop fire once per exit, and lets check_long_press act only while the last
    /// event was Press_In.
    /// </summary>
    private ButtonEventState  prev_button_event_state;


    /// <summary>
    /// Returns before building the animation when image_filter is unassigned, leaving
    /// alpha_animation and renderer_filter null.
    /// </summary>
    public void    Awake()
	{
        if ( null == image_filter )
		{
			return;
		}
		this.alpha_animation = new BlinkAlphaAnimation( ANIMATION_TIME );
		this.alpha_animation.AddAnimationParam( new BlinkAlphaAnimationParam<Graphic>( image_filter, START_ALPHA, GOAL_ALPHA ) );
        this.renderer_filter = this.image_filter.gameObject.GetComponent<CanvasRenderer>();

        button_state = ButtonState.Enable;


	}

	public void	Start()
	{
		// Button events broadcast by UIManager reach on_button_event from here on, which drops
		// those meant for other GameObjects.
		SingletonMonoBehaviour<UIManager>.Instance.AddButton( this.gameObject );
		SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent( this.on_button_event );

	}

	public void	OnDestroy()
	{
		// Skips unregistering when IsEntity reports no UIManager, so teardown does not go through
		// Instance.
		if ( false == SingletonMonoBehaviour<UIManager>.IsEntity )
		{
			return;
		}
		SingletonMonoBehaviour<UIManager>.Instance.DelButtonEvent( this.on_button_event );
	}

	/// <summary>
	/// The long-press check runs first, and update_end_animation runs last because it may clear
	/// isPlaying, which stops all of this from the next frame.
	/// </summary>
	private void	Update()
	{
		if ( false == isPlaying )
		{
			return;
		}
		check_long_press();
		alpha_animation.UpdateAnimation();
		update_start_animation();
		update_end_animation();

	}

    private void    check_long_press()
    {
        // Acts only when a long-press callback exists, the button is enabled, no fade-out is
        // running and the last accepted event was Press_In.
        if (null == callback_event_long_press && null == callback_event_long_press_num)
        {
            return;
        }
		if ( false == isEnable )
		{
			return;
		}
		if ( true == is_end_animation )
		{
			return;
		}
		if (ButtonEventState.Press_In != prev_button_event_state)
		{
			return;
		}

        if ( true == is_long_press)
        {
            prev_button_event_state = ButtonEventState.None;     // ロングプッシュして選択状態になった場合、ボタンが戻ってこないように状態を変える
            // Selected makes isEnable false, so the long press fires once and on_button_event
            // ignores further events until Stop or DeselectImmediate restores Enable.
            button_state = ButtonState.Selected;
            if ( null != callback_event_long_press )
            {
                callback_event_long_press();
            }
            if (null != callback_event_long_press_num)
            {
                callback_event_long_press_num(num_callback);
            }
        }
    }

    /// <summary>
    /// Events are dropped when the GameObject is inactive in the hierarchy, the button is not in
    /// Enable, or the event belongs to another GameObject.
    /// </summary>
    private void	on_button_event( ButtonEventState _state, GameObject _game_obj, int _id )
	{
        if (false == this.gameObject.activeInHierarchy)
        {
            return;
        }

        if ( false == isEnable )
		{
			return;
		}

		if ( _game_obj != this.gameObject )
		{
            return;
		}

        // Example: with a long-press callback set and Play at 3.0 s, from 3.5 s every event except
        // Touch is dropped, Select included, until a Touch calls Play again.
        if ( null != callback_event_long_press || null != callback_event_long_press_num) // ロングプッシュ設定するなら、長押し中かチェック
        {
            if (is_long_press && ButtonEventState.Touch != _state ) // 長押し中はタッチ以外のイベントを無視
            {
                return;
            }
        }

		switch( _state )
		{
		case ButtonEventState.Touch:
            Play();
			break;

		case ButtonEventState.Press_In:
			// A Press_In after Press_Out means the finger slid back onto the button, so the
			// fade-in restarts; a Press_In after Touch or another Press_In changes nothing.
			if ( ButtonEventState.Press_Out == prev_button_event_state )
			{
				Play();
			}
			break;

		case ButtonEventState.Press_Out:
            // Only the first Press_Out of a run calls Stop, so moving around outside the button
            // does not refire the stop callbacks.
            if (ButtonEventState.Press_Out != prev_button_event_state)
            {
                Stop();
            }
            break;

        case ButtonEventState.Select:
            // Select does not touch the fades; it only locks the button in Selected, so later
            // events are ignored until the state is reset.
            button_state = ButtonState.Selected;
            if ( null != callback_event_select )
            {
                callback_event_select();
            }
            if (null != callback_event_select_num)
            {
                callback_event_select_num( num_callback);
            }
            break;

		}
		// Recorded for every event that passes the filters, including those the switch ignores
		// such as Cancel.
		prev_button_event_state = _state;

	}


	/// <summary>
	/// Fades the filter from the alpha captured in Play toward GOAL_ALPHA; the last update is the
	/// frame on which current_time reaches END_TIME (0.2 s).
	/// </summary>
	private void	update_start_animation()
	{
		if ( false == is_start_animation )
		{
			return;
		}
		this.current_time += Time.deltaTime;

		float alpha = Interpolator.Interpolation( current_alpha, GOAL_ALPHA, current_time, END_TIME, InterpolationType.Liner );

        renderer_filter.SetAlpha(alpha);
		if ( this.current_time >= END_TIME )
		{
			this.is_start_animation = false;
		}

	}

	/// <summary>
	/// Fades the filter from the alpha captured in Stop down to 0 over END_TIME, then resets the
	/// blink animation and clears isPlaying.
	/// </summary>
	private void	update_end_animation()
	{
		if ( false == is_end_animation )
		{
			return;
		}
		this.current_time += Time.deltaTime;

		float alpha = Interpolator.Interpolation( current_alpha, 0.0f, current_time, END_TIME, InterpolationType.Liner );
        this.renderer_filter.SetAlpha(alpha);
        if ( this.current_time >= END_TIME )
		{
			this.alpha_animation.Init();
			this.is_end_animation = false;
			this.isPlaying = false;
		}
	}
    
	/// <summary>
	/// Restarts the fade-in from the renderer's current alpha, so an interrupted fade-out continues
	/// without a jump, restarts the long-press clock, cancels any fade-out, and fires the play
	/// callbacks before applying the select colours.
	/// </summary>
	public void	Play()
	{
        this.isPlaying = true;
        this.current_time = 0;
		this.long_press_start_time = Time.time;
		this.is_start_animation = true;
		this.is_end_animation = false;
        this.current_alpha = renderer_filter.GetAlpha();

        if (null != this.callback_event_play)
        {
            this.callback_event_play();
        }
        if (null != this.callback_event_play_num)
        {
            this.callback_event_play_num( num_callback);
        }
        change_object_color(true, attach_color_object);
	}

	/// <summary>
	/// Starts the fade-out from the current alpha, returns the state to Enable and fires the stop
	/// callbacks; isPlaying stays true until update_end_animation finishes.
	/// </summary>
	public void	Stop()
	{
        this.current_time = 0;
		this.is_end_animation = true;
		this.is_start_animation = false;
        this.current_alpha = this.renderer_filter.GetAlpha();

        button_state = ButtonState.Enable;
        
        if ( null != callback_event_stop )
        {
            callback_event_stop();
        }
        if (null != callback_event_stop_num)
        {
            callback_event_stop_num( num_callback );
        }
        change_object_color(false, attach_color_object);
    }

    /// <summary>
    /// Shows the filter at full alpha at once, skips both fades, locks the button in Selected and
    /// hides black_out_filter; isPlaying stays true, so Update keeps advancing the blink animation.
    /// </summary>
    public void SelectImmediate()
    {
        isPlaying = true;
        is_end_animation = false;
        is_start_animation = false;

        this.renderer_filter.SetAlpha(1);
        button_state = ButtonState.Selected;

        alpha_animation.Init();

        if (null != callback_event_play)
        {
            callback_event_play();
        }
        if (null != callback_event_play_num)
        {
            callback_event_play_num(num_callback);
        }
        change_object_color(true, attach_color_object);

        if (null != black_out_filter)
        {
            black_out_filter.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the filter and black_out_filter at once; Selected becomes Enable and BlackoutDisable
    /// becomes Disable, while Enable and Disable are kept.
    /// </summary>
    public void DeselectImmediate()
    {
        isPlaying = false;
        is_end_animation = false;
        is_start_animation = false;

        renderer_filter.SetAlpha(0);
        if ( button_state == ButtonState.Selected)
        {
            button_state = ButtonState.Enable;
        }
        if (button_state == ButtonState.BlackoutDisable)
        {
            button_state = ButtonState.Disable;
        }
        if(null != black_out_filter)
        {
            black_out_filter.gameObject.SetActive(false);
        }

        if(null != callback_event_stop)
        {
            callback_event_stop();
        }
        if (null != callback_event_stop_num)
        {
            callback_event_stop_num(num_callback);
        }
        change_object_color(false, attach_color_object);


    }
    /// <summary>
    /// Does nothing without a black_out_filter. DeselectImmediate first turns any BlackoutDisable
    /// into Disable, so SetBlackOut(true) is not skipped and shows the filter again.
    /// </summary>
    public void BlackOutDisableImmediate()
    {
        if (null == black_out_filter)
        {
            return;
        }
        DeselectImmediate();

        this.SetBlackOut(true);
    }


	/// <summary>
	/// Replaces all four plain callbacks at once, null included; numbered callbacks and
	/// num_callback are left untouched.
	/// </summary>
	public void	SetCallbackEvent( CallbackEvent _select, CallbackEvent _long_press, CallbackEvent _play, CallbackEvent _stop)
	{
		callback_event_select		= _select;
		callback_event_long_press	= _long_press;
		callback_event_play			= _play;
		callback_event_stop			= _stop;
	}

    public void SetCallbackEvent( CallbackButtonType _callback_type, CallbackEvent _callback )
    {
        switch ( _callback_type) 
        {
        case CallbackButtonType.Select:     callback_event_select       = _callback;    break;
        case CallbackButtonType.LongPress:  callback_event_long_press   = _callback;    break;
        case CallbackButtonType.Play:       callback_event_play         = _callback;    break;
        case CallbackButtonType.Stop:       callback_event_stop         = _callback;    break;
        default: return;
        }
    }

    /// <summary>
    /// Sets one numbered callback; an unlisted type returns before num_callback is changed.
    /// </summary>
    public void SetCallbackEvent( CallbackButtonType _callback_type, CallbackEventNum _callback, int _num )
    {
        switch (_callback_type)
        {
            case CallbackButtonType.Select:     callback_event_select_num = _callback; break;
            case CallbackButtonType.LongPress:  callback_event_long_press_num = _callback; break;
            case CallbackButtonType.Play:       callback_event_play_num = _callback; break;
            case CallbackButtonType.Stop:       callback_event_stop_num = _callback; break;
            default: return;
        }
        num_callback = _num;
    }


    /// <summary>
    /// A Selected button ignores this call. With _no_change_black_out a blacked-out button is left
    /// as it is; otherwise enabling it goes through SetBlackOut(false), and disabling it sets
    /// Disable while black_out_filter keeps its current active state.
    /// </summary>
    public void SetEnable( bool _enable, bool _no_change_black_out = false )
	{
        if (button_state == ButtonState.Selected)
        {
			return;
		}
        if (_no_change_black_out)
        {
            if (button_state == ButtonState.BlackoutDisable)
            {
                return;
            }
        }
        if (button_state == ButtonState.BlackoutDisable)
        {
            if (_enable == true)
            {
                // SetBlackOut clears the black-out state and hides the filter.
                SetBlackOut(false);
            }
        }

		if ( _enable )
		{
			button_state = ButtonState.Enable;
		} else
		{
			button_state = ButtonState.Disable;
		}
	}

    /// <summary>
    /// Blacking out again does nothing once the button is already blacked out.
    /// </summary>
    private void SetBlackOut( bool _is_black_out )
    {
        if (_is_black_out && button_state == ButtonState.BlackoutDisable)
        {
            return;
        }

        // Clearing the black-out always lands on Enable, whatever the state was before.
        if (_is_black_out)
        {
            button_state = ButtonState.BlackoutDisable;
        } else
        {
            button_state = ButtonState.Enable;
        }

        if (null != black_out_filter)
        {
            black_out_filter.gameObject.SetActive(_is_black_out);
        }
    }

    /// <summary>
    /// Applies SelectObjectColor or DeselectObjectColor to each listed Graphic; a null or empty
    /// array is a no-op.
    /// </summary>
    void    change_object_color(bool _is_select, AttachColorObject[] _attach_color_obj_list )
    {
        if (null == _attach_color_obj_list)
        {
            return;
        }
        if (_attach_color_obj_list.Length <= 0)
        {
            return;
        }

        int count = _attach_color_obj_list.Length;
        for (int ii = 0; ii < count; ++ii)
        {
            AttachColorObject attach_col_obj = _attach_color_obj_list[ii];
            Color col = (_is_select == true) ? attach_col_obj.SelectObjectColor : attach_col_obj.DeselectObjectColor;
            attach_col_obj.Object.color = col;
        }
    }
}
