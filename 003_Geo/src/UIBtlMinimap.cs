/*
 * Drives the battle minimap and its full-screen big map as a singleton UI component. Awake finds
 * the UI objects and builds a shared sprite manager, a resource holder and two icon managers. Most
 * public calls pass the same request to both managers, so an icon exists on both maps. In the
 * Field3D scene, each frame scrolls the minimap so the controlled player stays at its centre,
 * unless a zoom-to-enemy pan is running. Initialize must run after Awake because it uses the
 * managers. UnloadMap releases sprites, icons, resources and the player display table together.
 */
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;

class UIBtlMinimap : SingletonMonoBehaviour<UIBtlMinimap>, IVisibleHandler {
	private const	string	path_battle		= "BattleUI/";
	private const	string	path_root		= "Minimap";
	private const	string	path_button_caster	= "/ButtonCaster";

	private const	string	path_map		= "/Mask/Map";
	private const	string	path_bigmap		= "Bigmap";
	private const	string	path_bigmap_object	= "/BigmapObject";

	private	const	string	path_cover					= "/cover";
	private	const	string	path_minimap_jamming_root	= "Mask/Jamming";

	/// <summary>
	/// The cover is drawn at half alpha while the big map is open and at zero alpha otherwise.
	/// </summary>
	private	readonly	Color	cover_show_color	= new Color( 1f, 1f, 1f, 0.5f );
	private	readonly	Color	cover_hide_color	= new Color( 1f, 1f, 1f, 0f );

	/// <summary>
	/// animation_time is the pan duration in seconds. end_time is the number of seconds after
	/// ZoomEnemy before the map pans back to the player.
	/// </summary>
	private	const	float	animation_time		= 0.5f;
	private	const	float	end_time			= 3f;

	private	GameObject			gobj_root;
	private	GameObject			gobj_button;
	private	MapIconManager		minimap_icon_manager;
	private	GameObject			minimap_jamming_root;

	private	BigmapIconManager	bigmap_icon_manager;
	private	GameObject			bigmap_object_root;

	private	MiniMapSpriteManager	sprite_man;
	private	MinimapResourceHolder	resource_holder;
	private	RectTransform			rect_map;
	private	UnityEngine.UI.Image	cover_image;
	private	UIAnimationController	anim_ctrl;
	private	ParamUIAnimation anim_param	= new ParamUIAnimation();
	private	float					start_time;
	private	bool					is_zoom_enemy;
	/// <summary>
	/// Holds display info keyed by field object id. AddPlayerInfo fills it and ignores duplicates.
	/// RemovePlayerInfo and UnloadMap empty it.
	/// </summary>
	private	Dictionary< FieldObjectId, PlayerDispInfoElem >	player_datas = new Dictionary< FieldObjectId, PlayerDispInfoElem >();

	private	const	float	MAP_MINI_RANGE		= 100;
	private	const	float	MAP_MINI_RANGE_SQR	= MAP_MINI_RANGE * MAP_MINI_RANGE;
	/// <summary>
	/// Offset added to the top-right anchor in Start to place the minimap in from the screen
	/// corner.
	/// </summary>
	private	Vector3	pos_map_mini_root		= new Vector3( -295f, -128f, 0f );
	/// <summary>
	/// Converts world units to minimap pixels. It stays 0 until Initialize sets it, so any position
	/// computed before then collapses to the origin.
	/// </summary>
	public float MinimapPixelScale { get; private set; }

	public bool isLoadEnd {
		get {
			// True only when both icon managers and the resource holder all report loaded.
			return this.minimap_icon_manager.isLoadEnd
				&& this.bigmap_icon_manager.isLoadEnd
				&& this.resource_holder.isLoadEnd;
		}
	}

