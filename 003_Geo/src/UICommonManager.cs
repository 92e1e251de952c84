using UnityEngine;

/// <summary>
/// 共通UI( サブメニュー、チャット、トースト )の管理クラス
/// </summary>
class UICommonManager : SingletonMonoBehaviour<UICommonManager>, IVisibleHandler
{
	private const string PATH_CHAT_WINDOW = "ChatWindow";

	VisibleHandlerManager visible_handler_manager;

	/// <summary>UIManager から渡された画面の拡大率</summary>
	public float rootUIScale { get; private set; }

	void Awake()
	{
		SetParent("UIManager");
		rootUIScale = 1f;

		SingletonMonoBehaviour<SubMenuManager>.Instance.Create();
		SingletonMonoBehaviour<ChatTextManager>.Instance.Create();
		SingletonMonoBehaviour<FilterMenuManager>.Instance.Create();
		SingletonMonoBehaviour<UIToastMessage>.Instance.Create();

		visible_handler_manager = new VisibleHandlerManager();
		visible_handler_manager.Register( SingletonMonoBehaviour<SubMenuManager>.Instance, UI_VIEW_TYPES.SubMenu );
		visible_handler_manager.Register( SingletonMonoBehaviour<UIToastMessage>.Instance, UI_VIEW_TYPES.ToastMessage );
		// The chat window has no handler of its own, so its root is handed over from here.
		visible_handler_manager.Register( this, UI_VIEW_TYPES.ChatWindow );
	}

	public bool Visible
	{
		set
		{
			visible_handler_manager.SetVisible( value );
		}
	}

	/// <summary>
	/// Changes visibility only for the common UI registered under the given view type.
	/// </summary>
	public void SetVisibleFilterType( bool _is_visible, UI_VIEW_TYPES _filter_type )
	{
		visible_handler_manager.SetVisible( _is_visible, _filter_type );
	}

	public void UpdateRootUIScale( float _scale )
	{
		rootUIScale = _scale;
	}

	public GameObject AttachVisibleHandler( VisibleHandler _visible_handler, UI_VIEW_TYPES _type )
	{
		if( UI_VIEW_TYPES.ChatWindow != _type )
		{
			return null;
		}
		return UIManager.FindChildObject( PATH_CHAT_WINDOW );
	}
}
