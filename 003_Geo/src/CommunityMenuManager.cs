using UnityEngine;

/// <summary>
/// Creates the community menu prefab lazily on first show and keeps friend NEW! counts that arrive
/// while it is closed.
/// </summary>
public class CommunityMenuManager : Singleton<CommunityMenuManager>
{
	public delegate void CallbackCreatedObject( UICommunityMenu _ui_community_menu, int _kickback_id );

	/// <summary>
	/// Field set ids of the permanent fields an order returns to (the tutorial's as TutorialCharacterSelect names it).
	/// </summary>
	public enum FieldArea : ushort
	{
		PublicA			= 1,
		FinishTutorial	= 53,
	}

	private const string PATH_PREFAB				= "Prefabs/SubMenu/CommunityMenu/CommunityMenu";
	private const string PATH_HIERARCHY				= "SubMenu/CommunityMenu";

	/// <summary>
	/// Static and single-slot: only the callback from the request that started a load is kept.
	/// </summary>
	private static CallbackCreatedObject			callback_created;		// メニュー生成完了時のコールバック

	private int										friend_new_count;		// フレンドのNEW!件数
	private UICommunityMenu							menu;					// 管理メニュー

	/// <summary>
	/// メニューの取得
	/// </summary>
	public UICommunityMenu Menu
	{
		get
		{
			return this.menu;
		}
	}
	/// <summary>
	/// 表示されているかどうか
	/// </summary>
	public bool isAwake { get; private set; }

	/// <summary>
	/// 表示データのキャッシュを初期化
	/// </summary>
	public void InitializeCacheData()
	{
		if( null != this.menu )
		{// 生成されている場合は
			this.menu.InitializeCacheData();
		}
	}

	/// <summary>
	/// 表示、非表示のセット
	/// </summary>
	/// <param name="_active">表示、非表示</param>
	public void SetActive( bool _active )
	{
		this.isAwake		= _active;

		if( null == this.menu )
		{// なければ
			// メニューの生成
			create( (_ui_community_menu,_kickback_id) =>
			        	{
				this.on_created_menu( _ui_community_menu, _kickback_id );
				// Re-applied with the current isAwake, so a SetActive(false) arriving during the
				// load decides the final state.
				SetActive( this.isAwake );
			}, 0
			);
			// While a load is already running, create ignores this call, so this request's
			// callback never runs.
			return;
		}
		this.menu.SetActive( _active );

		if( _active )
		{
			SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( true );
			show_initialize();
		}
	}

	/// <summary>
	/// メールを開く
	/// </summary>
	/// <param name="_menu_type">カテゴリー種類</param>
	/// <param name="_mail_id">受信データのid</param>
	public void ShowMail( CommunityChildMenuType _menu_type, int _mail_id )
	{
		this.isAwake		= true;

		if( null == this.menu )
		{
			create( (_ui_community_menu,_kickback_id) =>
			        	{
				this.on_created_menu( _ui_community_menu, _kickback_id );
				if( null == this.menu ) return;
				// Same as the already-created path: set up the pop window and apply stored counts.
				this.menu.ShowMail( _menu_type, _mail_id );
				SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( true );
				show_initialize();
			}, 0
			);
			return;
		}

		this.menu.ShowMail( _menu_type, _mail_id );
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( true );
		
		show_initialize();
	}

	/// <summary>
	/// 開かれるときに最初に呼ばれる初期化
	/// </summary>
	private void show_initialize()
	{
		this.menu.SetCategoryNewCount( CommunityChildMenuType.FriendList,	this.friend_new_count );
		// The stored count is consumed once shown, so it is not applied again on the next open.
		this.friend_new_count	= 0;
	}

	/// <summary>
	/// フレンドの新規件数を設定
	/// </summary>
	/// <param name="_count">設定したいNEW!数</param>
	public void SetFriendNewCount( int _count )
	{
		// Only pushed straight to the menu when it is visible; otherwise held until
		// show_initialize.
		if( this.isAwake && null != this.menu )
		{// 開かれていて、メニューが生成されている場合は
			this.menu.SetCategoryNewCount( CommunityChildMenuType.FriendList,	_count );
			this.friend_new_count	= 0;
		}
		else
		{// そうでなければ
			this.friend_new_count	= _count;
		}
	}

