using UnityEngine;
using Geo.Common;

/// <summary>
/// ロックオン対象. 追従するボーンの位置に置かれ、ロックオン用レイヤーのコライダーを持つ.
/// </summary>
public class LockonTarget : MonoBehaviour
{
	/// <summary>
	/// ロックオン表示モード.
	/// </summary>
	public enum LockOnMode
	{
		Invisible,		// ロックオン不可.
		Visible,		// ロックオン可.
		Dot,			// ドット表示(ロックオン可).
		Standby,		// 出現待ち(ロックオン可).
	}

	/// <summary>
	/// 対象のオブジェクトID.
	/// </summary>
	public FieldObjectId objectId { get; private set; }

	/// <summary>
	/// 現在のモード.
	/// </summary>
	public LockOnMode lockOnMode { get; private set; }

	private Transform target_bone = null;
	private SphereCollider sphere_collider = null;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_object_id">対象のオブジェクトID.</param>
	/// <param name="_target_bone">追従するボーン(null なら自身の位置).</param>
	/// <param name="_radius">コライダーの半径.</param>
	/// <param name="_is_enemy">敵の対象かどうか(レイヤーの選択).</param>
	public void Initialize( FieldObjectId _object_id, Transform _target_bone, float _radius, bool _is_enemy )
	{
		objectId = _object_id;
		target_bone = _target_bone;
		lockOnMode = LockOnMode.Visible;

		Layer.SetToGameObject( gameObject, _is_enemy ? Layer.Type.EnemyLockonTarget : Layer.Type.PlayerLockonTarget );
		sphere_collider = gameObject.GetComponentWithAdd<SphereCollider>();
		sphere_collider.isTrigger = true;
		sphere_collider.radius = _radius;
		follow_bone();
	}

	/// <summary>
	/// モードを変更する.
	/// </summary>
	public void ChangeTargetMode( LockOnMode _mode )
	{
		lockOnMode = _mode;
	}

	/// <summary>
	/// 画面からのロックオン判定を受けないようにコライダーを無効にする.
	/// </summary>
	public void DisableCollider()
	{
		if( null != sphere_collider ) {
			sphere_collider.enabled = false;
		}
	}

	private void LateUpdate()
	{
		follow_bone();
	}

	private void follow_bone()
	{
		if( null != target_bone ) {
			transform.position = target_bone.position;
		}
	}
}
