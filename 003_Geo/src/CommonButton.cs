/*
 * Drives a UI button's state and tinted color from button events. Events reach on_button_event,
 * which ignores anything meant for another object, inactive objects, locked buttons and every
 * state except Response. Press and release only change the color, while Select switches to
 * Selected and calls whichever callback SetResponse stored last. Color changes go through
 * change_color, which starts a 0.1-second lerp from the graphic's current color that Update
 * advances each frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 共通ボタン.
/// ボタンイベントは、GetCallbackEvent を UIManager に登録する CommonButtonLinker を通して届く。
/// ボタンの中で離された押下（Select）はコールバックを一度だけ呼び、ボタンを押されたまま反応しない
/// 状態にする。SetResponse で再び反応するようになる。
/// </summary>
public class CommonButton : MonoBehaviour
{
	#region Define
	public delegate void CommonCallback();
	public delegate void CallbackWithInteger( int _num );

	private enum ButtonState
	{
		Response,		// 押せる
		NonResponse,	// 押せない( 見た目はそのまま )
		Selected,		// 押された
		Deactive,		// 非活性
	}

	// 色が目標色に追いつくまでの時間
	private const float COLOR_CHANGE_TIME = 0.1f;
	#endregion

	#region Variable
	[SerializeField]
	private Graphic target_graphic;
	[SerializeField]
	private Color color_normal = Color.white;
	[SerializeField]
	private Color color_press = new Color( 0.7f, 0.7f, 0.7f, 1f );
	[SerializeField]
	private Color color_deactive = new Color( 0.4f, 0.4f, 0.4f, 1f );

	/// <summary>
	/// The button starts out not responding, so it ignores events until one of the SetResponse
	/// overloads is called.
	/// </summary>
	private ButtonState button_state = ButtonState.NonResponse;
	private CommonCallback callback;
	private CallbackWithInteger callback_with_integer;
	private int callback_number;

	private Color color_start;
	private Color color_destination;
	private float color_time;
	private bool is_press;
	#endregion

	#region Property
	/// <summary>非活性か</summary>
	public bool isDeactive { get { return ButtonState.Deactive == button_state; } }

	/// <summary>押されて選択状態か</summary>
	public bool isSelected { get { return ButtonState.Selected == button_state; } }

	/// <summary>押せる状態か</summary>
	public bool isResponse { get { return ButtonState.Response == button_state; } }

	/// <summary>ロック中は状態を変えない( 押されても反応しない )</summary>
	public bool buttonStateLock { get; set; }
	#endregion

	#region Unity callback
	private void Awake()
	{
		if( null == target_graphic )
		{
			target_graphic = GetComponent<Graphic>();
		}
		color_destination = color_normal;
		color_start = color_normal;
		// Setting the timer to the full duration marks the transition as finished, so Update does
		// nothing until change_color resets it.
		color_time = COLOR_CHANGE_TIME;
	}

	private void Update()
	{
		if( color_time >= COLOR_CHANGE_TIME )
		{
			return;
		}
		color_time += Time.deltaTime;
		// Example: 0.05 s into a change the lerp factor is 0.5, halfway from start to target. On
		// the last frame the factor can pass 1, and Color.Lerp clamps it.
		apply_color( Color.Lerp( color_start, color_destination, color_time / COLOR_CHANGE_TIME ) );
	}
	#endregion

	#region Public method
	/// <summary>
	/// 押された時のコールバックを設定して押せる状態にする
	/// </summary>
	public void SetResponse( CommonCallback _callback )
	{
		callback = _callback;
		// Each overload clears the other callback, so only one kind is called on Select.
		callback_with_integer = null;
		set_state( ButtonState.Response );
	}

	/// <summary>
	/// 押された時に _num を渡すコールバックを設定して押せる状態にする
	/// </summary>
	public void SetResponse( CallbackWithInteger _callback, int _num )
	{
		callback = null;
		callback_with_integer = _callback;
		callback_number = _num;
		set_state( ButtonState.Response );
	}

	/// <summary>
	/// 設定済みのコールバックのまま押せる状態に戻す
	/// </summary>
	public void SetResponse()
	{
		set_state( ButtonState.Response );
	}

	/// <summary>
	/// 押せない状態にする( 見た目は変えない )
	/// </summary>
	public void SetNonResponse()
	{
		is_press = false;
		// Unlike set_state, this starts no color change, so the button keeps whatever tint it has.
		button_state = ButtonState.NonResponse;
	}

	/// <summary>
	/// 非活性にする
	/// </summary>
	public void SetDeactive()
	{
		set_state( ButtonState.Deactive );
	}

	/// <summary>
	/// コールバックを呼ばずに選択状態にする
	/// </summary>
	public void SetForceSelect()
	{
		is_press = false;
		button_state = ButtonState.Selected;
		change_color( color_press );
	}

	/// <summary>
	/// 色を目標色へすぐに合わせる
	/// </summary>
	public void SetDestinationColor()
	{
		// Jumps straight to the current state's color and marks the transition finished, which
		// cancels any lerp in progress.
		color_destination = state_color();
		color_start = color_destination;
		color_time = COLOR_CHANGE_TIME;
		apply_color( color_destination );
	}

	/// <summary>
	/// ボタンの大きさを変える( 見た目の画像が子なら一緒に )
	/// </summary>
	public void SetButtonSize( Vector2 _size )
	{
		RectTransform rect = GetComponent<RectTransform>();
		if( null != rect )
		{
			rect.sizeDelta = _size;
		}
		// The graphic is resized separately only when it sits on another object; when it is on the
		// button itself, the first resize already covers it.
		if( null != target_graphic && target_graphic.gameObject != this.gameObject )
		{
			target_graphic.rectTransform.sizeDelta = _size;
		}
	}

	/// <summary>
	/// UIManager のボタンイベントに登録するコールバック
	/// </summary>
	public OnButtonEvent GetCallbackEvent()
	{
		return on_button_event;
	}
	#endregion

	#region Private method
	private void on_button_event( ButtonEventState _state, GameObject _game_object, int _id )
	{
		if( _game_object != this.gameObject )
		{
			return;
		}
		// Inactive or locked buttons drop every event, including releases, so a press that began
		// before locking keeps its pressed tint.
		if( false == this.gameObject.activeInHierarchy || buttonStateLock )
		{
			return;
		}
		if( ButtonState.Response != button_state )
		{
			return;
		}

		switch( _state )
		{
		case ButtonEventState.Touch:
		case ButtonEventState.Press_In:
			// Touch and Press_In can both arrive; is_press stops the color fade from restarting.
			if( !is_press )
			{
				is_press = true;
				change_color( color_press );
			}
			break;

		case ButtonEventState.Press_Out:
		case ButtonEventState.Cancel:
			if( is_press )
			{
				is_press = false;
				change_color( color_normal );
			}
			break;

		case ButtonEventState.Select:
			// 押されたら選択状態にして、再度 SetResponse されるまで反応しない
			is_press = false;
			// The state changes before the callback runs, so a callback that calls SetResponse
			// re-enables the button and is not overwritten afterwards.
			button_state = ButtonState.Selected;
			change_color( color_press );
			if( null != callback )
			{
				callback();
			}
			else if( null != callback_with_integer )
			{
				callback_with_integer( callback_number );
			}
			break;
		}
	}

	private void set_state( ButtonState _state )
	{
		is_press = false;
		button_state = _state;
		// Every state change fades to that state's color: pressed for Selected, deactive for
		// Deactive, and normal for Response and NonResponse.
		change_color( state_color() );
	}

	private Color state_color()
	{
		switch( button_state )
		{
		case ButtonState.Selected:	return color_press;
		case ButtonState.Deactive:	return color_deactive;
		default:					return color_normal;
		}
	}

	private void change_color( Color _color )
	{
		// Starting from the graphic's current color keeps an interrupted fade continuous; without
		// a graphic the previous target is used instead.
		color_start = ( null != target_graphic ) ? target_graphic.color : color_destination;
		color_destination = _color;
		color_time = 0f;
	}

	private void apply_color( Color _color )
	{
		if( null != target_graphic )
		{
			target_graphic.color = _color;
		}
	}
	#endregion
}
