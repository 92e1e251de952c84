/*
 * Builds a HitVolumeContainer on first request from every HitVolumeBase under this object,
 * inactive ones included. Each volume is bound to a bone found under the parent that was captured
 * in Awake.
 */
using UnityEngine;

/// <summary>
/// 当たり判定ボリュームの生成. 敵のプレハブの子に置かれ、生成時の親(敵本体)のボーンを
/// 追従先として子の HitVolumeBase を HitVolumeContainer にまとめる.
/// </summary>
public class HitVolumeCreator : MonoBehaviour
{
	private Transform owner_root = null;
	private HitVolumeContainer container = null;

	void Awake()
	{
		owner_root = transform.parent;
	}

	/// <summary>
	/// ボリューム群を取得する. 追従先がまだ無い時は false.
	/// </summary>
	public bool TryGetHitVolume( ref HitVolumeContainer _container )
	{
		// The container is built once and reused. With no parent the method returns false and
		// leaves _container unchanged.
		if( null == container ) {
			if( null == owner_root ) {
				return false;
			}
			container = create_container();
		}
		_container = container;
		return true;
	}

	private HitVolumeContainer create_container()
	{
		HitVolumeContainer new_container = new HitVolumeContainer();
		HitVolumeBase[] volumes = GetComponentsInChildren<HitVolumeBase>( true );
		for( int i = 0; i < volumes.Length; ++i ) {
			string bone_name = volumes[i].hitVolumeParam.boneName;
			// An empty bone name binds the volume to the parent itself.
			Transform bone = string.IsNullOrEmpty( bone_name ) ? owner_root : owner_root.FindChildTransformRecursive( bone_name );
			new_container.Add( volumes[i], bone );
		}
		return new_container;
	}
}
