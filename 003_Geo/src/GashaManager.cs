/*
 * Runs one gasha draw from request to finish. Begin stores the prize IDs and a finish callback,
 * starts loading the item models and raises a request flag. Update waits until the theater, the
 * result and the item models report loaded, then shows the skip button and builds lottery data
 * from the items' rarities. It plays the theater, and when the theater finishes it plays the
 * result, whose completion calls end to fire the stored callback once. The skip flag is shared
 * across this chain, and PreDelete tears the pieces down and restores the default camera.
 */
using UnityEngine;


//--------------------------------------------------

public class GashaManager : SingletonDeletableMonoBehaviour<GashaManager>
{

	/// <summary>
	/// Theater and lottery are created in Start; the result is created after the menu root because
	/// it is handed that root.
	/// </summary>
	private GashaTheater gasha_theater = null;
	private GashaLottery gasha_lottery = null;
	private GashaResult gasha_result = null;

	// ガシャメニュー
	private GashaMenuRoot gasha_menu_root = null;

	// Light
	private readonly Vector3 light_pos = new Vector3(106f,522f,-775f);
	/// <summary>
	/// Euler angles in degrees, converted to a Quaternion in create_light.
	/// </summary>
	private readonly Vector3 light_rot = new Vector3(11.8f,359.19f,7.020538f);
	private readonly LightType light_type = LightType.Directional;
	private readonly Color light_color = Color.white;
	private readonly int light_intensity = 1;

	//--------------------------------------------------

	private int[] item_ids = null;
	/// <summary>
	/// Replaced by each Begin and cleared after end invokes it, so one draw fires it at most once.
	/// </summary>
	private System.Action on_finish_gasha = null;

	/// <summary>
	/// Stays true from Begin until the first frame on which every load reports done; that frame
	/// starts the theater.
	/// </summary>
	private bool is_request_gasha = false;	// ガシャ リクエスト
	/// <summary>
	/// Set by skip, then passed to result_begin when the theater finishes; reset when each draw
	/// starts and in end.
	/// </summary>
	private bool is_skip = false;	// スキップ

	//--------------------------------------------------

	void Awake()
	{
		// Done in Awake so the object is attached before any Start runs.
		SetParent( "MainMenuManager");	
	}

	void Start()
	{
		gasha_theater = new GashaTheater();
		gasha_lottery = new GashaLottery();

		// GashaMenu.Instance is assigned in GashaMenu.Awake; if it is still null, the menu root
		// stays null and GashaResult is built with null.
		if( GashaMenu.Instance != null)
		{
			gasha_menu_root = GashaMenu.Instance.InstantiateGashaMenuRoot();
			// Kept hidden until theater_begin turns it on.
			gasha_menu_root.gameObject.SetActive( false);
		}

		gasha_result = new GashaResult( gasha_menu_root);

		// ロード
		load();

		// カメラ
		gasha_result.CreateCamera();

		create_light();
	}

	void Update()
	{
		// ガシャ リクエスト
		if( is_request_gasha)
		{
			// Theater and result loads come from load in Start; item model loads come from
			// load_item_models in Begin.
			if( is_end_load() && is_end_load_item_models())
			{
				// スキップボタン
				gasha_menu_root.SetTextSkipButton();
				gasha_menu_root.SetActiveSkipButton( true);
				gasha_menu_root.SetCallbackSkipButton( skip);

				// Clears a skip left over from an earlier draw so this draw's result starts
				// unskipped.
				is_skip = false;

				// ガシャ抽選
				GashaLottery.GashaLotteryData gasha_lottery_data
					= GashaManager.Instance.create_gasha_lottery_data( GashaLottery.GetRaritys( item_ids));

				// ガシャ劇場開始
				theater_begin( gasha_lottery_data, () => {

					// 画面タップ検知 Off
					gasha_menu_root.SetOnPushScreenCollision( null);
					// Runs when the theater finishes, turning off tap forwarding before the result
					// is shown.
					gasha_menu_root.SetActiveScreenCollision( false);
					gasha_menu_root.gameObject.SetActive( false);

					// ガシャ結果 開始
					result_begin( end, is_skip);
				});

				// Cleared after starting so the theater begins only once per Begin.
				is_request_gasha = false;
			}
		}

		if( gasha_theater != null)
		{
			// Both players are ticked every frame, after any pending request has been started.
			gasha_theater.Update();
		}

		if( gasha_result != null)
		{
			gasha_result.Update();
		}
	}

