/*
 * Loads one prefab per MinimapResourceType from Prefabs/ asynchronously and keeps the
 * ResourceHolder for each. The constructor lists the types by casting 0 to count-1, so the enum
 * values must run consecutively from zero. isLoadEnd is true only once a holder has arrived for
 * every listed type. FindPrefab returns null until that type's holder exists, and ReleaseResouce
 * disposes all holders.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinimapResourceHolder
{
	const string ROOT_PATH = "Prefabs/";

	readonly List<MinimapResourceType> resource_type_list;
	Dictionary<MinimapResourceType, ResourceHolder> resouce_dictionary = new Dictionary<MinimapResourceType, ResourceHolder>();

	public MinimapResourceHolder()
	{
		int type_count = System.Enum.GetValues( typeof( MinimapResourceType ) ).Length;
		resource_type_list = new List<MinimapResourceType>();
		for( int i=0; i<type_count; ++i ) {
			resource_type_list.Add( (MinimapResourceType)i );
		}
	}
	public bool isLoadEnd {
		get {
			foreach( MinimapResourceType _type in resource_type_list ) {
				if( false == resouce_dictionary.ContainsKey( _type ) ) {
					return false;
				}
			}
			return true;
		}
	}
	public GameObject FindPrefab( MinimapResourceType _resource_type )
	{
		ResourceHolder resouce;
		if( false == resouce_dictionary.TryGetValue( _resource_type, out resouce ) ) {
			return null;
		}
		return resouce.GetResource<GameObject>();
	}
	public void LoadResouce()
	{
		// Clearing first makes isLoadEnd false until every new load has answered.
		resouce_dictionary.Clear();

		foreach ( MinimapResourceType _type in resource_type_list ) {
			string path = ROOT_PATH + get_name( _type );

			Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>( path, (int)_type, on_callback_load_resouce, ResourceManager.ResourceLocation.Auto );
		}
	}
	void on_callback_load_resouce( ResourceHolder _resource_holder, int _kickback_id )
	{
		MinimapResourceType resource_type = (MinimapResourceType)_kickback_id;
		// A repeated answer for the same type keeps the first holder.
		if ( resouce_dictionary.ContainsKey( resource_type ) ) {
			return;
		}
		resouce_dictionary.Add( (MinimapResourceType)_kickback_id, _resource_holder );
	}
	public void ReleaseResouce()
	{
		if( null == resouce_dictionary ) {
			return;
		}

		foreach ( ResourceHolder holder in resouce_dictionary.Values ) {
			holder.Dispose();
		}
		resouce_dictionary.Clear();
	}

	string get_name( MinimapResourceType _type )
	{
		switch( _type ) {
		case MinimapResourceType.PlayerIcon:	return "MinimapPlayer";
		case MinimapResourceType.EnemyIcon:		return "MinimapEnemy";
		case MinimapResourceType.AreaIcon:		return "MinimapArea";
		}
		return string.Empty;
	}
}
