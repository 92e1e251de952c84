/*
 * Shows and hides a single three-button account-linking message box. Start asks the scene's
 * UIMessageBoxAccountLinking to build the root, then hides it. Open shows the root, fills its
 * texts and button actions, and hands it to WindowFocusManager. Close hides it and takes it back
 * from the focus manager. root is assigned only in Start, so IsOpen, Open and Close must not be
 * called before Start has run.
 */
using UnityEngine;

public class UIMessageBoxAccountLinkingManager : SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>
{
	private UIMessageBoxAccountLinkingRoot root;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		//親UIを設定
		SetParent( "UIManager" );
	}

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		//ルート生成
		UIMessageBoxAccountLinking obj = UIMessageBoxAccountLinking.Instance;
		this.root = obj.InstantiateRoot();		
		this.root.gameObject.SetActive( false );
	}

	/// <summary>
	/// 開いているか
	/// </summary>
	public bool IsOpen()
	{
		// Only the root's own active flag is checked, so a root whose parent is inactive still
		// counts as open.
		if( this.root.gameObject.activeSelf )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// メッセージボックスを開く
	/// </summary>
	public void Open( string _text_title , string _text_message ,
					  string _text_button_01 , string _text_button_02 , string _text_button_03 ,
					  System.Action _on_push_button_01 , System.Action _on_push_button_02 , System.Action _on_push_button_03 )
	{
		this.root.gameObject.SetActive( true );
		this.root.InitButtonColor();
		// Close is passed as the back-key action, so the root's OnEscape closes the box through
		// this manager.
		this.root.SetMessageBoxData( _text_title , _text_message , _text_button_01 , _text_button_02 , _text_button_03 , _on_push_button_01 , _on_push_button_02 , _on_push_button_03, Close);

		WindowFocusManager window_focus_manager = Singleton<WindowFocusManager>.Instance;
		// The root itself is the IWindow handed to the focus manager, and Close must pass the same
		// object back.
		window_focus_manager.OpenWindow(this.root);// WindowPriority.AccountLinking
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		this.root.gameObject.SetActive( false );

		WindowFocusManager window_focus_manager = Singleton<WindowFocusManager>.Instance;
		window_focus_manager.CloseWindow(this.root);// WindowPriority.AccountLinking
	}
}