	void LateUpdate()
	{
	}

	//--------------------------------------------------

	public void PreDelete()
	{
		if( gasha_theater != null)
		{
			// Both players are torn down before the menu they draw into is destroyed.
			gasha_theater.PreDelete();
		}

		if( gasha_result != null)
		{
			gasha_result.PreDelete();
		}

		// ガシャ メニュー 削除
		if( gasha_menu_root != null)
		{
			GameObject.Destroy( gasha_menu_root.gameObject);
			// Nulled so later calls that check for null skip the destroyed menu.
			gasha_menu_root = null;
		}

		// カメラ
		change_camera_default();
	}

	//--------------------------------------------------

	/// <summary>
	/// 開始
	/// </summary>
	public void Begin( int[] _item_ids, System.Action _on_finish_gasha)
	{
		// 景品のID
		item_ids = _item_ids;
		
		// 終了した時のコールバック
		on_finish_gasha = _on_finish_gasha;

		// ファイルロード
		load_item_models( item_ids);
		
		// リクエスト
		is_request_gasha = true;
	}

	/// <summary>
	/// 終了
	/// </summary>
	void end()
	{
		// Reset before the callback so a draw started from inside the callback sees a clean flag.
		is_skip = false;
		
		if( on_finish_gasha != null)
		{
			on_finish_gasha();
			// Nulled after the call so a second end does nothing.
			on_finish_gasha = null;
		}
	}

	public bool IsPlayingTheater()
	{
		// False until Start has created the theater.
		if( gasha_theater == null)
		{
			return false;
		}
		return gasha_theater.IsPlayingTheater;
	}

	public bool IsPlayingGashaResult()
	{
		if( gasha_result == null)
		{
			return false;
		}
		return gasha_result.IsPlayingGashaResult;
	}

	void skip()
	{
		// Both players are told to skip, and the flag later makes result_begin run in skip mode.
		gasha_theater.Skip();
		gasha_result.Skip();
		is_skip = true;
	}

	//--------------------------------------------------

	// ロード終わってる
	bool is_end_load()
	{
		// True only when both the theater and the result report their own loads finished.
		if( !gasha_theater.IsEndLoad())
		{
			return false;
		}

		if( !gasha_result.IsEndLoad())
		{
			return false;
		}

		return true;
	}

	// ロード
	void load()
	{
		gasha_theater.Load();
		gasha_result.Load();
	}

	// ロード終わってる
	bool is_end_load_item_models()
	{
		// Tracks only the models requested by Begin, not the loads started in Start.
		if( !gasha_result.IsEndLoadItemModels())
		{
			return false;
		}

		return true;
	}

	// ロード
	void load_item_models( int[] item_ids)
	{
		gasha_result.LoadItemModels( item_ids);
	}

	//--------------------------------------------------

	/// <summary>
	/// ガシャ演出　データ作成
	/// </summary>
	GashaLottery.GashaLotteryData create_gasha_lottery_data( int _rarity)
	{
		// Single-rarity overload; it forwards to the lottery like the array overload below.
		return gasha_lottery.CreateGashaLotteryData( _rarity);
	}

	GashaLottery.GashaLotteryData create_gasha_lottery_data( int[] _rarities)
	{
		return gasha_lottery.CreateGashaLotteryData( _rarities);
	}

	//--------------------------------------------------
	// ガシャ演出

	/// <summary>
	/// ガシャ劇場　開始
	/// </summary>
	void theater_begin( GashaLottery.GashaLotteryData _gasha_lottery_data, System.Action _on_finish_theater)
	{
		// The menu is turned on, and the screen collision catches taps and forwards them to the
		// theater while it plays.
		gasha_menu_root.gameObject.SetActive( true);

		// 画面遮断
		gasha_menu_root.SetActiveScreenCollision( true);
		gasha_menu_root.SetOnPushScreenCollision( on_push_screen_collision);

		// 演出開始
		gasha_theater.Begin( _gasha_lottery_data, _on_finish_theater);
	}

