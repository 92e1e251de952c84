/*
 * Carries what a dialog box needs: a title, a typed template parameter (a message string for plain
 * message dialogs) and an ordered list of button settings. UIDialogBox reads the button list in
 * order to lay out buttons, and uses GetEscapeCallback for the escape key.
 * DialogBoxButtonParameter holds one button's text pair, image flag, action and escape flag.
 */
using System;
using System.Collections.Generic;

public class DialogBoxParameter<T> where T : class
{
	private List<DialogBoxButtonParameter> button_parameters;

	public DialogBoxParameter( string _title, T _template_parameter )
	{
		textTitle = _title;
		templateParameter = _template_parameter;
		button_parameters = new List<DialogBoxButtonParameter>();
	}

	public DialogBoxButtonParameter[] buttonParameters
	{
		get
		{
			// Returns a new array, so callers cannot change the stored list.
			return button_parameters.ToArray();
		}
	}

	public T templateParameter
	{
		get;
		private set;
	}

	public string textTitle
	{
		get;
		private set;
	}

	public void AddButtonParameter( string _text, Action _button_action, bool _is_escape_button = false )
	{
		// This overload stops at UIDialogBox.MaxButtonCount. The object overload below does not
		// check the count but ignores null.
		if( button_parameters.Count >= UIDialogBox.MaxButtonCount )
		{
			return;
		}
		button_parameters.Add( new DialogBoxButtonParameter( _text, _button_action, _is_escape_button ) );
	}

	public void AddButtonParameter( DialogBoxButtonParameter _button_parameter )
	{
		if( _button_parameter == null )
		{
			return;
		}
		button_parameters.Add( _button_parameter );
	}

	public Action GetEscapeCallback()
	{
		// The first button flagged as escape wins; if there is none, null is returned.
		DialogBoxButtonParameter find_button_parameter = button_parameters.Find( ( DialogBoxButtonParameter _tmp_param ) =>
		{
			return _tmp_param.IsEscapeButton;
		} );
		if( find_button_parameter != null )
		{
			return find_button_parameter.ButtonAction;
		}
		return null;
	}
}

/// <summary>
/// ボタンのテキストと処理、エスケープボタンかどうかを勝手に詰めてくれるクラス
/// </summary>
public class DialogBoxButtonParameter
{
	public readonly Action ButtonAction;
	public readonly bool IsEscapeButton;
	public readonly string BeginText;
	public readonly string EndText;
	public readonly bool UseImage;

	/// <summary>
	/// The single-text form leaves the end text empty with no image. The two-text form below turns
	/// the image on.
	/// </summary>
	public DialogBoxButtonParameter( string _text, Action _action, bool _is_escape_button = false ) : this( _text, string.Empty, false, _action, _is_escape_button ) { }
	public DialogBoxButtonParameter( string _begin_text, string _end_text, Action _action, bool _is_escape_button = false ) : this( _begin_text, _end_text, true, _action, _is_escape_button ) { }

	public DialogBoxButtonParameter( string _begin_text, string _end_text, bool _use_image, Action _action, bool _is_escape_button = false )
	{
		BeginText = _begin_text;
		EndText = _end_text;
		UseImage = _use_image;
		ButtonAction = _action;
		IsEscapeButton = _is_escape_button;
	}
}

/// <summary>
/// UIMessageDialogBox用のダイアログボックスパラメータ
/// </summary>
public class DialogBoxParameter : DialogBoxParameter<string>
{
	public DialogBoxParameter( string _title, string _message ) : base( _title, _message ) { }
}
