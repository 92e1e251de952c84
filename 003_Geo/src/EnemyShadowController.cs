/*
 * Keeps a blob shadow under an enemy, using an object taken from the ShadowManager singleton.
 * Update creates the shadow lazily and retries each frame until the manager exists and hands one
 * out. It then places the shadow below the enemy, using the distance given by OnGroundCheck. A
 * visible Update resets that distance to zero, so OnGroundCheck must run before Update every
 * frame. SetVisible overrides all of this and may be called before the shadow exists.
 */
using UnityEngine;

using Shadow;

public class EnemyShadowController {
	private const float SHADOW_DRAWING_EXTENT_Y = 1000.0f;
	private const float REVISION_SHADOW_POSITION_Y = 1.0f;
	private const float SHADOW_SCALE_SIZE_S = 5.0f;
	private const float SHADOW_SCALE_SIZE_M = 10.0f;
	private const float SHADOW_SCALE_SIZE_L = 20.0f;
	private const float SHADOW_SCALE_KUBERA_X = 30.0f;
	private const float SHADOW_SCALE_KUBERA_Z = 60.0f;

	private GameObject shadow_object;
	private EnemyController target_enemy;
	private float current_distance;
	private bool is_visible = true;

	public EnemyShadowController( EnemyController _target_enemy ) {
		shadow_object = null;
		target_enemy = _target_enemy;
		current_distance = 0.0f;
	}

	public void Update() {
		if( null == shadow_object ){
			if( false == setup_shadow() ){
				return;
			}
		}

		// While hidden, the distance is not cleared, so the last reported value carries into the
		// next visible frame.
		if( false == is_visible ) {
			return;
		}

		// 表示範囲のチェック
		bool draw_check = (current_distance <= SHADOW_DRAWING_EXTENT_Y);
		
		// 表示・非表示の切り替え
		if( draw_check != shadow_object.activeSelf ){
			shadow_object.SetActive( draw_check );
		}
		
		// 表示していれば、更新
		if( draw_check ) {
			// シャドウ位置の更新
			Vector3 now_position = target_enemy.transform.position;
			
			// Places the shadow the reported distance below the enemy, then raises it by 1: an
			// enemy at Y 50 with distance 48 gets a shadow at Y 3.
			now_position.y += ( REVISION_SHADOW_POSITION_Y - current_distance );
			
			// Set in world space every frame, which overrides the local zero position given at
			// setup.
			shadow_object.transform.position = now_position;
		}
		
		// 距離をクリア
		current_distance = 0.0f;
	}

	public void OnGroundCheck( float _distance ) {
		current_distance = _distance;
	}

	private bool setup_shadow() {

		// デコシャドウマネージャがあるか
		if( false == SingletonDeletableMonoBehaviour<ShadowManager>.IsEntityInstance ){
			return false;
		}

		// デコ用のシャドウオブジェクトを作成
		shadow_object = SingletonDeletableMonoBehaviour<ShadowManager>.Instance.CreateShadow();

		// シャドウオブジェクトを作れなかったら、終了する
		if( null == shadow_object ){
			return false;
		}

		// シャドウオブジェクトの位置を初期化し、親子付けを行う
		shadow_object.transform.SetParent( target_enemy.gameObject.transform, true );

		// 親子付け後のローカルのvector
		shadow_object.transform.localPosition 	= Vector3.zero;
		shadow_object.transform.localRotation 	= Quaternion.identity;
		shadow_object.transform.localScale 		= calc_scale( target_enemy.masterId );

		// マネージャーの設定などを受けるため強制更新
		shadow_object.SetActive( is_visible );

		return true;
	}

	private Vector3 calc_scale( EnemyID _enemy_id ) {
		Vector3 result = Vector3.one;

		Geo.Common.Enemy.EnemySize 	size = _enemy_id.size;
		int kind = _enemy_id.GetSpecies();

		switch( size ) {
		case Geo.Common.Enemy.EnemySize.Small:
			result = new Vector3( SHADOW_SCALE_SIZE_S, 1.0f, SHADOW_SCALE_SIZE_S );
			break;
		case Geo.Common.Enemy.EnemySize.Medium:
			result = new Vector3( SHADOW_SCALE_SIZE_M, 1.0f, SHADOW_SCALE_SIZE_M );
			break;
		case Geo.Common.Enemy.EnemySize.Large:
			result = new Vector3( SHADOW_SCALE_SIZE_L, 1.0f, SHADOW_SCALE_SIZE_L );
			break;
		case Geo.Common.Enemy.EnemySize.ExtraLarge:
			// Only species 4001 gets a size here, stretched 30 by 60; other ExtraLarge enemies
			// keep the unit scale.
			if( kind == 4001 ) {
				result = new Vector3( SHADOW_SCALE_KUBERA_X, 1.0f, SHADOW_SCALE_KUBERA_Z );
			}
			break;
		default:
			break;
		}

		return result;
	}

	public void SetVisible( bool _is_visible ){
		is_visible = _is_visible;
		if( null == shadow_object )
			return;

		shadow_object.SetActive( _is_visible );
	}
}
