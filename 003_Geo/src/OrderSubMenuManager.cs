/*
 * Singleton popup for the order submenu, built lazily from a prefab. The first Open starts an
 * async load. The callback instantiates the prefab under the SubMenu root, wires the close button
 * and title text, registers exit_window with SubMenuManager, and initializes the four panels with
 * this manager before setting the ready flags. The re-entered Open then resets the panels, shows
 * the window and takes window focus. The close button, Escape and Update (when a panel reports
 * isClose) all go through close_menu. SideMenu_Select keeps only the chosen panel visible.
 */
using UnityEngine;
using System.Collections;
using Geo.MasterData;

public class OrderSubMenuManager :
SingletonMonoBehaviour<OrderSubMenuManager>,
IWindow,
IOrderSubMenuHistory,
IOrderSubMenuInfo,
IOrderSubMenuQuickMatching,
IOrderSubMenuSideMenuUser
{
	/// <summary>
	/// プレハブが配置されているパス.
	/// </summary>
	private const string PATH_ROOT				= "SubMenu/OrderConfirm";
	/// <summary>
	/// clone.
	/// </summary>
	private const string PATH_CLONE				= "SubMenu";
	/// <summary>
	/// プレハブパス.
	/// </summary>
	private const string PATH_PREFAB			= "Prefabs/OrderMenu/OrderConfirm";
	/// <summary>
	/// Joined with the suffixes below into paths relative to the prefab root, such as
	/// OrderTitle/Order for the close button and OrderTitle/text for the title label.
	/// </summary>
	private const string PATH_TITLE				= "OrderTitle";
	private const string PATH_TEXT				= "/text";
	private const string PATH_CLOSE				= "/Order";

	/// <summary>
	/// Prefab instance; stays null until the load callback reaches Instantiate.
	/// </summary>
	private GameObject root_gameobject			= null;
	
	private OrderSubMenuSideMenu side_menu_ui	= null;
	private OrderSubMenuOrderInfo order_info_ui	= null;
	private OrderSubMenuQuickMatching quick_matching_ui	= null;
	private OrderSubMenuHistory history_ui		= null;

	private PopUpWindow window					= null;
	private CommonButton button_close			= null;
	/// <summary>
	/// Set together with prefab_load_finish at the end of the load callback; Open and Update stop
	/// early while it is false.
	/// </summary>
	private bool is_enable_manager				= false;
	/// <summary>
	/// True while the async prefab load is pending, so repeated Open calls in that time do nothing.
	/// </summary>
	private bool loading						= false;
	private bool prefab_load_finish				= false;
	/// <summary>
	/// True from Open until finalize; panels can also change it through the EnableClose methods
	/// below.
	/// </summary>
	public bool IsEnableControll				{ get; private set; }

	/// <summary>
	/// Set by close_menu and cleared by menu_reset, so Update closes the menu only once per
	/// opening.
	/// </summary>
	private bool	is_closing					= false;

	public WindowPriority Priority { get { return WindowPriority.SubMenuOrder; } }

	/// <summary>
	/// Escape takes the same path as the close button.
	/// </summary>
	public void OnEscape()
	{
		close_menu();
	}

	#region Unity method

	private void Awake()
	{
		SetParent("SubMenuManager");
	}

	private void load_object_callback( ResourceHolder _load_object, int _kickback_id )
	{
		GameObject prefab_object = ResourceHolder.GetResource<GameObject>( _load_object );
		if ( null == prefab_object )
		{
		}

		// If there is no SubMenu root, nothing is built and the ready flags stay false, so the
		// Open that follows this callback starts the load again.
		GameObject sub_menu_root = UIManager.FindChildObject( PATH_CLONE );
		if ( null == sub_menu_root )
		{
			return;
		}

		this.root_gameobject = GameObject.Instantiate( prefab_object ) as GameObject;
		root_gameobject.transform.localPosition = Vector2.zero;
		root_gameobject.transform.position = Vector3.zero;
		// worldPositionStays is false, so the zeroed position is kept as the local position under
		// the submenu root.
		root_gameobject.transform.SetParent( sub_menu_root.transform , false );

		GameObject child_object = null;

		// title短縮修正.
		GameObject title = find_child_object( PATH_TITLE );

		// close button.
		child_object = find_child_object( PATH_TITLE + PATH_CLOSE );
		this.button_close = child_object.GetComponent<CommonButton>();
		this.button_close.SetResponse( callback_button_close );

		// The same handler serves both events. It acts only while the window is showing, and then
		// hides it immediately.
		SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterInitialize( exit_window );
		SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterFinalize( exit_window );

		// text.
		child_object = find_child_object( PATH_TITLE + PATH_TEXT );
		child_object.GetComponent<UnityEngine.UI.Text>().text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.SubMenuOrder );

		this.window = this.root_gameobject.GetComponentWithAdd<PopUpWindow>();

		// Kept inactive until Open activates it.
		this.root_gameobject.SetActive( false );

		{
			// Each panel is found by its fixed child name and given this manager, which implements
			// the panel's callback interface.
			this.side_menu_ui = this.root_gameobject.transform.Find( "SideMenu" ).gameObject.GetComponent<OrderSubMenuSideMenu>();
			this.side_menu_ui.Initialize( this );
		}

		{
			this.order_info_ui = this.root_gameobject.transform.Find( "OrderInfo" ).gameObject.GetComponent<OrderSubMenuOrderInfo>();
			this.order_info_ui.Initialize( this );
		}

		{
			this.quick_matching_ui = this.root_gameobject.transform.Find( "QuickMatch" ).gameObject.GetComponent<OrderSubMenuQuickMatching>();
			this.quick_matching_ui.Initialize( this );
		}

		{
			this.history_ui = this.root_gameobject.transform.Find( "OrderHistoryList" ).gameObject.GetComponent<OrderSubMenuHistory>();
			this.history_ui.Initialize( this );
		}

		// Set last so that Open and Update only ever see a fully built menu.
		this.prefab_load_finish = true;
		this.is_enable_manager = true;
	}

	private GameObject find_child_object( string _path )
	{
		Transform child_transform = root_gameobject.transform.Find( _path );
		if ( child_transform == null )
		{ 
		}

		GameObject child_object = child_transform.gameObject;
		if ( child_object == null )
		{ 
		}
		return child_object;
	}

	#endregion


	#region public method

	/// <summary>
	/// The first call returns after starting the load, and the load callback clears loading and
	/// calls Open again to show the window. Calls made while loading, or while the window is
	/// already showing, do nothing.
	/// </summary>
	public void Open()
	{
		if ( this.loading == true )
		{
			return;
		}
		if ( this.prefab_load_finish == false )
		{
			this.loading = true;
			// プレハブの読み込み.
			Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>( PATH_PREFAB, 0,
				( ResourceHolder _load_object, int _kickback_id ) =>
			{
				load_object_callback( _load_object, _kickback_id );
				this.loading = false;

				Open();
			} , ResourceManager.ResourceLocation.Auto );
			return;
		}
		if ( this.is_enable_manager == false )
		{ return; }
		if ( this.window.isShow == true )
		{
			return;
		}
		if ( this.root_gameobject.activeSelf == false )
		{
			this.root_gameobject.SetActive( true );
		}

		// Panels are reset before Show, so each opening starts from their initial state rather
		// than from where the last session left off.
		menu_reset();
		this.window.Show();
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( true );
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );
		this.IsEnableControll = true;
		// Paired with CloseWindow in finalize.
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	#endregion


	#region private method

	private void menu_reset()
	{
		this.is_closing = false;

		// 最初の方からにする.
		this.side_menu_ui.Reset();
		this.order_info_ui.Reset();
		this.quick_matching_ui.Reset();
		this.history_ui.Reset();

		this.side_menu_ui.Show( this.history_ui );
	}

	/// <summary>
	/// Shared by close_menu and exit_window to give up control and window focus.
	/// </summary>
	private void finalize()
	{
		this.IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	/// <summary>
	/// Unlike close_menu, this hides with no sound and does not call SetUpPopWindow(false).
	/// </summary>
	private void exit_window()
	{
		if ( this.window == null )
		{
			return;
		}
		if ( this.window.isShow == false )
		{
			return;
		}
		this.window.HideImmediately();

		finalize();
	}

	#endregion


	#region Unity method

	/// <summary>
	/// Waits for text data and then for the prefab load, which only Open begins, so the coroutine
	/// keeps yielding every frame until the menu has been opened once.
	/// </summary>
	private IEnumerator Start()
	{
		while ( Singleton<TextDataManager>.Instance.isReady == false )
		{
			yield return null;
		}

		{ // プレハブの準備. データ等の準備がすでに出来ている場合は関数上で呼び出し.
			while ( this.prefab_load_finish == false )
			{
				yield return null;
			}
		}
		if ( null == this.root_gameobject )
		{
			yield return null;
		}
	}

	#endregion


	#region response method

	private void callback_button_close()
	{
		close_menu();
		// The button's response is registered again after each close.
		this.button_close.SetResponse( callback_button_close );
	}

	#endregion


	#region private method

	private void close_menu()
	{
		// Along with finalize, this clears the SubMenuManager popup state and plays the enter
		// sound, which exit_window does not do.
		window.Hide();
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow( false );
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		this.is_closing = true;
		finalize();
	}

	/// <summary>
	/// Polls the panels each frame while the window is shown. The first panel to report isClose
	/// closes the whole menu, and is_closing blocks repeat closes until the next Open.
	/// </summary>
	private void Update()
	{
		if ( this.is_enable_manager == false )
		{ return; }
		if ( this.window.isShow == false )
		{ return; }
		if ( this.is_closing == true )
		{ return; }

		if ( this.order_info_ui.isClose == true ||
			 this.quick_matching_ui.isClose == true ||
			 this.history_ui.isClose == true )
		{
			close_menu();
		}
	}


	#endregion

	/// <summary>
	/// Shows exactly one panel. For QuickMatching, the panel appears only once the order list
	/// arrives, and a null list closes the whole menu instead. Unlisted values change nothing.
	/// </summary>
	public void SideMenu_Select( OrderSubMenuSideMenu.SideMenu _side_menu )
	{
		switch ( _side_menu )
		{
			case OrderSubMenuSideMenu.SideMenu.Info:
				this.order_info_ui.Show();
				this.quick_matching_ui.Hide();
				this.history_ui.Hide();
				break;

			case OrderSubMenuSideMenu.SideMenu.QuickMatching:
				this.order_info_ui.Hide();
				this.history_ui.Hide();

				OrderCommon.GetOrderListData( ( OrderListData[] _a_order_list_data ) =>
				{
					if ( _a_order_list_data == null )
					{
						close_menu();
						return;
					}
					this.quick_matching_ui.Show( _a_order_list_data );
				} , false ); // 過去に受けたオーダーを排除するリストは作成しない
				break;

			case OrderSubMenuSideMenu.SideMenu.History:
				this.order_info_ui.Hide();
				this.quick_matching_ui.Hide();
				this.history_ui.Show();
				break;

			default:
				break;
		}
	}

	#region IOrderSubMenuHistory
	/// <summary>
	/// All three EnableClose methods write the same property, so whichever panel calls last decides
	/// IsEnableControll.
	/// </summary>
	public void HistoryEnableClose( bool _enable )
	{
		IsEnableControll = _enable;
	}
	#endregion


	#region IOrderSubMenuQuickMatching
	public void QuickMatchingEnableClose( bool _enable )
	{
		IsEnableControll = _enable;
	}
	#endregion


	#region IOrderSubMenuInfo
	public void InfoEnableClose( bool _enable )
	{
		IsEnableControll = _enable;
	}
	#endregion

}
