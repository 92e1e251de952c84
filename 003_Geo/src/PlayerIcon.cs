/*
 * One minimap marker for a player or NPC. The constructor builds a GameObject named from the icon
 * type and field object id. Own and party types instantiate the player prefab and tint its "mark"
 * child image. Other-player, NPC and facility types add an Image with a named sprite from the
 * battle sprite manager. The object is then parented, scaled, placed, rotated and colored. Update
 * copies visibility, minimap position, rotation and live state from PlayerDispInfoElem; while the
 * state is WaitLinkAid the color blinks between the alive and dead tints.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common;


public class PlayerIcon
{
	const string PATH_PLAYER_PREFAB = "Prefabs/MinimapPlayer";

	const string NAME_OTHER_PLAYER_IMAGE = "map_chara_other";
	const string NAME_IMAGE_NPC_ENGINEER = "map_npc_en";
	const string NAME_IMAGE_NPC_TERMINAL = "map_npc_te";
	const string NAME_IMAGE_NPC_SHOP = "map_npc_sh";
	const string NAME_IMAGE_NPC_ORDER = "map_npc_or";

	const string str_mark = "mark";

	GameObject gobj_root;
	RectTransform rt_mini;

	Image image;

	PlayerDispInfoElem.LiveState current_live_state;

	Color32 live_color;
	Color32 dead_color;
	float elapsed_time;

	const float blink_duration_time = 0.8f;

	/// <summary>
	/// Alive tints indexed by PlayerColor; the array length is PlayerColor.Max, so every named
	/// color has an entry.
	/// </summary>
	readonly Color32[] a_player_colors = new Color32[(int)PlayerColor.Max] 
	{
		new Color32(255,  85,  85, 255),
		new Color32( 60, 180, 245, 255),
		new Color32(235, 200,  55, 255),
		new Color32( 95, 190,  40, 255),
		new Color32( 55, 190,  95, 255),
	};
	/// <summary>
	/// Dead tints in the same order; the DarkGreen entry equals its alive color.
	/// </summary>
	readonly Color32[] a_player_color_dead = new Color32[(int)PlayerColor.Max] 
	{
		new Color32(100,  35,  35, 255),
		new Color32( 25,  60,  95, 255),
		new Color32( 90,  80,  20, 255),
		new Color32( 35,  75,  15, 255),
		new Color32( 55, 190,  95, 255),
	};
	readonly Color32 dead_common_color = new Color32(160, 160, 160, 255);

	private enum PlayerColor
	{
		Red = 0,
		Blue,
		Yellow,
		Green,
		DarkGreen,

		Max,
	}

	public PlayerIcon( GameObject _gobj_root
						, FieldObjectId _field_object_id
						, PlayerIconType _icon_type
						, float _scale
						, Vector3 _world_pos
						, float _rotate_y
						, PlayerDispInfoElem.LiveState _live_state
						, PlayerDispInfoElem _player_disp_info_elem )
	{
		switch( _icon_type ) {
		case PlayerIconType.OwnPlayer:
		case PlayerIconType.PartyPlayer1:
		case PlayerIconType.PartyPlayer2:
		case PlayerIconType.PartyPlayer3:
			gobj_root = new GameObject( "Player:" + _field_object_id.ToString() );
			// If the prefab lookup gives null, set_game_object adds nothing and image stays null,
			// so later color changes are skipped.
			set_game_object( UIBtlMinimap.Instance.FindPrefab( MinimapResourceType.PlayerIcon ) );
			break;
		case PlayerIconType.OtherPlayer:
		case PlayerIconType.NPC:
			// Other players and NPCs share one sprite and differ only by tint.
			gobj_root = new GameObject(  _icon_type + ":" + _field_object_id.ToString() );
			image = gobj_root.GetComponentWithAdd<Image>();
			image.sprite = UIManager.Instance.BtlSpriteManager.SpritebyName( NAME_OTHER_PLAYER_IMAGE );
			image.SetNativeSize();
			break;
		case PlayerIconType.Engineer:
			gobj_root = new GameObject( _icon_type + ":" + _field_object_id.ToString() );
			image = gobj_root.GetComponentWithAdd<Image>();
			image.sprite = UIManager.Instance.BtlSpriteManager.SpritebyName( NAME_IMAGE_NPC_ENGINEER );
			image.SetNativeSize();
			break;
		case PlayerIconType.Terminal:
			gobj_root = new GameObject( _icon_type + ":" + _field_object_id.ToString() );
			image = gobj_root.GetComponentWithAdd<Image>();
			image.sprite = UIManager.Instance.BtlSpriteManager.SpritebyName( NAME_IMAGE_NPC_TERMINAL );
			image.SetNativeSize();
			break;
		case PlayerIconType.Shop:
			gobj_root = new GameObject( _icon_type + ":" + _field_object_id.ToString() );
			image = gobj_root.GetComponentWithAdd<Image>();
			image.sprite = UIManager.Instance.BtlSpriteManager.SpritebyName( NAME_IMAGE_NPC_SHOP );
			image.SetNativeSize();
			break;
		case PlayerIconType.Order:
			gobj_root = new GameObject( _icon_type + ":" + _field_object_id.ToString() );
			image = gobj_root.GetComponentWithAdd<Image>();
			image.sprite = UIManager.Instance.BtlSpriteManager.SpritebyName( NAME_IMAGE_NPC_ORDER );
			image.SetNativeSize();
			break;
		default:
			// An unlisted type returns before any GameObject exists, leaving the icon with no
			// object and no RectTransform.
			return;
		}

		gobj_root.transform.SetParent( _gobj_root.transform );
		rt_mini = gobj_root.GetComponentWithAdd<RectTransform>();
		// Only x and y take the icon scale; z stays 1.
		rt_mini.localScale = new Vector3( _scale, _scale, 1f );

		if( null != _player_disp_info_elem ) {
			// NPC icons pass null here and so skip this call.
			_player_disp_info_elem.SetIconType( _icon_type );
		}

		current_live_state = _live_state;

		playerIconType = _icon_type;
		fieldObjectId = _field_object_id;

		set_position( _world_pos );
		set_rotation( _rotate_y );
		set_color();
		// Both blink endpoints are cached here and refreshed whenever the state enters
		// WaitLinkAid.
		live_color = get_icon_color_alive();
		dead_color = get_icon_color_dead();
	}

	public PlayerIconType playerIconType { get; private set; }
	public bool isOwnPlayer {
		get {
			return ( playerIconType == PlayerIconType.OwnPlayer ) ? true : false;
		}
	}

	public FieldObjectId fieldObjectId { get; private set; }

	void set_game_object( GameObject _gobj_prefab )
	{
		if( null == gobj_root ) {
			return;
		}
		if( null == _gobj_prefab ) {
			return;
		}

		GameObject gobj_icon = MonoBehaviour.Instantiate( _gobj_prefab );
		// Passing false keeps the prefab's local transform values under the new root.
		gobj_icon.transform.SetParent( gobj_root.transform, false );

		// The tinted Image lives on the child named "mark".
		GameObject gobj_image = gobj_icon.transform.FindChild( str_mark ).gameObject;
		image = gobj_image.GetComponent<Image>();

		set_color();
	}

	public void Destroy()
	{
		MonoBehaviour.Destroy( gobj_root );
	}

	public void Update( PlayerDispInfoElem _player_disp_info )
	{
		if( null == _player_disp_info ) {
			return;
		}

		// Visibility is applied first; a hidden icon skips the position, rotation and color
		// updates.
		gobj_root.SetActive( _player_disp_info.isVisible );
		if( false == _player_disp_info.isVisible ) {
			return;
		}

		set_position( _player_disp_info.Position );
		// Other players' markers keep the rotation they had at creation, and only their position
		// follows.
		if( PlayerIconType.OtherPlayer != playerIconType ) {
			set_rotation( _player_disp_info.rotateY );
		}

		// The color changes only on a state transition. Entering a dead state sets the dead tint
		// once. Entering WaitLinkAid instead restarts the blink timer and reloads its endpoints.
		if ( _player_disp_info.liveState != current_live_state ) {
			current_live_state = _player_disp_info.liveState;
			if ( current_live_state == PlayerDispInfoElem.LiveState.WaitLinkAid ) {
				elapsed_time = 0.0f;
				live_color = get_icon_color_alive();
				dead_color = get_icon_color_dead();
			} else {
				set_color();
			}
		}

		if ( current_live_state == PlayerDispInfoElem.LiveState.WaitLinkAid ) {
			update_blink_animation();
		}
	}

	void update_blink_animation()
	{
		// Interpolates from live_color at time 0 toward dead_color at blink_duration_time.
		Color color = Interpolator.ColorInterpolation( live_color,dead_color, elapsed_time, blink_duration_time, InterpolationType.Liner );
		if ( null != image ) {
			image.color = color;
		}
		
		elapsed_time += Time.deltaTime;
		// The timer wraps by subtracting the duration and keeping any leftover. For example, 0.78
		// + 0.05 = 0.83 becomes 0.03, so the color jumps back to the live tint and fades again.
		if ( elapsed_time > blink_duration_time ) {
			elapsed_time -= blink_duration_time;
		}
	}

	void set_position( Vector3 _world_position )
	{
		// UIBtlMinimap converts the world position into minimap coordinates.
		rt_mini.anchoredPosition = UIBtlMinimap.Instance.GetMinimapPos( ref _world_position );
	}

	void set_rotation( float _rotate_y )
	{
		// Yaw is negated for the UI z axis, because positive yaw turns clockwise seen from above
		// while positive z rotation turns counter-clockwise on screen.
		rt_mini.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, -_rotate_y) );
	}

	void set_color()
	{
		if( null == image ) {
			return;
		}
		image.color = get_icon_color();
	}

	Color32 get_icon_color()
	{
		// Any state other than Alive, WaitLinkAid included, uses the dead tint.
		bool alive = ( PlayerDispInfoElem.LiveState.Alive == current_live_state ) ? true : false;
		if( alive ) {
			return get_icon_color_alive();
		}
		return get_icon_color_dead();
	}

	Color32 get_icon_color_alive()
	{
		// Types without an entry, such as the facility NPC types, stay white.
		Color32 color = Color.white;
		switch( playerIconType ) {
		case PlayerIconType.OwnPlayer:
			color = a_player_colors[(int)PlayerColor.Red];
			break;
		case PlayerIconType.PartyPlayer1:
			color = a_player_colors[(int)PlayerColor.Blue];
			break;
		case PlayerIconType.PartyPlayer2:
			color = a_player_colors[(int)PlayerColor.Yellow];
			break;
		case PlayerIconType.PartyPlayer3:
			color = a_player_colors[(int)PlayerColor.Green];
			break;
		case PlayerIconType.OtherPlayer:
			color = Color.white;
			break;
		case PlayerIconType.NPC:
			color = a_player_colors[(int)PlayerColor.DarkGreen];
			break;
		default:
			color = Color.white;
			break;
		}
		return color;
	}

	Color32 get_icon_color_dead()
	{
		// Types without an entry use the common grey dead tint.
		Color32 color = Color.white;
		switch( playerIconType ) {
		case PlayerIconType.OwnPlayer:
			color = a_player_color_dead[(int)PlayerColor.Red];
			break;
		case PlayerIconType.PartyPlayer1:
			color = a_player_color_dead[(int)PlayerColor.Blue];
			break;
		case PlayerIconType.PartyPlayer2:
			color = a_player_color_dead[(int)PlayerColor.Yellow];
			break;
		case PlayerIconType.PartyPlayer3:
			color = a_player_color_dead[(int)PlayerColor.Green];
			break;
		case PlayerIconType.OtherPlayer:
			color = dead_common_color;
			break;
		case PlayerIconType.NPC:
			color = a_player_color_dead[(int)PlayerColor.DarkGreen];
			break;
		default:
			color = dead_common_color;
			break;
		}
		return color;
	}
}
