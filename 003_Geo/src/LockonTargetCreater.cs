/*
 * Creates one child "lockon_target" object per stored LockonTargetParameter and gives each a
 * LockonTarget set up with the object id and that parameter's bone and radius. Parameters come
 * from the serialized list or from SetLockonParameter, which must run before InitalizeSetting for
 * them to be included. Each call creates a fresh set of children.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;

/// <summary>
/// ロックオン対象を生成する. 設定毎に子オブジェクトへ LockonTarget を作る.
/// </summary>
public class LockonTargetCreater : MonoBehaviour
{
	private const string TARGET_NAME = "lockon_target";

	/// <summary>
	/// 生成設定(敵はプレハブに設定済み).
	/// </summary>
	[SerializeField]
	private List<LockonTargetParameter> list_parameter = new List<LockonTargetParameter>();

	/// <summary>
	/// 生成設定を追加する.
	/// </summary>
	public void SetLockonParameter( LockonTargetParameter _param )
	{
		list_parameter.Add( _param );
	}

	/// <summary>
	/// 設定からロックオン対象を作る.
	/// </summary>
	/// <param name="_object_id">対象のオブジェクトID.</param>
	/// <param name="_is_register">生成した対象を LockonTargetManager に登録するかどうか.</param>
	/// <param name="_finish_create_callback">生成後に呼ばれる.</param>
	public void InitalizeSetting( FieldObjectId _object_id, bool _is_register, System.Action<LockonTarget[]> _finish_create_callback )
	{
		// An empty parameter list yields an empty array, and the callback still receives it.
		LockonTarget[] targets = new LockonTarget[ list_parameter.Count ];
		for( int i = 0; i < list_parameter.Count; ++i ) {
			LockonTargetParameter param = list_parameter[i];
			GameObject target_object = new GameObject( TARGET_NAME );
			// Passing false keeps the new object's zero local position, so it sits at this
			// object's origin.
			target_object.transform.SetParent( transform, false );

			LockonTarget target = target_object.AddComponent<LockonTarget>();
			// The last flag is true only when the object id's type is Enemy.
			target.Initialize( _object_id, param.TargetBone, param.Radius, _object_id.objectType == FieldObjectType.Enemy );
			targets[i] = target;

			if( _is_register ) {
				LockonTargetManager.AddTarget( target );
			}
		}

		if( null != _finish_create_callback ) {
			_finish_create_callback( targets );
		}
	}
}
