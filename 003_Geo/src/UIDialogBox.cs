/*
 * The base dialog box fills its title and up to MaxButtonCount buttons from a DialogBoxParameter.
 * It then shows the popup window and fade filter and registers itself with WindowFocusManager. A
 * button press or escape disables every button, hides the window and filter, and unregisters. At
 * ErrorDialog priority the web view is hidden while the dialog is open and shown again when it
 * closes. Subclasses call CreateDialogBox and then fill their own content.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// ベースになるダイアログボックス
/// </summary>
public abstract class UIDialogBox : MonoBehaviour, IWindow
{
	/// <summary>
	/// The number of ButtonId values (two) sets both the size of the button array and the cap on
	/// added buttons.
	/// </summary>
	public static readonly int MaxButtonCount = Enum.GetValues(typeof(ButtonId)).Length;

	private const float DEFAULT_BUTTON_POS_Y = 86.0f;
	private const int DEFAULT_BUTTON_TEXT_FONT_SIZE = 46;

	private static readonly Vector2 DEFAULT_BUTTON_SIZE = new Vector2( 410.0f, 94.0f );

	[Serializable]
	private class ButtonWithText
	{
		[SerializeField]
		private CommonButton common_button;
		[SerializeField]
		private RectTransform button_transform;
		[SerializeField]
		private RectTransform filter_transform;
		[SerializeField]
		private UITextInImage button_text;

		private DialogBoxButtonParameter button_parameter;

		private Action button_action;

		/// <summary>
		/// The button's own action runs first, then the dialog's close handler.
		/// </summary>
		private void on_button_event()
		{
			if( button_parameter == null )
			{
				return;
			}
			if( button_parameter.ButtonAction != null )
			{
				button_parameter.ButtonAction();
			}
			if( button_action != null )
			{
				button_action();
			}
		}

		public void SetParameter( DialogBoxButtonParameter _parameter, UIOffsetParameter _offset_parameter, Action _action )
		{
			button_parameter = _parameter;
			if( button_parameter != null )
			{
				button_action = _action;
				common_button.SetResponse( on_button_event );
				common_button.SetDestinationColor();

				button_text.SetText( button_parameter.BeginText, button_parameter.EndText );
				button_text.SetVisibleImage( button_parameter.UseImage );
			}

			// Position and size are applied even when the parameter is null, and the button is
			// then shown.
			button_transform.anchoredPosition = _offset_parameter.AnchorPosition;
			button_transform.sizeDelta = _offset_parameter.Size;
			filter_transform.sizeDelta = _offset_parameter.Size;

			button_text.SetFontSize( DEFAULT_BUTTON_TEXT_FONT_SIZE );
			button_text.RefreshTextPosition();

			SetActive( true );
		}

		public void SetActive( bool _is_active )
		{
			button_transform.gameObject.SetActive( _is_active );
		}

		public void SetNonResponse()
		{
			common_button.SetNonResponse();
		}
	}

	public enum ButtonId
	{
		Button_1,
		Button_2,
	}

	/// <summary>
	/// A button position with the default size of 410×94 unless a size is given.
	/// </summary>
	private class UIOffsetParameter
	{
		public Vector2 AnchorPosition;
		public Vector2 Size;
		public UIOffsetParameter( Vector2 _anchor_position )
		{
			AnchorPosition = _anchor_position;
			Size = DEFAULT_BUTTON_SIZE;
		}

		public UIOffsetParameter( Vector2 _anchor_position, Vector2 _size )
		{
			AnchorPosition = _anchor_position;
			Size = _size;
		}
	}

    public bool isShow
    {
        get
        {
            return window.isShow;
        }
    }

	private RectTransform root_transform;
	[SerializeField]
	private Text text_title;
	[SerializeField]
	private PopUpWindow window;
	[SerializeField]
	private UIBackFadeFilter fade_filter;

	[SerializeField]
	private ButtonWithText[] text_buttons = new ButtonWithText[MaxButtonCount];

	private Action escape_callback;

	void Awake()
	{
		// The root is centred and scaled by the global UI scale.
		root_transform = gameObject.GetComponentWithAdd<RectTransform>();
		root_transform.anchoredPosition = new Vector2( 0.0f, 0.0f );
		float scale = UIManager.RelativeUIScale;
		root_transform.localScale = new Vector2( scale, scale );
	}

	void Start()
	{
		// Unless already shown, the dialog starts hidden with no transition.
		if( !isShow )
		{
			window.HideImmediately();
			fade_filter.SetVisibleImmediate( false );
		}
	}

	public void SetTitleColor( Color _color )
	{
		text_title.color = _color;
	}

	protected void CreateDialogBox<T>( DialogBoxParameter<T> _parameter ) where T : class
	{
		text_title.text = _parameter.textTitle;

		DialogBoxButtonParameter[] button_parameters = _parameter.buttonParameters;
		// Slots beyond the number of parameters are hidden, as is any slot that
		// get_offset_parameter gives no layout for.
		for( int i = 0; i < text_buttons.Length; ++i )
		{
			if( i < button_parameters.Length )
			{
				UIOffsetParameter offset = get_offset_parameter( (ButtonId)i, button_parameters.Length );
				if( offset == null )
				{
					text_buttons[i].SetActive( false );
					continue;
				}
				text_buttons[i].SetParameter( button_parameters[i], offset, on_button_event );
            }
			else
			{
				text_buttons[i].SetActive( false );
			}
		}

		// The escape action is captured again for every new dialog, replacing the previous one.
		escape_callback = _parameter.GetEscapeCallback();

		window.Show();
		fade_filter.SetVisible( true );
		if( Priority == WindowPriority.ErrorDialog )
		{
			UIWebViewManager.Instance.ShowWebView( false );
		}
		WindowFocusManager.Instance.OpenWindow( this );
	}

	public void ForceClose()
	{
		window.HideImmediately();
		fade_filter.SetVisibleImmediate( false );
		if( Priority == WindowPriority.ErrorDialog )
		{
			UIWebViewManager.Instance.ShowWebView( true );
		}
		WindowFocusManager.Instance.CloseWindow( this );
	}

	private void on_button_event()
	{
		// Disabling every button means no further action can fire while the window hides.
		for( int i = 0; i < text_buttons.Length; ++i )
		{
			text_buttons[i].SetNonResponse();
		}
		window.Hide();
		fade_filter.SetVisible( false );
		if( Priority == WindowPriority.ErrorDialog )
		{
			UIWebViewManager.Instance.ShowWebView( true );
		}
		WindowFocusManager.Instance.CloseWindow( this );
	}

	private UIOffsetParameter get_offset_parameter( ButtonId _button_id, int _total_parameter_count )
	{
		UIOffsetParameter offset = null;

		// One button is centred at (0, 86); two buttons sit at x = -280 and x = 280. Any other
		// count or slot gets null.
		switch( _total_parameter_count )
		{
		case 1:
			switch( _button_id )
			{
			case ButtonId.Button_1:
				offset = new UIOffsetParameter( new Vector2( 0.0f, DEFAULT_BUTTON_POS_Y ) );
				break;
			default:
				break;
			}
			break;
		case 2:
			switch( _button_id )
			{
			case ButtonId.Button_1:
				offset = new UIOffsetParameter( new Vector2( -280.0f, DEFAULT_BUTTON_POS_Y ) );
				break;
			case ButtonId.Button_2:
				offset = new UIOffsetParameter( new Vector2( 280.0f, DEFAULT_BUTTON_POS_Y ) );
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}

		return offset;
	}

	public WindowPriority Priority 
	{
		get;
		private set;
	}

	/// <summary>
	/// The dialog accepts input only while it is shown.
	/// </summary>
	public bool IsEnableControll
	{
		get
		{
			return isShow;
		}
	}

	/// <summary>
	/// Escape runs the escape button's action once and then closes as if a button were pressed. It
	/// goes through the dialog's own close handler, so that action does not run twice.
	/// </summary>
	public void OnEscape()
	{
		if( escape_callback != null)
		{
			escape_callback();
			escape_callback = null;
		}
		on_button_event();
	}

	/// <summary>
	/// This must be set before CreateDialogBox, because Priority decides the web view handling on
	/// open and close.
	/// </summary>
	public void SetWindowPriority( WindowPriority _priority ) { Priority = _priority; }
}
