/*
 * Drives a pair of plus and minus buttons registered with the UIManager and reports presses
 * through one callback. A touch on an enabled button reports InitialTouch at once and starts a
 * hold. While held, Update reports repeats, which come faster and change state as the hold grows
 * longer. Press-out, select or cancel on the held button ends the hold. SetActive enables or
 * disables either button and drops a hold on a button it disables.
 */
using UnityEngine;

/// <summary>
/// ＋－ボタンのセット.
/// 押すとすぐ InitialTouch を通知し、ボタンの中で押し続けると Repeat、さらに長く押すと FastRepeat、
/// ReallyFastRepeat を、指が離れるかボタンから外れるまで通知する。
/// </summary>
public class PlusMinusButtonSet : MonoBehaviour
{
	#region Define
	public enum ButtonType
	{
		Minus = 0,
		Plus,
		Max,
	}

	public enum TouchState
	{
		None = 0,
		InitialTouch,		// 押した瞬間
		Repeat,				// 押しっぱなし
		FastRepeat,			// 長く押しっぱなし
		ReallyFastRepeat,	// とても長く押しっぱなし
	}

	public delegate void CallbackButtonEvent( ButtonType _button_type, TouchState _touch_state );

	private const string NAME_PLUS = "Plus";
	private const string NAME_MINUS = "Minus";

	// 押してから最初のリピートまで
	private const float REPEAT_DELAY = 0.5f;
	// リピート間隔
	private const float REPEAT_INTERVAL = 0.15f;
	/// <summary>
	/// The faster interval is shared by FastRepeat and ReallyFastRepeat, so the two differ only in
	/// the state reported.
	/// </summary>
	private const float FAST_REPEAT_INTERVAL = 0.08f;
	// この時間押し続けると速くなる
	private const float FAST_REPEAT_TIME = 2.0f;
	/// <summary>
	/// Both thresholds are measured from the touch, not from the first repeat.
	/// </summary>
	private const float REALLY_FAST_REPEAT_TIME = 4.0f;
	#endregion

	#region Variable
	[SerializeField]
	private CommonButton button_minus;
	[SerializeField]
	private CommonButton button_plus;

	/// <summary>
	/// Both arrays are indexed by ButtonType, Minus at 0 and Plus at 1.
	/// </summary>
	private CommonButton[] a_buttons = new CommonButton[ (int)ButtonType.Max ];
	private bool[] a_active = new bool[ (int)ButtonType.Max ];

	private CallbackButtonEvent callback;
	private OnButtonEvent button_event;

	/// <summary>
	/// Max means no button is held.
	/// </summary>
	private ButtonType press_button = ButtonType.Max;
	private float press_time;
	private float next_repeat_time;
	#endregion

	#region Unity callback
	private void Awake()
	{
		// Fallback lookup by child name. Plus is checked first, so a name containing both words
		// goes to Plus.
		if( null == button_minus || null == button_plus )
		{
			// Prefabs without the references hold the buttons as children named ...Minus... and ...Plus...
			foreach( CommonButton button in GetComponentsInChildren<CommonButton>( true ) )
			{
				string name = button.gameObject.name;
				if( null == button_plus && name.Contains( NAME_PLUS ) )			{ button_plus = button; }
				else if( null == button_minus && name.Contains( NAME_MINUS ) )	{ button_minus = button; }
			}
		}
		a_buttons[ (int)ButtonType.Minus ] = button_minus;
		a_buttons[ (int)ButtonType.Plus ] = button_plus;
		for( int i = 0; i < a_active.Length; ++i )
		{
			a_active[ i ] = true;
		}
		// The same delegate object is added in Start and removed in OnDestroy.
		button_event = on_button_event;
	}

	private void Start()
	{
		for( int i = 0; i < a_buttons.Length; ++i )
		{
			if( null != a_buttons[ i ] )
			{
				SingletonMonoBehaviour<UIManager>.Instance.AddButton( a_buttons[ i ].gameObject );
			}
		}
		SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent( button_event );
	}

	private void OnDestroy()
	{
		// Skipped when no UIManager instance exists.
		if( false == SingletonMonoBehaviour<UIManager>.IsEntity )
		{
			return;
		}
		SingletonMonoBehaviour<UIManager>.Instance.DelButtonEvent( button_event );
	}

