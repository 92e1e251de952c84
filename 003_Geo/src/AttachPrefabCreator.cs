/*
 * Instantiates the inspector-assigned prefab as a child of this component's transform and returns
 * a requested component from the new instance. Local position is reset to zero and scale to one.
 * The static overload first finds the creator component on a given GameObject and then delegates.
 */
using UnityEngine;

public class AttachPrefabCreator : MonoBehaviour
{
	[SerializeField]
	GameObject prefab;

	public T InstantiatePrefab<T>( ) where T : Component
	{
		GameObject _gobj_prefab = GameObject.Instantiate( prefab );
		T _gobj = _gobj_prefab.GetComponent<T>();

		// If the prefab lacks T, the new instance is destroyed and null returned, so no orphan
		// object remains.
		if( null == _gobj ) {
			Object.Destroy( _gobj_prefab );
			return null;
		}
	
		_gobj_prefab.transform.SetParent( transform, false );	// transformを直下に済ます
		_gobj_prefab.transform.localPosition = Vector3.zero;	// 位置を調整する
		_gobj_prefab.transform.localScale = Vector3.one;		// サイズを調整する

		return _gobj;
	}

	public static T InstantiatePrefab<T>( GameObject _creator_object ) where T : Component
	{
		// A null object and an object without a creator both yield null.
		if( null == _creator_object ) {
			return null;
		}

		AttachPrefabCreator creator = _creator_object.GetComponent<AttachPrefabCreator>();
		if( null == creator ) {
			return null;
		}
		return creator.InstantiatePrefab<T>();
	}
}