	/// <summary>
	/// ガシャ劇場　終了
	/// </summary>
	void theater_end()
	{
		// 終了
		gasha_theater.End();
	}

	//--------------------------------------------------
	// ガシャ結果

	void result_begin( System.Action _on_finish_result, bool _is_skip)
	{
		// ファイルロードがすべて終わってない
		if( !gasha_result.IsEndLoadItemModels())
		{
			// If the models are not loaded, the result does not start and _on_finish_result is not
			// called.
			return;
		}
		
		gasha_menu_root.gameObject.SetActive( true);

		// 画面遮断
		gasha_menu_root.SetActiveScreenCollision( false);

		// 結果詳細 表示状態
		if( false == _is_skip)
		{
			// The detail panel is shown only for an unskipped draw.
			gasha_menu_root.SetActiveResultDetail( true);
		}

		// On completion the detail and the menu are hidden, then the passed callback (end in a
		// normal draw) is invoked.
		gasha_result.Begin( () => {

			// 結果詳細
			gasha_menu_root.SetActiveResultDetail( false);

			gasha_menu_root.gameObject.SetActive( false);
			
			if( _on_finish_result != null)
			{
				_on_finish_result();
				_on_finish_result = null;
			}
		}, _is_skip);
	}

	void result_end()
	{
		gasha_result.End();
	}

	//--------------------------------------------------

	/// <summary>
	/// Light作成
	/// </summary>
	void create_light()
	{
		Quaternion qua = new Quaternion();
		// Example: light_rot (11.8, 359.19, 7.02) degrees becomes the light's rotation.
		qua.eulerAngles = light_rot;
		
		LightParameter light_parameter
			= new LightParameter( light_type, light_pos, qua, light_color);
		light_parameter.SetIntensity( light_intensity);

		// Light creation is left to LightManager, using the position, rotation, colour and
		// intensity above.
		SingletonMonoBehaviour<LightManager>.Instance.CreateLightObject( light_parameter);
	}

	//--------------------------------------------------

	void on_push_screen_collision()
	{
		if( gasha_theater != null)
		{
			// Forwards screen taps to the theater, if one exists.
			gasha_theater.OnPushScreenCollision();
		}
	}

	//--------------------------------------------------

	void change_camera_default()
	{
		// Puts the UI canvas back to overlay mode with no camera.
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRenderMode( RenderMode.ScreenSpaceOverlay, null);

		Camera camera = SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject.GetComponent<Camera>();
		// -1 sets every bit, so the main camera renders all layers again.
		camera.cullingMask = -1;

		// DefaultCanvas_UserInfo_Box_SkipButton_CommonButton などを使えるようにする
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRectangleContains( CanvasType.DefaultCanvas);
	}

	//--------------------------------------------------
	// デバッグ

	static int index_character = 0;
	/// <summary>
	/// Debug selections are stepped by the buttons below and cast to the GashaController enums in
	/// begin.
	/// </summary>
	static int index_spot_light = 0;
	static int index_cut_in = 0;
	static int index_push = 0;

	public static DebugMenuItem CreateDebugMenuGasha()
	{
		// Six buttons are added below.
		DebugMenuItem item = new DebugMenuItem( "Gasha", 6);
		
		item.Add( new DebugMenuItem.ButtonItem( "ch" + index_character, character));
		item.Add( new DebugMenuItem.ButtonItem( "li" + index_spot_light, spot_light));
		item.Add( new DebugMenuItem.ButtonItem( "cu" + index_cut_in, cut_in));
		item.Add( new DebugMenuItem.ButtonItem( "pb" + index_push, push_button));
		item.Add( new DebugMenuItem.ButtonItem( "Begin", begin));
		item.Add( new DebugMenuItem.ButtonItem( "End", end));

		return item;
	}

	static void character( DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _self)
	{
		index_character++;

		// Cycles 0, 1, 2, 3, 0.
		if( index_character >= 4)
		{
			index_character = 0;
		}
		
		_self.Caption = "ch" + index_character;
	}