	private void Awake() {
		SetParent ( "UIBtlManager" );
		this.gobj_root	= UIManager.FindChildObject ( path_battle + path_root );
		// Paths are joined from the constants. For example, BattleUI/ + Minimap + /Mask/Map gives
		// BattleUI/Minimap/Mask/Map. This panel is the one that update_map moves and the animation
		// controller pans.
		GameObject	gobj_panel	= UIManager.FindChildObject ( path_battle + path_root + path_map );
		this.rect_map = gobj_panel.GetComponent< RectTransform >();
		this.anim_ctrl = gobj_panel.GetComponentWithAdd< UIAnimationController >();
		this.anim_param.SetAnimationTime( animation_time );

		this.sprite_man	= new MiniMapSpriteManager();
		this.resource_holder = new MinimapResourceHolder();
		this.minimap_icon_manager = new MapIconManager( path_battle + path_root + path_map, this.sprite_man );

		RectTransform	rb_root_rect	= this.gobj_root.GetComponent< RectTransform >();
		// The big map objects live under BattleUI/Bigmap, outside the minimap root, but the
		// manager is given the minimap root's RectTransform.
		this.bigmap_icon_manager = new BigmapIconManager( path_battle + path_bigmap + path_bigmap_object, this.sprite_man, rb_root_rect );
		this.bigmap_object_root = UIManager.FindChildObject ( path_battle + path_bigmap );

		this.gobj_button = UIManager.FindChildObject ( path_battle + path_root + path_button_caster );
		// Registering the button lets UIManager deliver its events to on_button_event, which Start
		// hooks up.
		SingletonMonoBehaviour< UIManager >.Instance.AddButton ( this.gobj_button );

		// gobj_panel is reused here to find the cover image.
		gobj_panel	= UIManager.FindChildObject ( path_battle + path_root + path_cover );
		this.cover_image	= gobj_panel.GetComponent< UnityEngine.UI.Image >();

		//	妨害オブジェクト Find
		Transform	find_obj	= this.gobj_root.transform.FindChild( path_minimap_jamming_root );
		// The jamming child is optional. SetJammingActive checks for null before using it.
		if ( null != find_obj ) {
			this.minimap_jamming_root = find_obj.gameObject;
		}

		this.is_zoom_enemy	= false;
	}

	/// <summary>
	/// 表示ハンドラアタッチメソッド
	/// </summary>
	public GameObject AttachVisibleHandler( VisibleHandler _visible_handler, UI_VIEW_TYPES _type ) {
		// Returns the minimap root for MiniMap, the big map root for BigMap, and null for any
		// other view type.
		if ( _type == UI_VIEW_TYPES.MiniMap ) {
			return this.gobj_root;
		}
		if ( _type == UI_VIEW_TYPES.BigMap ) {
			return this.bigmap_object_root;
		}
		return null;
	}

	private void Start() {
		// The root UI scale is refreshed before AnchorPosition is read below.
		SingletonMonoBehaviour< UIManager >.Instance.UpdateRootUIScale();
		if ( null != this.gobj_root ) {
			this.gobj_root.transform.localPosition	= UIManager.AnchorPosition( AnchorHoriz.Right, AnchorVert.Top ) + this.pos_map_mini_root;
		}
		SingletonMonoBehaviour< UIManager >.Instance.AddButtonEvent( new OnButtonEvent( this.on_button_event ) );
		// Starting with jamming off also turns enemy icons on for both maps.
		SetJammingActive( false );
	}

	public void Initialize( ushort _field_set_id ) {
		// The scale comes from the field set, so each field can use its own map scale.
		this.MinimapPixelScale = Singleton< FieldDataManager >.Instance.GetRadermapPixelReducedScaleRate( _field_set_id );
		this.cover_image.color	= this.cover_hide_color;
		this.bigmap_icon_manager.Init();
		// Re-creates the controlled player's icon after the big map manager is reset.
		this.reset_member();
	}

