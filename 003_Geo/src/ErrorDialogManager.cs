/*
 * Shows error dialogs through a single UIMessageDialogBox on the error canvas, with a red title
 * and ErrorDialog priority. While a dialog is open, one further request is held. Update shows it
 * once the box closes, but waits while the gacha theater or gacha result is playing. Any request
 * made while a dialog is open and one is already held is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エラーダイヤログ管理マネージャー
/// </summary>
public class ErrorDialogManager : SingletonMonoBehaviour<ErrorDialogManager>
{
	private const string PATH_ERROR_DIALOG_CANVAS = "UGuiRoot/ErrorDialogCanvas";
	private const string PATH_DIALOG_BOX = "ErrorDialogBox";

	private static Color TITLE_FONT_COLOR = new Color32( 200, 0, 0, 255 );

	private UIMessageDialogBox dialog_box;

	private DialogBoxParameter<string> stack_dialog_box_parameter;

	void Awake()
	{
		this.SetParent( "UIManager" );
	}

	void Start()
	{
		GameObject gobj = UIManager.FindChildObject( CanvasType.ErrorDialogCanvas, PATH_DIALOG_BOX );
		dialog_box = gobj.GetComponent<UIMessageDialogBox>();
		dialog_box.SetWindowPriority( WindowPriority.ErrorDialog );
		dialog_box.SetTitleColor( TITLE_FONT_COLOR );
	}

	void Update()
	{
		if( dialog_box.isShow )
		{
			return;
		}
		if( stack_dialog_box_parameter != null )
		{
			// The gacha checks run only when a GashaManager instance exists.
			if( SingletonDeletableMonoBehaviour<GashaManager>.IsEntityInstance )
			{
				if( SingletonDeletableMonoBehaviour<GashaManager>.Instance.IsPlayingTheater()
				||	SingletonDeletableMonoBehaviour<GashaManager>.Instance.IsPlayingGashaResult() )
				{//新ガチャで劇場・新ガチャ結果をなんか表示中はダイアログを表示しない
					return;
				}
			}
			dialog_box.CreateDialogBox( stack_dialog_box_parameter );
			stack_dialog_box_parameter = null;
		}
	}

	public void CreateDialogBox( DialogBoxParameter<string> _parameter )
	{
		if( dialog_box.isShow )
		{
			if( stack_dialog_box_parameter != null )
			{
				return;
			}
			stack_dialog_box_parameter = _parameter;
			return;
		}
		// An open web view is closed before an immediate show; the held request shown from Update
		// does not do this.
		if( UIWebViewManager.Instance.IsOpen() )
		{
			UIWebViewManager.Instance.Close();
		}
		dialog_box.CreateDialogBox( _parameter );
	}

	public void CreateDialogBox( ErrorInfo _error_info, DialogBoxButtonParameter _button_1, DialogBoxButtonParameter _button_2 = null )
	{
		// Nothing is shown unless at least the first button is given.
		if( _button_1 == null )
		{
			return;
		}
		DialogBoxParameter<string> parameter = new DialogBoxParameter<string>(
			_error_info.GetErrorTitleMessage(),
			_error_info.GetErrorMessage()
		);
		parameter.AddButtonParameter( _button_1 );
		if( _button_2 != null )
		{
			parameter.AddButtonParameter( _button_2 );
		}
		CreateDialogBox( parameter );
	}

	public void ClearDialogBox()
	{
		dialog_box.ForceClose();
		// Force-closing also drops the held request.
		stack_dialog_box_parameter = null;
	}
}
