/*
 * Keeps every PlayerIcon on the minimap in one list. Player icons are built from the current
 * display info for their field object id, at most one per id. Own players go under the Player root
 * and party and other players under the OtherPlayer root. NPC icons use the Area root, the invalid
 * id and a fixed Alive state, and may repeat. Update refreshes every icon except those of type NPC
 * whose display info is found.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;


public class PlayerIconManager
{
	const string PATH_PLAYER = "/Player";
	const string PATH_OTHER_PLAYER = "/OtherPlayer";
	const string PATH_AREA = "/Area";

	GameObject gobj_root_player;
	GameObject gobj_root_other_player;
	GameObject gobj_root_npc;

	List<PlayerIcon> list_player_icon = new List<PlayerIcon>();

	const float OTHER_PLAYER_SCALE = 0.8f;
	float icon_scale;

	public PlayerIconManager( string _str_root  )
	{
		gobj_root_player = UIManager.FindChildObject( _str_root + PATH_PLAYER );

		gobj_root_other_player = UIManager.FindChildObject( _str_root + PATH_OTHER_PLAYER );

		// NPC icons share the Area child as their parent.
		gobj_root_npc = UIManager.FindChildObject( _str_root + PATH_AREA );

		icon_scale = 1.0f;
		list_player_icon.Clear();
	}

	public void DestroyAll()
	{
		foreach( PlayerIcon icon in list_player_icon ) {
			icon.Destroy();
		}
		list_player_icon.Clear();
	}

	public void Update()
	{
		for( int i=0; i<list_player_icon.Count; ++i ) {
			PlayerIcon icon = list_player_icon[i];
			// NPC-type icons are never refreshed; they stay where they were placed at creation.
			if( PlayerIconType.NPC == icon.playerIconType ) {
				continue;
			}

			PlayerDispInfoElem dispInfo = null;
			// An icon whose display info is missing keeps its last state for this frame.
			if( false == UIBtlMinimap.Instance.PlayerInfo( icon.fieldObjectId, out dispInfo ) ) {
				continue;
			}
			icon.Update( dispInfo );
		}
	}

	public void CreatePlayerIcon( FieldObjectId _field_object_id, PlayerIconType _icon_type )
	{
		PlayerIcon player_icon = null;
		// For non-NPC types, an existing icon with the same id blocks a second one.
		if( PlayerIconType.NPC != _icon_type
		 && player_icon_from_player_id( _field_object_id, out player_icon ) ) {
			return;
		}

		GameObject gobj_root = null;
		switch( _icon_type ) {
		case PlayerIconType.OwnPlayer:
			gobj_root = gobj_root_player;
			break;
		case PlayerIconType.PartyPlayer1:
			gobj_root = gobj_root_other_player;
			break;
		case PlayerIconType.PartyPlayer2:
			gobj_root = gobj_root_other_player;
			break;
		case PlayerIconType.PartyPlayer3:
			gobj_root = gobj_root_other_player;
			break;
		case PlayerIconType.OtherPlayer:
			gobj_root = gobj_root_other_player;
			break;
		default:
			// Any other type, NPC included, creates nothing here; NPC icons come from
			// CreateNpcIcon.
			return;
		}

		PlayerDispInfoElem dispInfo = null;
		// Without display info for the id, no icon is created.
		if( false == UIBtlMinimap.Instance.PlayerInfo( _field_object_id, out dispInfo ) ) {
			return;
		}

		player_icon = new PlayerIcon( gobj_root
					, _field_object_id 
					, _icon_type
					, icon_scale
					, dispInfo.Position
					, dispInfo.rotateY
					, dispInfo.liveState
					, dispInfo
					);

		list_player_icon.Add( player_icon );
	}

	public void CreateNpcIcon( Vector3 _position, float _rotate_y, PlayerIconType _player_icon_type )
	{
		// NPC icons have no display info, so they are placed once from the given position and
		// rotation.
		PlayerIcon npc_icon = new PlayerIcon( gobj_root_npc
					, FieldObjectId.InvalidFieldObjectId
					, _player_icon_type
					, icon_scale
					, _position
					, _rotate_y
					, PlayerDispInfoElem.LiveState.Alive
					, null 
					);

		list_player_icon.Add( npc_icon );
	}

	bool player_icon_from_player_id( FieldObjectId _field_object_id, out PlayerIcon _player_icon )
	{
		// List.Find returns the first match, or null when no icon has this id.
		_player_icon = list_player_icon.Find( _icon => _icon.fieldObjectId == _field_object_id );
		if( null == _player_icon ) {
			return false;
		}
		return true;
	}

	public void RemovePlayerIcon( FieldObjectId _field_object_id )
	{
		if( null == list_player_icon ) {
			return;
		}

		// Only the first icon with this id is destroyed and removed; NPC icons all share the
		// invalid id.
		PlayerIcon player_icon = list_player_icon.Find( _player_icon => _player_icon.fieldObjectId == _field_object_id );
		if( null == player_icon ) {
			return;
		}

		player_icon.Destroy();
		list_player_icon.Remove( player_icon );
	}

	public void SetScale( float _scale )
	{
		// Only icons created after this call use the new scale.
		icon_scale = _scale;
	}


}
