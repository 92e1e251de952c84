/*
 * Controls the single image message box, whose opening waits for an asynchronous texture load.
 * Open saves the title and text, sets IsRequestOpen and starts the load. The load callback puts
 * the texture on the root and calls open only while the request is still pending. open fills the
 * texts, shows the root, registers this manager with WindowFocusManager and enables control. Close
 * clears the request, hides the box and unregisters it.
 */
using UnityEngine;

/// <summary>
/// 画像で表記した、メッセージボックスを一つだけ制御するマネージャー
/// </summary>
public class UIMessageBoxImageManager : SingletonMonoBehaviour<UIMessageBoxImageManager>,IWindow
{
	private UIMessageBoxImageRoot root;

	//!< ロードしてない場合に、テキスト情報だけを保持しておく
	private string text_title;
	private string text_comment;

	/// <summary>
	/// True from Open until open or Close runs, so IsOpen reports true while the image is still
	/// loading.
	/// </summary>
	public bool IsRequestOpen{get; private set;}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		//親UIを設定
		this.SetParent( "UIManager" );
	}

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		UIMessageBoxImage obj = UIMessageBoxImage.Instance;
		
		//ルート生成
		this.root = obj.InstantiateRoot();
		// The root's close button calls this manager's Close.
		this.root.SetOnPushButton( this.Close );
		this.root.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// 開いているかどうか
	/// </summary>
	public bool IsOpen()
	{
		if( this.IsRequestOpen )
		{
			return true;
		}

		if( this.root.gameObject.activeSelf )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open( string _title , string _image_path , string _text )
	{
		this.IsRequestOpen = true;
		//テキストを退避
		this.text_title = _title;
		this.text_comment = _text;
		//画像をロードする
		this.load_image( _image_path );
	}

	/// <summary>
	/// ロードしてから、開く
	/// </summary>
	private void open()
	{
		this.IsRequestOpen = false;

		//ボタン色リセット
		this.root.InitButtonColor();

		//テキストの設定
		this.root.SetText( this.text_title , this.text_comment );

		//ルートを有効化する
		this.root.gameObject.SetActive( true );
		
		//ウィンドウフォーカスマネージャーにフォーカスを渡す
		WindowFocusManager window_focus_manager = Singleton<WindowFocusManager>.Instance;
		// This manager, not the root, is the IWindow registered here, and Close unregisters the
		// same object.
		window_focus_manager.OpenWindow(this);

		//コントロールを有効にする
		this.IsEnableControll = true;
	}
	
	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		this.IsRequestOpen = false;
		this.root.gameObject.SetActive( false );

		WindowFocusManager window_focus_manager = Singleton<WindowFocusManager>.Instance;
		window_focus_manager.CloseWindow(this);

		this.IsEnableControll = false;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// 画像ロードする
	/// </summary>
	private bool load_image( string _path )
	{
		// The request uses kickback id 0 and Auto location. The callback later receives the loaded
		// holder.
		AsyncLoadOperation op = Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>( _path , 0 ,  this.callback_load_image , ResourceManager.ResourceLocation.Auto );
		if( op == null )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 画像ロードのコールバック
	/// </summary>
	private void callback_load_image( ResourceHolder _load_object , int _kickback_id )
	{
		Texture2D tex = ResourceHolder.GetResource<Texture2D>( _load_object );
		// If no texture comes back, the box is not shown and the holder is left as is.
		if( tex == null )
		{
			return;
		}

		this.root.SetSprite( tex );
		
		// The holder is disposed once its texture has been handed to the root's sprite.
		_load_object.Dispose();

		//開きリクエストが出ていなかったら開かない
		if( this.IsRequestOpen == false )
		{
			return;
		}
		
		this.open();
	}

	#region Implementation of IWindow
	/// <summary>
	/// Set to true in open and false in Close.
	/// </summary>
	public bool IsEnableControll{get;private set;}
	#endregion

	#region Implementation of IWindow
	public WindowPriority Priority{get{ return WindowPriority.MessageBoxImage;}}
	#endregion

	#region Implementation of IWindow
	public void OnEscape()
	{
		// Escape acts the same as the close button.
		this.Close();
	}
	#endregion
}
