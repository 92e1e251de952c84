/*
 * A message dialog that runs the base layout and then sets the body text from the parameter's
 * template string.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// テキストを表示するだけのダイアログボックス（処理は全部引数のクラスで指定）
/// </summary>
public class UIMessageDialogBox : UIDialogBox
{
	[SerializeField]
	private Text text_message;

	public void CreateDialogBox( DialogBoxParameter<string> _parameter )
	{
		base.CreateDialogBox( _parameter );
		text_message.text = _parameter.templateParameter;
	}
}