	/// <summary>
	/// 非表示メニューマネージャーから呼ばれるコールバック
	/// </summary>
	private void hide_immediate()
	{
		if( !this.isAwake )
		{// このメニューが開かれていないならば
			return;
		}

		if( null != this.menu )
		{// メニューが存在していたら
			this.menu.OnCloseImmediate();
		}

		this.isAwake		= false;
	}

	/// <summary>
	/// 終了時に呼ばれるコールバック
	/// </summary>
	/// <param name="_immediate">即時に閉じられたかどうか</param>
	private void on_close_event( bool _immediate )
	{
		this.isAwake		= false;

		if( !_immediate )
		{
			SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( false );
		}
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CommunityMenuManager()
	{
		// Registers hide_immediate with SubMenuManager so closing all sub menus also closes this
		// one without the close animation path.
		SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterInitialize( this.hide_immediate );
	}

	/// <summary>
	/// 読み込みが開始されたかどうか
	/// </summary>
	private static bool	is_loading	= false;

	/// <summary>
	/// メニューの生成
	/// </summary>
	/// <param name="_callback_created">生成完了時のコールバック</param>
	/// <param name="_kickback_id">リクエストのid</param>
	private static void create( CallbackCreatedObject _callback_created, int _kickback_id )
	{
		// Guards against instantiating the prefab twice when several requests overlap.
		if( is_loading ) return;								// ロード中なら処理しない

		is_loading	= true;

		// メニューのプレハブのロード
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>( PATH_PREFAB, _kickback_id, load_object_callback, ResourceManager.ResourceLocation.Auto );

		// コールバック格納処理
		callback_created	= _callback_created;
	}

	/// <summary>
	/// プレハブロード完了コールバック
	/// </summary>
	/// <param name="_load_object">ロードしたオブジェクト</param>
	private static void load_object_callback( ResourceHolder _load_object, int _kickback_id )
	{
		var load_object = ResourceHolder.GetResource<GameObject>( _load_object );

		init_load_finish( load_object, _kickback_id );

		// Cleared only after the callback, so a create call made inside it is still ignored.
		is_loading	= false;
	}

	/// <summary>
	/// ロードした後の初期化
	/// </summary>
	/// <param name="_load_object">ロードで読み込んだオブジェクト</param>
	private static void init_load_finish( GameObject _load_object, int _kickback_id )
	{
		var hierarchy_object = UIManager.FindChildObject( PATH_HIERARCHY );
		if( null == hierarchy_object )
		{
			// Callers receive null here when the hierarchy parent is absent.
			callback_created( null, _kickback_id );
			return;
		}

		// プレハブの生成
		var created_object = (GameObject)Object.Instantiate( _load_object );
		// false keeps the prefab's local layout rather than its world position.
		created_object.transform.SetParent( hierarchy_object.transform, false );
		created_object.transform.localPosition	= Vector2.zero;

		// 生成したオブジェクトからUICommunityMenuを取得
		var ui_item_detail = created_object.GetComponent<UICommunityMenu>();
		if( null == ui_item_detail )
		{
			// Destroyed, but the null component is still passed on so callers get notified.
			Object.Destroy( created_object );
		}

		callback_created( ui_item_detail, _kickback_id );
	}

	/// <summary>
	/// メニュー生成完了時に呼ばれるコールバック
	/// </summary>
	/// <param name="_ui_community_menu">生成したオブジェクトのスクリプト</param>
	/// <param name="_kickback_id">リクエストのid</param>
	private void on_created_menu( UICommunityMenu _ui_community_menu, int _kickback_id )
	{
		this.menu		= _ui_community_menu;

		if( null == this.menu )
		{
			this.isAwake		= false;
			return;
		}

		// Registered only once the menu is known to exist.
		this.menu.RegisterCloseEvent( this.on_close_event );
	}
}
