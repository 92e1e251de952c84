/*
 * Drives the minimap. It finds the map Image under a root UI path and owns enemy, area and player
 * icon managers built from the same root. Create, remove, scale and per-frame update calls are
 * forwarded to those managers. The map sprite arrives asynchronously from MiniMapSpriteManager,
 * and isLoadEnd becomes true when that callback runs or at once when no sprite manager was given.
 * DestroyAll resets the flag and clears the sprite and every icon.
 */
using UnityEngine;
using Geo.Common;
using UnityEngine.UI;


public class MapIconManager
{
	const string path_map = "/map_image";

	PlayerIconManager player_icon_manager;
	EnemyIconManager enemy_icon_manager;
	AreaIconManager	area_icom_manager;
	Image image_map;


	/// <summary>
	/// Base tint of the map image; SetMapImageAlpha keeps its RGB and replaces only the alpha.
	/// </summary>
	readonly Color32 map_color = new Color32( 156, 150, 132, 255 ); 
	MiniMapSpriteManager sprite_manager;

	public MapIconManager( string _path_root, MiniMapSpriteManager _sprite_manager )
	{
		enemy_icon_manager = new EnemyIconManager( _path_root );
		area_icom_manager = new AreaIconManager( _path_root );
		player_icon_manager = new PlayerIconManager( _path_root );

		GameObject obj = UIManager.FindChildObject( _path_root + path_map );
		image_map = obj.GetComponent<Image>();
		image_map.color = map_color;

		sprite_manager = _sprite_manager;
		isLoadEnd = false;
	}

	 public bool isLoadEnd { get; private set; }

	public virtual void DestroyAll()
	{
		isLoadEnd = false;
		image_map.sprite = null;

		enemy_icon_manager.DestroyAll();
		area_icom_manager.DestroyAll();
		player_icon_manager.DestroyAll();
	}

	public virtual void Update()
	{
		enemy_icon_manager.Update();
		player_icon_manager.Update();
	}

	public void SetMapImage( FieldModelId _field_model_id )
	{
		// Without a sprite manager the map image is left as it is, and loading counts as finished
		// at once.
		if( null == sprite_manager ) {
			isLoadEnd = true;
			return;
		}
		sprite_manager.GetSprite( _field_model_id, on_set_image_sprite_callback );
	}

	void on_set_image_sprite_callback( Sprite _sprite )
	{
		image_map.sprite = _sprite;
		// A null sprite disables the Image, but loading still counts as finished.
		image_map.enabled = ( null == _sprite ) ? false : true;
		isLoadEnd = true;
	}

	public void SetMapImageAlpha( int _alpha )
	{
		// The int is cast to byte, so the expected range is 0 to 255; for example, 128 gives a
		// half-transparent map.
		image_map.color = new Color32( map_color.r, map_color.g, map_color.b, (byte)_alpha );
	}

	public void CreateAreaPointIcon( Vector2 _pos
									, string _str_name
									, MinimapAreaIconPosId _minimap_pos_id )
	{
		area_icom_manager.CreateMinimapObject( _pos, _str_name, _minimap_pos_id );
	}


	public void CreateEnemyIcon( EnemyController _enemy_controller )
	{
		enemy_icon_manager.CreateEnemyIcon( _enemy_controller );
	}

	public void RemoveEnemyIcon( EnemyIcon _enemy_icon )
	{
		enemy_icon_manager.ReqDeleteEnemyIcon( _enemy_icon );
	}

	public void CreatePlayerIcon( FieldObjectId _field_object_id, PlayerIconType _icon_type )
	{
		player_icon_manager.CreatePlayerIcon( _field_object_id, _icon_type );
	}

	public void RemovePlayerIcon( FieldObjectId _field_object_id )
	{
		player_icon_manager.RemovePlayerIcon( _field_object_id );
	}


	public void CreateNpcIcon( Vector3 _position, float _rotate_y, PlayerIconType _player_icon_type )
	{
		player_icon_manager.CreateNpcIcon( _position, _rotate_y, _player_icon_type );
	}

	/// <summary>
	/// The player icon manager only stores the scale for icons created later, so existing player
	/// icons keep their current scale.
	/// </summary>
	public void SetIconScale( float _scale )
	{
		player_icon_manager.SetScale( _scale );
		enemy_icon_manager.SetScale( _scale );
		area_icom_manager.SetScale( _scale );
	}
	public void SetEnemyIconActive(bool _is_active)
	{
		// Enemy icons are shown or hidden as a group through their manager.
		if( enemy_icon_manager != null )
		{
			enemy_icon_manager.SetShowActive( _is_active );
		}
	}
}