	/// <summary>
	/// Refreshes the own player's minimap info when a FieldPlayerManager instance exists. It then
	/// creates the controlled player's icon, with its type taken from the party when one exists and
	/// OwnPlayer otherwise.
	/// </summary>
	public void	reset_member() {
		// プレイヤーデータ作成
		if ( FieldPlayerManager.IsEntityInstance ) {
			FieldPlayerManager.Instance.CreateOwnPlayerMinimapInfo();
		}

		int	player_id	= GameManager.Instance.controlPlayerId;
		FieldObjectId		field_object_id	= FieldObjectId.CreateFieldObjectIdFromPlayerId( player_id );
		if ( PartyManager.Instance.isExist ) {
			PlayerIconType	icon_type	= PartyManager.Instance.GetPlayerIconType( player_id );
			UIBtlMinimap.Instance.CreatePlayerIcon( field_object_id, icon_type );
		} else {
			UIBtlMinimap.Instance.CreatePlayerIcon( field_object_id, PlayerIconType.OwnPlayer );
		}
	}

	/// <summary>
	/// マップ設定
	/// </summary>
	/// <param name="_id">フィールドID</param>
	public void SetMapImage( FieldModelId _id ) {
		this.minimap_icon_manager.SetMapImage( _id );
		this.bigmap_icon_manager.SetMapImage( _id );
		// Both maps get the field's image; only the big map also shows the field name.
		this.bigmap_icon_manager.SetMapText( Singleton< TextDataManager >.Instance.GetFieldNameText( _id ) );
	}

	/// <summary>
	/// リソースのロード
	/// </summary>
	public void LoadResource() {
		this.resource_holder.LoadResouce();
	}

	/// <summary>
	/// マップ情報の破棄
	/// </summary>
	public void UnloadMap() {
		this.sprite_man.UnloadAll();
		this.minimap_icon_manager.DestroyAll();
		this.bigmap_icon_manager.DestroyAll();
		this.resource_holder.ReleaseResouce();
		// Once the table is cleared, AddPlayerInfo can add the same ids again.
		this.player_datas.Clear();
	}

	private void Update () {
		// Outside Field3D, neither the map position nor either icon manager is updated.
		if ( !SingletonMonoBehaviour< SceneManager >.Instance.isCurrentScene( Scenes.Field3D ) ) {
			return;
		}

		// With no controlled player, the frame is skipped entirely.
		if ( null != GameManager.Instance.playerController ) {
			this.update_map( GameManager.Instance.playerController.Position );
			this.minimap_icon_manager.Update();
			this.bigmap_icon_manager.Update();
		}
	}

	/// <summary>
	/// ボタンイベントを受け取る
	/// </summary>
	private void on_button_event( ButtonEventState _state, GameObject _game_obj, int _id ) {
		// Ignores the event while a sub menu is open, for any state other than PRESSED, and for
		// any button other than the minimap's. Otherwise it plays the window sound and toggles the
		// big map.
		if ( SingletonMonoBehaviour< SubMenuManager >.Instance.isOpen ) {
			return;
		}

		if ( _state != ButtonEventState.PRESSED ) {
			return;
		}

		if ( _game_obj != this.gobj_button ) {
			return;
		}

		this.play_se_window();

		this.change_show_bigmap();
	}

	/// <summary>
	/// ビッグマップ表示切替
	/// </summary>
	private void change_show_bigmap() {
		// Opening shows the half-alpha cover and closes the buff list. Closing hides the cover.
		if ( this.bigmap_icon_manager.isShow == false ) {
			this.bigmap_icon_manager.Show();
			this.cover_image.color	= this.cover_show_color;
			UIBtlBuffList.Instance.TryClose();
		} else {
			this.bigmap_icon_manager.Hide();
			this.cover_image.color	= this.cover_hide_color;
		}
	}

	/// <summary>
	/// 表示されていたら閉じる
	/// </summary>
	public void TryCloseBigmap() {
		// Closes like the toggle but without the sound, and does nothing if the big map is already
		// hidden.
		if ( this.bigmap_icon_manager.isShow ) {
			this.bigmap_icon_manager.Hide();
			this.cover_image.color = this.cover_hide_color;
		}
	}

