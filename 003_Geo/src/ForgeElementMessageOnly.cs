/*
 * Shows a single message text inside a root object; SetVisible turns the root on and off, and
 * SetMessage only replaces the text.
 */
using UnityEngine;

/// <summary>鍛冶画面用要素パーツ：メッセージ表示のみ：クラス</summary>
public class ForgeElementMessageOnly : MonoBehaviour 
{
	[SerializeField] GameObject gobj_root;//!< ルートGameObject
	[SerializeField] UnityEngine.UI.Text text_message;//!< メッセージテキス

	/// <summary>表示設定</summary>
	public void SetVisible(bool _is_visible)
	{
		gobj_root.SetActive(_is_visible);
	}

	/// <summary>メッセージ設定</summary>
	public void SetMessage(string _message)
	{
		text_message.text = _message;
	}
	
}