	static void spot_light( DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _self)
	{
		index_spot_light++;

		// Cycles 0, 1, 2, 0; cut_in and push_button wrap the same way.
		if( index_spot_light >= 3)
		{
			index_spot_light = 0;
		}
		
		_self.Caption = "li" + index_spot_light;
	}

	static void cut_in( DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _self)
	{
		index_cut_in++;

		if( index_cut_in >= 3)
		{
			index_cut_in = 0;
		}
		
		_self.Caption = "cu" + index_cut_in;
	}

	static void push_button( DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _self)
	{
		index_push++;

		if( index_push >= 3)
		{
			index_push = 0;
		}
		
		_self.Caption = "pb" + index_push;
	}

	//--------------------------------------------------

	static void begin( DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _self)
	{
		// ロード終わってない
		if( !GashaManager.Instance.is_end_load())
		{
			// The debug theater needs the theater and result loads done and the Briefing scene
			// current.
			return;
		}

		// ブリーフィング画面じゃない
		if( !SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.Briefing))
		{
			return;
		}

		
		// テスト演出 データ
		GashaLottery.GashaLotteryData gasha_lottery_data = new GashaLottery.GashaLotteryData();
		{
			// キャラクター
			gasha_lottery_data.Character = (GashaController.GashaCharacter)index_character;

			// カットイン
			gasha_lottery_data.CutIn = (GashaController.GashaCutIn)index_cut_in;

			// スポットライト
			gasha_lottery_data.SpotLight = (GashaController.GashaSpotLight)index_spot_light;

			// データボタン
			gasha_lottery_data.PushButton = (GashaController.GashaPush)index_push;

		}

		// ガシャ演出　開始
		GashaManager.Instance.theater_begin( gasha_lottery_data, () => {
			
			// 画面タップ コールバック解除
			GashaManager.Instance.gasha_menu_root.SetOnPushScreenCollision( null);
			
			// 画面タップ検知 Off
			GashaManager.Instance.gasha_menu_root.SetActiveScreenCollision( false);
			
			// This debug path only hides the menu; it starts no result and does not call end.
			GashaManager.Instance.gasha_menu_root.gameObject.SetActive( false);
		});
	}
	
	//--------------
	
	static void end( DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _self)
	{
		// ロード終わってない
		if( !GashaManager.Instance.is_end_load())
		{
			return;
		}
		
		// Ends the theater directly, without its finish callback or the result.
		GashaManager.Instance.theater_end();
	}

	//--------------------------------------------------

	static int[] gasha_item_ids = 
	{
		7000108,
		7000109,
		7000106,
		7000105,
		7000104,
		7000107,
		7000053,
		7000100,
		7000062,
		7000101,
		7000074,
		7000103,
		7000068,
		7000102,
		7000060,
		7000010,
		7000061,
		7000079,
		7000073,
		7000081,
		7000067,
		7000080,
		7000049,
		7000051,
		7000063,
		7000064,
		7000075,
		7000076,
		7000069,
		7000070,
		7000050,
		7000052,
		7000065,
		7000066,
		7000077,
		7000078,
		7000071,
		7000072,
		500003,
		500004,
		500005,
		500006,
		500007,
		500008,
		500009,
		500010,
		500011,
		500012,
	};

	public static DebugMenuItem CreateDebugMenuGashaResult()
	{
		// Holds one button, which runs a ten-item draw.
		DebugMenuItem item = new DebugMenuItem( "GashaResult", 1);
		item.Add( new DebugMenuItem.ButtonItem( "RandomGasha10", debug_begin));
		return item;
	}

	static void debug_begin( DebugMenuItem _ownerItem, DebugMenuItem.ButtonItem _self)
	{
		// Ten IDs are drawn with replacement, so duplicates can occur.
		int[] item_ids = new int[ 10];
		for( int i = 0; i < item_ids.Length; i++)
		{
			// The int Random.Range excludes the upper bound, so the index stays within
			// 0..Length-1.
			item_ids[ i] = gasha_item_ids[ UnityEngine.Random.Range( 0, gasha_item_ids.Length)];
		}

		// An empty callback, so finishing the debug draw triggers nothing further.
		GashaManager.Instance.Begin( item_ids, () => {});
	}

}