	/// <summary>
	/// マップ更新
	/// </summary>
	/// <param name="_player_pos">プレイヤー位置</param>
	private void update_map ( Vector3 _player_pos ) {
		// The map moves opposite the player so the player's spot sits at the mask centre. For
		// example, with scale 2 and a player at x 10, z -5, the map's position becomes (-20, 10).
		Vector2	pos	= new Vector2( -_player_pos.x, -_player_pos.z ) * this.MinimapPixelScale;
		if ( this.is_zoom_enemy ) {	// 敵ミニマップへのズーム
			// Once end_time (3 s) has passed since ZoomEnemy, the map pans back to the player's
			// current spot and normal following resumes.
			if ( this.start_time + end_time <= Time.time ) {
				this.anim_param.SetTranslateAnimation( this.rect_map.anchoredPosition, pos, InterpolationType.MAGNIFICATION );
				this.anim_ctrl.RunAnimation( this.anim_param );
				this.is_zoom_enemy	= false;
			}
		} else {
			// While any pan is still running, including the pan back, the position is not snapped,
			// so the animation is not overwritten.
			if ( this.anim_ctrl.is_end == false ) {
				return;
			}
			this.rect_map.anchoredPosition = pos;
		}
	}

	/// <summary>
	/// 敵ミニマップへのズーム
	/// </summary>
	/// <param name="_pos">マップ内の座標</param>
	public void ZoomEnemy( Vector2 _pos ) {
		// Ignored while a zoom is already active or the big map is open. The target is negated to
		// match update_map, because moving the map by -p brings point p to the centre. start_time
		// starts the 3 s hold.
		if ( this.is_zoom_enemy ) {
			return;
		}
		if ( this.bigmap_icon_manager.isShow ) {
			return;
		}
		this.anim_param.SetTranslateAnimation( this.rect_map.anchoredPosition, -_pos, InterpolationType.MAGNIFICATION );
		this.anim_ctrl.RunAnimation( this.anim_param );
		this.is_zoom_enemy	= true;
		this.start_time		= Time.time;
	}

	/// <summary>
	/// ミニマップPos取得
	/// </summary>
	/// <param name="_pos">描画中心からの差分位置</param>
	/// <returns>マップ内の座標</returns>
	public Vector2 GetMinimapPos( ref Vector3 _pos ) {
		// Uses only x and z and drops the height. For example, (4, 7, -3) at scale 0.5 gives (2,
		// -1.5).
		return new Vector2( _pos.x * this.MinimapPixelScale, _pos.z * this.MinimapPixelScale );
	}

	/// <summary>
	/// 地域で使用するアイコン生成
	/// </summary>
	/// <param name="_pos">マップ内の座標</param>
	/// <param name="_str_name">名前</param>
	/// <param name="_minimap_pos_id">描画中心からの差分位置</param>
	public void SetAreaPoint( Vector3 _pos, string _str_name, MinimapAreaIconPosId _minimap_pos_id ) {
		// The minimap icon gets no name; only the big map icon is labelled.
		this.minimap_icon_manager.CreateAreaPointIcon( this.GetMinimapPos( ref _pos ), null, _minimap_pos_id );
		this.bigmap_icon_manager.CreateAreaPointIcon( this.GetMinimapPos( ref _pos ), _str_name, _minimap_pos_id );
	}

	/// <summary>
	/// 敵アイコン生成
	/// </summary>
	/// <param name="_enemy_controller">EnemyControllerのインスタンス</param>
	public void SetEnemy( EnemyController _enemy_controller ) {
		// Like the other icon methods below, this creates the icon on both maps so they stay in
		// step.
		this.minimap_icon_manager.CreateEnemyIcon( _enemy_controller );
		this.bigmap_icon_manager.CreateEnemyIcon( _enemy_controller );
	}

	/// <summary>
	/// 敵アイコン削除
	/// </summary>
	/// <param name="_enemy_icon">EnemyIconのインスタンス</param>
	public void DeleteEnemy( EnemyIcon _enemy_icon ) {
		this.minimap_icon_manager.RemoveEnemyIcon( _enemy_icon );
		this.bigmap_icon_manager.RemoveEnemyIcon( _enemy_icon );
	}