	private void Update()
	{
		if( ButtonType.Max == press_button )
		{
			return;
		}
		// Example: a touch sets next_repeat_time to 0.5, so Repeat fires at 0.5, 0.65, 0.80 and so
		// on. From 2.0 s FastRepeat fires every 0.08 s, and from 4.0 s ReallyFastRepeat does. At
		// most one repeat is sent per frame, so on long frames the schedule can run behind and
		// fire every frame until it catches up.
		press_time += Time.deltaTime;
		if( press_time < next_repeat_time )
		{
			return;
		}

		TouchState state = TouchState.Repeat;
		float interval = REPEAT_INTERVAL;
		if( press_time >= REALLY_FAST_REPEAT_TIME )
		{
			state = TouchState.ReallyFastRepeat;
			interval = FAST_REPEAT_INTERVAL;
		}
		else if( press_time >= FAST_REPEAT_TIME )
		{
			state = TouchState.FastRepeat;
			interval = FAST_REPEAT_INTERVAL;
		}
		next_repeat_time += interval;
		notify( press_button, state );
	}
	#endregion

	#region Public method
	public void SetCallback( CallbackButtonEvent _callback )
	{
		callback = _callback;
	}

	/// <summary>
	/// ボタンの有効無効( 無効なボタンは非活性の見た目で反応しない )
	/// </summary>
	public void SetActive( ButtonType _button_type, bool _is_active )
	{
		int index = (int)_button_type;
		// Out-of-range values, Max included, are ignored.
		if( index < 0 || index >= a_buttons.Length )
		{
			return;
		}
		a_active[ index ] = _is_active;
		// Disabling the held button ends its repeats at once.
		if( !_is_active && press_button == _button_type )
		{
			press_button = ButtonType.Max;
		}

		CommonButton button = a_buttons[ index ];
		if( null == button )
		{
			return;
		}
		if( _is_active )
		{
			// Enabling re-arms the button's response so it reacts again.
			button.SetResponse( on_common_button_select );
		}
		else
		{
			button.SetDeactive();
		}
		button.SetDestinationColor();
	}
	#endregion

	#region Private method
	private void on_button_event( ButtonEventState _state, GameObject _game_object, int _id )
	{
		ButtonType button_type = find_button( _game_object );
		if( ButtonType.Max == button_type )
		{
			return;
		}
		// Touches on disabled or hidden buttons are ignored entirely, so they start no hold.
		if( !a_active[ (int)button_type ] || !_game_object.activeInHierarchy )
		{
			return;
		}

		switch( _state )
		{
		case ButtonEventState.Touch:
			press_button = button_type;
			press_time = 0f;
			next_repeat_time = REPEAT_DELAY;
			notify( button_type, TouchState.InitialTouch );
			break;

		case ButtonEventState.Press_Out:
		case ButtonEventState.Select:
		case ButtonEventState.Cancel:
			// Only an event on the held button ends the hold; a release on the other button leaves
			// it running.
			if( press_button == button_type )
			{
				press_button = ButtonType.Max;
			}
			break;
		}
	}

	// CommonButton は押されると反応しなくなるので押せる状態に戻す
	private void on_common_button_select()
	{
		// Re-arms every enabled button left in the selected state, so it can be pressed again.
		for( int i = 0; i < a_buttons.Length; ++i )
		{
			if( a_active[ i ] && null != a_buttons[ i ] && a_buttons[ i ].isSelected )
			{
				a_buttons[ i ].SetResponse( on_common_button_select );
				a_buttons[ i ].SetDestinationColor();
			}
		}
	}

	private ButtonType find_button( GameObject _game_object )
	{
		if( null == _game_object )
		{
			return ButtonType.Max;
		}
		// Returns Max for any object that is not one of the two buttons.
		for( int i = 0; i < a_buttons.Length; ++i )
		{
			if( null != a_buttons[ i ] && a_buttons[ i ].gameObject == _game_object )
			{
				return (ButtonType)i;
			}
		}
		return ButtonType.Max;
	}

	private void notify( ButtonType _button_type, TouchState _touch_state )
	{
		if( null != callback )
		{
			callback( _button_type, _touch_state );
		}
	}
	#endregion
}
