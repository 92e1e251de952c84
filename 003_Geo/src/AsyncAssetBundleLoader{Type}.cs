/*
 * Loads an asset out of an AssetBundle within the AsyncLoaderBase polling cycle. begin_load_async
 * starts AssetBundleResourceLoader, which derives the bundle name from the resource path, loads
 * the bundle through AssetBundleManager and then the asset from it, in fibers run by SysManager.
 * Progress, errors and success go to an AsyncLoadObject behind the returned operation. The outer
 * loader polls that operation until it is done and wraps its ResourceCache content in a
 * ResourceHolder, or returns null on error.
 */
using UnityEngine;
using System.Collections;
using Geo.Client.AssetBundle;


/// <summary>
///	AssetBundle読み込みロード.
/// </summary>
public class AsyncAssetBundleLoader<Type> : AsyncLoaderBase<int> where Type : UnityEngine.Object
{
	private AsyncLoadOperation load_operation;

	//--------------------------------------
	//	constructor
	//--------------------------------------
	public AsyncAssetBundleLoader(string _path, int _kickback_id, System.Action<ResourceHolder, int> _callback)
		: base(_path, _kickback_id, _callback)
	{}



	//--------------------------------------
	//	override methods
	//--------------------------------------
	protected override void begin_load_async()
	{
		load_operation = AssetBundleResourceLoader.Load(path);
	}

	protected override void update_progress()
	{}

	protected override bool is_end_load_async()
	{
		// With no operation the load counts as finished, and get_loaded_object then returns null.
		if (load_operation == null)
		{
			return true;
		}
		
		return load_operation.IsDone;
	}


	protected override ResourceHolder get_loaded_object()
	{
		if (load_operation == null)
		{
			return null;
		}

		// Any error gives null instead of a holder.
		if (load_operation.Error != null)
		{
			return null;
		}

		// as leaves _cache null when the content is not a ResourceCache.
		ResourceCache _cache = load_operation.Content as ResourceCache;

		return new ResourceHolder(path, _cache);
	}


	/// <summary>
	///	リソースパスからAssetBundleを取得してロードを行います。
	/// </summary>
	class AssetBundleResourceLoader
	{
		private string resource_path;
		private AssetBundleHolder asset_bundle_holder;

		private AsyncLoadObject load_object;	//	このオブジェクト内でAssetBundleHolderのリファレンスと読み込んだアセットをキャッシュする
		/// <summary>
		/// Built around load_object and handed back by Load.
		/// </summary>
		private AsyncLoadOperation load_operation;

		//----------------------------------
		//	costructor
		//----------------------------------
		public AssetBundleResourceLoader( string _resource_path)
		{
			resource_path = _resource_path;

			load_object = new AsyncLoadObject();
			load_operation = new AsyncLoadOperation(load_object);

			// Loading starts in the constructor, so start_load can report a bad path through
			// OnError before Load even returns the operation.
			start_load();
		}

		public static AsyncLoadOperation Load(string _resource_path)
		{
			AssetBundleResourceLoader _loader = new AssetBundleResourceLoader(_resource_path);

			return _loader.load_operation;
		}

		//----------------------------------
		//	private methods
		//----------------------------------
		/// <summary>
		///	AssetBundle読み込み開始.
		/// </summary>
		private void start_load()
		{
			// A null or empty path, or one that yields no bundle name, fails at once through
			// OnError.
			if(string.IsNullOrEmpty(resource_path))
			{
				load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleInvalidResourcePath, "Invalid resource path."));
				return;
			}

			string _asset_bundle_name = AssetBundleSettings.GenerateAssetBundleNameFromResourcePath(resource_path, true);
			if (string.IsNullOrEmpty(_asset_bundle_name))
			{
				load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleInvalidResourcePath, "Can't generate asset bundle name from resource path."));
				return;
			}

			start_load_asset_bundle(_asset_bundle_name);
		}

		/// <summary>
		///	AssetBundle取得.
		/// </summary>
		/// <param name="_asset_bundle_name"></param>
		private void start_load_asset_bundle(string _asset_bundle_name)
		{
			//	AssetBundle読み込み、リファレンスチェック
			AsyncLoadOperation _operation = AssetBundleManager.Instance.LoadAssetBundleAsync(_asset_bundle_name);
			SysManager.AddFiber(wait_load_asset_bundle(_operation));
		}
		private IEnumerator wait_load_asset_bundle(AsyncLoadOperation _operation)
		{
			// MoveNext is polled once per frame until it returns false.
			while (_operation.MoveNext())
			{
				yield return null;
			}

			if (_operation.Error != null)
			{
				load_object.OnError(_operation.Error);
				yield break;
			}

			// The bundle holder is kept in a field so it can be registered together with the asset
			// later.
			asset_bundle_holder = _operation.Content as AssetBundleHolder;
			start_load_resource(asset_bundle_holder);
		}

		/// <summary>
		///	AssetBundleから実際のリソースの読み込み
		/// </summary>
		/// <param name="_asset_bundle_holder"></param>
		private void start_load_resource(AssetBundleHolder _asset_bundle_holder)
		{
			AssetBundleRequest _request = _asset_bundle_holder.LoadAssetAsync(resource_path);
			SysManager.AddFiber(wait_load_resource(_request));
		}
		private IEnumerator wait_load_resource(AssetBundleRequest _request)
		{
			// Progress is forwarded every frame while the asset request runs.
			while (!_request.isDone)
			{
				load_object.OnProgressUpdate(_request.progress);
				yield return null;
			}

			UnityEngine.Object _asset = _request.asset;
			// A finished request with no asset is reported as AssetBundleResourceNotFound.
			if(null == _asset)
			{
				load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleResourceNotFound, string.Empty));
				yield break;
			}

			// The cache entry records the bundle holder together with the loaded asset.
			ResourceCache _resource_cache = ResourceCache.Register(resource_path, _asset, asset_bundle_holder);
			load_object.OnSuccess(_resource_cache);
		}
	}
}