	/// <summary>
	/// プレイヤーアイコン生成
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトID</param>
	/// <param name="_icon_type">アイコン種別</param>
	public void CreatePlayerIcon( FieldObjectId _field_object_id, PlayerIconType _icon_type ) {
		this.minimap_icon_manager.CreatePlayerIcon( _field_object_id, _icon_type );
		this.bigmap_icon_manager.CreatePlayerIcon( _field_object_id, _icon_type );
	}

	/// <summary>
	/// プレイヤーアイコン削除
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトID</param>
	public void RemovePlayerIcon(FieldObjectId _field_object_id) {
		this.minimap_icon_manager.RemovePlayerIcon( _field_object_id );
		this.bigmap_icon_manager.RemovePlayerIcon( _field_object_id );
	}

	/// <summary>
	/// NPCアイコンの生成
	/// </summary>
	/// <param name="_position">位置座標</param>
	/// <param name="_rotate_y">Y軸回転値</param>
	/// <param name="_player_icon_type">アイコン表示種別</param>
	public void CreateNpcIcon( Vector3 _position, float _rotate_y, PlayerIconType _player_icon_type ) {
		this.minimap_icon_manager.CreateNpcIcon( _position, _rotate_y, _player_icon_type );
		this.bigmap_icon_manager.CreateNpcIcon( _position, _rotate_y, _player_icon_type );
	}

	/// <summary>
	/// ビッグマップに文字を追加
	/// </summary>
	/// <param name="_gobj_text">文字のゲームオブジェクト</param>
	public void AddBigmapTextObject( GameObject _gobj_text ) {
		this.bigmap_icon_manager.AddBigmapTextObject( _gobj_text );
	}

	/// <summary>
	/// プレハブのゲームオブジェクトを取得
	/// </summary>
	/// <param name="_resource_type">検索するプレハブの種類</param>
	/// <returns>プレハブのゲームオブジェクト</returns>
	public GameObject FindPrefab( MinimapResourceType _resource_type ) {
		return this.resource_holder.FindPrefab( _resource_type );
	}

	/// <summary>
	/// プレイヤー情報の追加
	/// </summary>
	/// <param name="_player_data">プレイヤーデータ</param>
	public void AddPlayerInfo( FieldPlayerData _player_data ) {
		// A second add for the same id is ignored, so the first FieldPlayerData is kept.
		if ( this.player_datas.ContainsKey( _player_data.fieldObjectId ) ) {
			return;
		}
		this.player_datas.Add( _player_data.fieldObjectId, new PlayerDispInfoElem( _player_data ) );
	}
	/// <summary>
	/// プレイヤー情報の削除
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトID</param>
	public void RemovePlayerInfo( FieldObjectId _field_object_id ) {
		// Removing an id that is not present does nothing.
		this.player_datas.Remove( _field_object_id );
	}
	/// <summary>
	/// プレイヤー情報の取得
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトID</param>
	/// <param name="_info">プレイヤー情報</param>
	public bool PlayerInfo( FieldObjectId _field_object_id, out PlayerDispInfoElem _info ) {
		_info	= null;
		// Returns true only when the id is registered and its element still wraps player data.
		// When the data is missing, _info still holds the element even though false is returned.
		if ( false == this.player_datas.TryGetValue( _field_object_id, out _info ) ) {
			return false;
		}
		if ( _info.isExistPlayerData == false ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// SE再生
	/// </summary>
	private void play_se_window() {
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_BTL_WINDOW );
	}

	/// <summary>
	/// ジャミングの設定
	/// </summary>
	/// <param name="_is_active">ジャミング状態か</param>
	public void SetJammingActive( bool _is_active ) {
		// The jamming overlay on the minimap is skipped when the Jamming child was not found.
		if ( null != this.minimap_jamming_root ) {
			this.minimap_jamming_root.SetActive( _is_active );
		}
		this.bigmap_icon_manager.SetJammingActive( _is_active );

		// ジャミング中は敵マップに表示しない
		bool	is_disp	= !_is_active;
		this.minimap_icon_manager.SetEnemyIconActive( is_disp );
		this.bigmap_icon_manager.SetEnemyIconActive( is_disp );
	}
}
