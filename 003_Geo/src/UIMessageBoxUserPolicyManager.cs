/*
 * Owns the single user-policy dialog. Start builds the root through
 * UIMessageBoxUserPolicy.Instance and hides it. Open resets the button colors, shows the root and
 * registers it with WindowFocusManager. Close hides it and unregisters it. The three Set methods
 * pass their actions straight to the root, so they, like Open and Close, need Start to have run
 * first.
 */
using UnityEngine;

public class UIMessageBoxUserPolicyManager : SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>
{
	private UIMessageBoxUserPolicyRoot root;

	private string text_title;
	private string text_comment;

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
		UIMessageBoxUserPolicy obj = UIMessageBoxUserPolicy.Instance;
		this.root = obj.InstantiateRoot();		
		this.root.gameObject.SetActive( false );
	}

	/// <summary>
	/// 開いているか
	/// </summary>
	public bool IsOpen()
	{
		if( this.root.gameObject.activeSelf )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open()
	{
		//ボタン色リセット
		this.root.InitButtonColor();

		//ルートを有効化する
		this.root.gameObject.SetActive( true );
		
		//ウィンドウフォーカスマネージャーにフォーカスを渡す
		WindowFocusManager window_focus_manager = Singleton<WindowFocusManager>.Instance;
		// The root is the registered IWindow, and its OnEscape acts like the disagree button.
		window_focus_manager.OpenWindow(this.root);// WindowPriority.UserPolicy
	}
	
	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		this.root.gameObject.SetActive( false );

		WindowFocusManager window_focus_manager = Singleton<WindowFocusManager>.Instance;
		window_focus_manager.CloseWindow(this.root);// WindowPriority.UserPolicy
	}

	/// <summary>
	/// ジャンプボタンが押された際に呼ばれるActionを登録
	/// </summary>
	public void SetOnPushButtonJumpUrl( System.Action _on_push_button_jump_url )
	{
		// Each call replaces the root's previous action.
		this.root.SetOnPushButtonJumpUrl( _on_push_button_jump_url );
	}

	/// <summary>
	/// 同意ボタンが押された際に呼ばれるActionを登録
	/// </summary>
	public void SetOnPushButtonAgreedUserPolicy( System.Action _on_push_button_agreed_user_policy )
	{
		this.root.SetOnPushButtonAgreeUserPolicy( _on_push_button_agreed_user_policy );
	}

	/// <summary>
	/// 非同意ボタンが押された際に呼ばれるActionを登録
	/// </summary>
	/// <param name="_on_push_button_disagree_user_policy">On push button disagree user policy.</param>
	public void SetOnPushButtonDisagreeUserPolicy( System.Action _on_push_button_disagree_user_policy )
	{
		this.root.SetOnPushButtonDisagreeUserPolicy( _on_push_button_disagree_user_policy );
	}
}
