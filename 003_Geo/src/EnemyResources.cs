/*
 * Builds resource path strings for enemy models and animations from an EnemyID's size and model
 * number. create_enemy_path forms names such as "Enm_S_007" from a short size prefix and a
 * three-digit padded id, and the public finders wrap that name into prefab or animation paths.
 * EnemyIDToResourceName uses the size enum's own name instead. A null id gets an empty path or a
 * fixed name rather than an exception.
 */
using UnityEngine;

public class EnemyResources {
	private const string enemy_initial_signature = "Enm_";
	private const string size_s = "S_";
	private const string size_m = "M_";
	private const string size_l = "L_";
	private const string size_ll = "LL_";
	private const string path_model_prefab = "/Prefabs/";
	private const string path_enemy_animation_prefab = "Animation/Prefab/Enm";

	public static string pathEnemyAnimRoot = "Animation";
	public const string pathAnimMV = "MV";
	public const string pathAnimChara = "Chara";
	public const string pathAddedMoveAnimation = "MV_";

	private static string INVALID_ENEMY_RESOURCE_NAME = "Enm_E_000";

	public enum AnimationAttribute {
		Chara = 0,
		Move = 1
	}

	private const int model_id_pad_length = 3;
	private const char pad_char = '0';

	private static string create_enemy_path( EnemyID _enemyId ){
		string path_size = string.Empty;
		switch( _enemyId.size ){
		case Geo.Common.Enemy.EnemySize.Small:
			path_size = size_s;
			break;
		case Geo.Common.Enemy.EnemySize.Medium:
			path_size = size_m;
			break;
		case Geo.Common.Enemy.EnemySize.Large:
			path_size = size_l;
			break;
		case Geo.Common.Enemy.EnemySize.ExtraLarge:
			path_size = size_ll;
			break;
		// An unlisted size adds no size segment, giving names like "Enm_007".
		default:
			break;
		}
		// PadLeft only pads: model 7 becomes "007", while 1234 stays "1234".
		return enemy_initial_signature + path_size + _enemyId.modelId.ToString().PadLeft( model_id_pad_length, pad_char );
	}

	public static string FindModelPathFromEnemyId( EnemyID _enemyId  ) {

		if( null == _enemyId )
			return string.Empty;

		string path_name = create_enemy_path( _enemyId );
		// The folder and the prefab share one name; for example, Medium model 12 gives
		// "Enm_M_012/Prefabs/Enm_M_012".
		return path_name + path_model_prefab + path_name;
	}

	public static string FindAnimationPathFromEnemyId( EnemyID _enemyId ){
		if( null == _enemyId )
			return string.Empty;
		
		return create_enemy_path( _enemyId );
	}

	public static string EnemyIDToAnimClipsPrefabPath( EnemyID _enemy_id ) {
		string res_name = "Enm_S_000";
		if( null != _enemy_id ) {
			res_name = EnemyIDToResourceName( _enemy_id );
		}

		// A null id yields "Animation/Prefab/Enm/Enm_S_000_anim".
		return path_enemy_animation_prefab + "/" + res_name + "_anim";
	}

	public static string EnemyIDToResourceName( EnemyID _enemy_id ) {
		if( _enemy_id == null ) {
			return INVALID_ENEMY_RESOURCE_NAME;
		}

		string size = _enemy_id.size.ToString();
		string id = _enemy_id.modelId.ToString( "D3" );
		// The size segment is the full enum name, so Small model 5 gives "Enm_Small_005".
		return enemy_initial_signature + size + "_" + id;
	}

	public static string EnemyCharaPathfromAttribute( AnimationAttribute _attr ) {
		switch (_attr) {
			case AnimationAttribute.Chara:
				return pathAnimChara;
			case AnimationAttribute.Move:
				return pathAnimMV;
		}
		// Reached only for values outside the enum, which fall back to the Chara folder.
		return pathAnimChara;
	}
}
