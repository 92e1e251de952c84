/*
 * Tracks open windows in the order they opened and routes the escape key to the focused one; a
 * focused window with control disabled swallows the key rather than passing it to another window.
 */
using System.Collections.Generic;

/// <summary>
/// 開いているウインドウのフォーカス管理.
/// WindowPriority が最も高い開いたウインドウ（同じ優先度なら後から開いたもの）がフォーカスを持ち、
/// 操作が有効な時にエスケープキーを受け取る。
/// </summary>
public class WindowFocusManager : Singleton<WindowFocusManager>
{
	private List<IWindow> list_window = new List<IWindow>();

	/// <summary>
	/// ウインドウが開いた
	/// </summary>
	public void OpenWindow( IWindow _window )
	{
		if( null == _window || list_window.Contains( _window ) )
		{
			return;
		}
		list_window.Add( _window );
	}

	/// <summary>
	/// ウインドウが閉じた
	/// </summary>
	public void CloseWindow( IWindow _window )
	{
		list_window.Remove( _window );
	}

	/// <summary>
	/// 戻るキー: フォーカス中のウインドウに伝える
	/// </summary>
	public void OnEscapeEvent()
	{
		IWindow focus = focus_window();
		if( null == focus || !focus.IsEnableControll )
		{
			return;
		}
		focus.OnEscape();
	}

	private IWindow focus_window()
	{
		IWindow focus = null;
		for( int i = 0; i < list_window.Count; ++i )
		{
			// Using >= lets a later window win ties, e.g. priorities 2, 5, 5, 3 give focus to the
			// third window.
			if( null == focus || list_window[ i ].Priority >= focus.Priority )
			{
				focus = list_window[ i ];
			}
		}
		return focus;
	}
}
