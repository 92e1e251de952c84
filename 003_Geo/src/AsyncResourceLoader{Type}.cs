/*
 * Loads an asset of type Type from Unity's Resources within the AsyncLoaderBase cycle:
 * begin_load_async starts Resources.LoadAsync, update_progress copies its progress, and once it is
 * done the asset is registered in ResourceCache with no bundle holder and wrapped in a
 * ResourceHolder.
 */
using UnityEngine;


/// <summary>
///	リソース読み込みローダー.
///	UnityResource用.
/// </summary>
public class AsyncResourceLoader<Type> : AsyncLoaderBase<int> where Type : UnityEngine.Object
{
	private ResourceRequest req_resource;

	//--------------------------------------
	//	constructor
	//--------------------------------------
	public AsyncResourceLoader(string _path, int _kickback_id, System.Action<ResourceHolder, int> _callback)
		: base(_path, _kickback_id, _callback)
	{}



	//--------------------------------------
	//	override methods
	//--------------------------------------
	protected override void begin_load_async()
	{
		req_resource = Resources.LoadAsync<Type>(path);
	}

	protected override void update_progress()
	{
		progress = req_resource.progress;
	}

	protected override bool is_end_load_async()
	{
		return req_resource.isDone;
	}


	protected override ResourceHolder get_loaded_object()
	{
		// A missing asset, or one that is not of type Type, gives null.
		Type _data = req_resource.asset as Type;
		if(null == _data)
		{
			return null;
		}
		ResourceCache _cache = ResourceCache.Register(path, _data, null);
		return new ResourceHolder(path, _cache);
	}
}
