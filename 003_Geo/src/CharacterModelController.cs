/*
 * Builds an avatar on a bone prefab and swaps its head, tops and bottoms equipment through
 * CharacterModelStructure. The constructor stores the default IDs and finds the animation
 * controller. Init must run next: it registers the completion handler, binds the skeleton, applies
 * the default face, hair, tops and bottoms, hides the model and starts the given motion. Each part
 * change marks that part as pending in a dictionary until the structure reports back through
 * on_finish_changing_model_avatar. Once no part is left pending, the callback stored by
 * SetCallbackFinishedChangeModelAll runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Geo.Common;

public class CharacterModelController
{
	const string PATH_CHARA = "Chara";
	const string PATH_CHARA_OFFSET = "Chara/CHARA_OFFSET";
	const string PATH_MESHES_ROOT = "Chara/mesh_Root/";

	/// <summary>
	/// The defaults are kept so that is_default_model can compare against them and a request can
	/// revert the other parts.
	/// </summary>
	byte default_model_id_face;
	byte default_model_id_hair;
	int default_model_id_head;
	int default_model_id_tops;
	int default_model_id_bottoms;

	/// <summary>
	/// These are the IDs currently asked for per part; change_model and Init update them before the
	/// structure has finished.
	/// </summary>
	int model_id_head;
	int model_id_tops;
	int model_id_bottoms;

	/// <summary>
	/// This is an index into CharacterAnimationController's cached clip list, played once at the
	/// end of Init.
	/// </summary>
	int motion_index;

	GameObject	prefab_pc_bone = null;							//キャラクターモデルのプレハブ

	CharacterModelStructure		character_model_structure = null;		//モデル差し替え管理クラス
	CharacterAnimationController character_animation_controller = null;
	

	/// <summary>
	/// Each value is true while a change for that part waits for its completion report; only these
	/// three parts have keys.
	/// </summary>
	Dictionary<GameParameter.AvatarType, bool> dict_is_requesting_change_model;
	Action callback_finished_change_model_all;

	//_default_model_id_* はデフォルトの服IDを取得したい時に使います
	public CharacterModelController( GameObject _prefab_pc_bone, byte _default_model_id_face, byte _default_model_id_hair, int _default_model_id_head, int _default_model_id_tops, int _default_model_id_bottoms, int _motion_index )
	{
		prefab_pc_bone = _prefab_pc_bone;

		default_model_id_face = _default_model_id_face;
		default_model_id_hair = _default_model_id_hair;
		default_model_id_head = _default_model_id_head;
		default_model_id_tops = _default_model_id_tops;
		default_model_id_bottoms = _default_model_id_bottoms;

		motion_index = _motion_index;

		//取ってくるだけだのでここで取ってくる
		Transform transform_chara = prefab_pc_bone.transform.FindChild( PATH_CHARA );
		// The "Chara" child must carry a CharacterAnimationController, because play_animation
		// calls it without a null check.
		character_animation_controller = transform_chara.gameObject.GetComponent<CharacterAnimationController>();
		
		character_model_structure = new CharacterModelStructure();
		
		dict_is_requesting_change_model = new Dictionary<GameParameter.AvatarType, bool>();
		dict_is_requesting_change_model.Add( GameParameter.AvatarType.Head, false );
		dict_is_requesting_change_model.Add( GameParameter.AvatarType.Tops, false );
		dict_is_requesting_change_model.Add( GameParameter.AvatarType.Bottoms, false );
	}

	//初期化
	public void Init()
	{
		// The handler is registered before any ChangeAvatarEquip call below, so that completions
		// of the initial changes reach it.
		character_model_structure.SetOnFinishChangingAvatar( on_finish_changing_model_avatar );
		character_model_structure.SetAsignedLayer( Layer.Type.Player_Equip_Lighting );
		
		//スケルトン構造の作成
		Transform root_trans									= prefab_pc_bone.transform.FindChild( PATH_CHARA_OFFSET );
		// The bones under CHARA_OFFSET are flattened into an array in the dictionary's value order
		// and handed to the structure together with the mesh root.
		Dictionary<string , Transform> dict_bones			= PlayerControllerUtilities.GenerateBonesDictionary( root_trans );
		Transform tag_attach_trans = prefab_pc_bone.transform.FindChild( PATH_MESHES_ROOT );

		character_model_structure.AttachTarget(
			get_bones_array(	dict_bones ),
			tag_attach_trans
		);
		
		//初期アバターの登録
		byte default_face         = default_model_id_face;
		byte default_hair         = default_model_id_hair;
		
		//これらを渡されたIDから変更する
		character_model_structure.SetDefaultAvatar( default_face, default_hair );
		// Head is only recorded here; no head equip change is requested in Init.
		model_id_head = default_model_id_head;
		model_id_tops = default_model_id_tops;
		model_id_bottoms = default_model_id_bottoms;
		
		//変更(下層の設定)
		character_model_structure.ChangeAvatarEquip( GameParameter.AvatarType.Tops, model_id_tops );
		
		character_model_structure.ChangeAvatarEquip( GameParameter.AvatarType.Bottoms, model_id_bottoms );

		// The model stays hidden until a caller passes true to SetVisibleModel.
		SetVisibleModel( false );

		play_animation( motion_index );
	}

	/// <summary>
	/// 保持しているリソースの解放
	/// </summary>
	public void ReleaseResources()
	{
		character_model_structure.ReleaseAvatarEquipResources();
	}

	public void SetVisibleModel( bool _is_visible )
	{
		character_model_structure.SetVisible( _is_visible );
	}

	public bool IsRequestingChangeModel()
	{
		// Returns true as soon as any part is pending, and false when all three flags are clear.
		foreach( KeyValuePair<GameParameter.AvatarType, bool> pair in dict_is_requesting_change_model )
		{
			if( pair.Value )
			{
				return true;
			}
		}
		
		return false;
	}

	// _item_id の保持アバターのみモデルを変更する
	public void RequestChangeModelTargetAvatarOnly( int _item_id )
	{
		// An unknown item ID is ignored; int.Parse below throws FormatException if ModelID is not
		// an integer string.
		ItemMasterData item_master_data = Singleton<ItemMasterDataManager>.Instance.Find( _item_id );
		if( item_master_data == null )
		{
			return;
		}

		GameParameter.AvatarType avatar_type = item_master_data.AvatarTypeID;
		int model_id = int.Parse( item_master_data.ModelID );
		
		// For example, with tops at its default, bottoms at 5 and the defaults differing from 5, a
		// head item with model 12 first reverts bottoms to its default and then sets head to 12,
		// so only the requested part shows a non-default model.
		switch( avatar_type )
		{
			case GameParameter.AvatarType.Head:
			{
				//他の部位がデフォルトでなければまずデフォルトに戻す
				if( false == is_default_model( GameParameter.AvatarType.Tops ) )
				{
					change_model( GameParameter.AvatarType.Tops, default_model_id_tops );
				}

				if( false == is_default_model( GameParameter.AvatarType.Bottoms ) )
				{
					change_model( GameParameter.AvatarType.Bottoms, default_model_id_bottoms );
				}

				change_model( GameParameter.AvatarType.Head, model_id );
				break;
			}
			case GameParameter.AvatarType.Tops:
			{
				if( false == is_default_model( GameParameter.AvatarType.Head ) )
				{
					change_model( GameParameter.AvatarType.Head, default_model_id_head );
				}

				if( false == is_default_model( GameParameter.AvatarType.Bottoms ) )
				{
					change_model( GameParameter.AvatarType.Bottoms, default_model_id_bottoms );
				}

				change_model( GameParameter.AvatarType.Tops, model_id );
				break;
			}
			case GameParameter.AvatarType.Bottoms:
			{
				if( false == is_default_model( GameParameter.AvatarType.Head ) )
				{
					change_model( GameParameter.AvatarType.Head, default_model_id_head );
				}

				if( false == is_default_model( GameParameter.AvatarType.Tops ) )
				{
					change_model( GameParameter.AvatarType.Tops, default_model_id_tops );
				}

				change_model( GameParameter.AvatarType.Bottoms, model_id );
				break;
			}
			// Other avatar types change nothing.
			default: break;
		}
	}

	public void SetCallbackFinishedChangeModelAll( Action _action )
	{
		callback_finished_change_model_all = _action;
	}

	private void change_model( GameParameter.AvatarType _avatar_type, int _model_id )
	{
		// While a part is still pending, a new request for it is dropped entirely, and its model
		// ID is left unchanged.
		if( dict_is_requesting_change_model[_avatar_type] )
		{
			return;
		}

		switch( _avatar_type )
		{
			case GameParameter.AvatarType.Head :
			{
				model_id_head = _model_id;

				// Model 0 means no cap: the cap equip is removed and no pending flag is set, so no
				// completion is awaited for it.
				if( 0 == _model_id )
				{
					character_model_structure.RemoveAvatarEquip( GameParameter.EquipPartsType.Cap );
				}
				else
				{
					character_model_structure.ChangeAvatarEquip( GameParameter.AvatarType.Head, model_id_head );
					dict_is_requesting_change_model[GameParameter.AvatarType.Head] = true;
				}
				break;
			}
			case GameParameter.AvatarType.Tops :
			{
				model_id_tops = _model_id;
				
				character_model_structure.ChangeAvatarEquip( GameParameter.AvatarType.Tops, model_id_tops );
				
				dict_is_requesting_change_model[GameParameter.AvatarType.Tops] = true;
				break;
			}
			case GameParameter.AvatarType.Bottoms :
			{		
				model_id_bottoms = _model_id;
				
				//変更(下層の設定)
				character_model_structure.ChangeAvatarEquip( GameParameter.AvatarType.Bottoms, model_id_bottoms );
				
				dict_is_requesting_change_model[GameParameter.AvatarType.Bottoms] = true;
				break;
			}
			default: break;
		}
	}

	/// <summary>
	/// Compares the current ID with the default; any other avatar type counts as non-default.
	/// </summary>
	private bool is_default_model( GameParameter.AvatarType _avatar_type )
	{
		switch( _avatar_type )
		{
			case GameParameter.AvatarType.Head : return model_id_head == default_model_id_head;
			case GameParameter.AvatarType.Tops : return model_id_tops == default_model_id_tops;
			case GameParameter.AvatarType.Bottoms : return model_id_bottoms == default_model_id_bottoms;
			default : return false;
		}
	}

	/// <summary>
	/// For example, with head and tops pending, a head report leaves tops true and nothing fires;
	/// the following tops report clears the last flag and the all-finished callback runs.
	/// </summary>
	void on_finish_changing_model_avatar( GameParameter.AvatarType _avatar_type)
	{
		dict_is_requesting_change_model[_avatar_type] = false;

		if( false == IsRequestingChangeModel()
			&& null != callback_finished_change_model_all )
		{
			callback_finished_change_model_all();
		}
	}

	void play_animation( int _animation_index )
	{
		// Stopping first makes Play start the clip over when something is already playing.
		if( character_animation_controller.IsPlaying() )
		{
			character_animation_controller.Stop();
		}
		character_animation_controller.Play( _animation_index );
	}

	private Transform[] get_bones_array( Dictionary<string, Transform> _dict_bones )
	{
		// The array length equals the bone count; the order follows the dictionary's enumeration.
		Transform[] bones = new Transform[_dict_bones.Values.Count];
		_dict_bones.Values.CopyTo( bones, 0 );
		return bones;
	}
}
