/*
 * Keeps one cached holder per bundle name and loads that bundle together with its dependencies.
 * Creating a holder starts the work: a download request goes to AssetBundleDownloader and a fiber
 * waits for it. The manifest's dependency names are then turned into holders through the same
 * cache, and a second fiber waits until each of their load operations is done before reporting
 * success with this holder. Every caller of Load for a cached name receives the same operation
 * object. Disposal releases the dependency holders and unloads the bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Geo.Common;

namespace Geo.Client.AssetBundle
{
	public class AssetBundleHolder : ObjectCache
	{
		#region fields

		private string asset_bundle_name;
		private UnityEngine.AssetBundle asset_bundle;
		private AssetBundleHolder[] dependencies;
		private AsyncLoadObject load_object;
		private AsyncLoadOperation load_operation;

		#endregion


		#region constructor

		private AssetBundleHolder(string _asset_bundle_name)
		{
			asset_bundle_name = _asset_bundle_name;
			load_object = new AsyncLoadObject();
			load_operation = new AsyncLoadOperation(load_object);
			start_load();
		}

		#endregion


		#region public methods

		/// <summary>
		/// Shared by all holders and keyed by bundle name, so a dependency holder is the same
		/// object as a direct load of that bundle.
		/// </summary>
		static ObjectCacheManager<string, AssetBundleHolder>
		cache_manager = new ObjectCacheManager<string, AssetBundleHolder>();

		public static AsyncLoadOperation Load(string _asset_bundle_name)
		{
			var holder = get_holder_with_add(_asset_bundle_name);
			return holder.load_operation;
		}

		/// <summary>
		/// A new holder starts loading in its constructor, before it is registered in the cache.
		/// </summary>
		static AssetBundleHolder get_holder_with_add(string _asset_bundle_name)
		{
			if(cache_manager.Contains(_asset_bundle_name))
			{
				return cache_manager.GetCache(_asset_bundle_name);
			}

			var holder = new AssetBundleHolder(_asset_bundle_name);
			cache_manager.RegisterCache(_asset_bundle_name, holder);
			return holder;
		}

		public static void DebugPrint()
		{

		}

		public void Unload()
		{
			cache_manager.Release(asset_bundle_name);
		}

		/// <summary>
		/// Valid only after loading has succeeded, because asset_bundle is set by the download
		/// fiber. Names are normalized on both sides, so "Models/Pc/Body" matches a bundle entry
		/// "assets/assetbundleresources/models/pc/body.prefab".
		/// </summary>
		public AssetBundleRequest LoadAssetAsync(string resource_path)
		{
			string asset_name = AssetBundleSettings.GenerateAssetNameFromAssetPath(resource_path);
			if(string.IsNullOrEmpty( asset_name ) ) return null;

			string[] asset_names = asset_bundle.GetAllAssetNames();
			// With no matching entry, the first asset in the bundle is loaded; with several
			// matches, the last one wins.
			string target_asset_name = asset_names[0];
			for(int i = 0; i < asset_names.Length; ++i)
			{
				if(AssetBundleSettings.GenerateAssetNameFromAssetPath(asset_names[i]) == asset_name)
				{
					target_asset_name = asset_names[i];
				}
			}

			return asset_bundle.LoadAssetAsync(target_asset_name);
		}

		#endregion


		#region private methods

		/// <summary>
		/// 非同期で読込を開始する
		/// </summary>
		private void start_load()
		{
			if (string.IsNullOrEmpty(asset_bundle_name))
			{
				load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleUnknown,
						"Invalid AssetBundle name[" + asset_bundle_name + "]"));
				return;
			}
			
			start_download_asset_bundle();
		}

		private void start_download_asset_bundle()
		{
			var download_operation = AssetBundleDownloader.RequestLoad(asset_bundle_name, false);
			if (download_operation == null)
			{
				load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleUnknown,
					"Invalid AssetBundle name[" + asset_bundle_name + "]"));
				return;
			}

			SysManager.AddFiber(wait_download_asset_bundle(download_operation));
		}

		/// <summary>
		/// A failure is reported through load_object and leaves asset_bundle null.
		/// </summary>
		IEnumerator wait_download_asset_bundle(AsyncLoadOperation _download_operation)
		{
			while (_download_operation.MoveNext())
			{
				yield return null;
			}

			if (_download_operation.Error != null)
			{
				load_object.OnError(_download_operation.Error);
				yield break;
			}

			asset_bundle = _download_operation.Content as UnityEngine.AssetBundle;
			if (null == asset_bundle)
			{
				load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleUnknown,
						"Can't download AssetBundle[" + asset_bundle_name + "]"));
				yield break;
			}

			start_load_dependencies();
		}

		private void start_load_dependencies()
		{
			// The names come from the manifest table, which is empty until the manifest has
			// loaded. An unloaded manifest therefore makes every bundle look dependency-free, and
			// the holder succeeds at once.
			string[] _dependencies = Singleton<AssetBundleManager>.Instance.GetDependencies(asset_bundle_name);
			if (_dependencies == null || _dependencies.Length == 0)
			{
				load_object.OnSuccess(this);
				return;
			}

			dependencies = new AssetBundleHolder[_dependencies.Length];
			for (int i = 0; i < dependencies.Length; ++i)
			{
				dependencies[i] = AssetBundleHolder.get_holder_with_add(_dependencies[i]);
			}
			SysManager.AddFiber(wait_load_dependencies(dependencies));
		}

		/// <summary>
		/// Only IsDone is checked, so errors in dependencies are not passed on to this holder's
		/// result.
		/// </summary>
		IEnumerator wait_load_dependencies(AssetBundleHolder[] _dependencies)
		{
			while (true)
			{
				bool _is_done = true;
				for (int i = 0; i < _dependencies.Length; ++i)
				{
					if (!_dependencies[i].load_operation.IsDone)
					{
						_is_done = false;
					}
				}

				if (_is_done)
				{
					break;
				}
				yield return null;
			}

			load_object.OnSuccess(this);
		}

		private void on_canceled()
		{

		}
		#endregion

		#region Overrides of ObjectCache

		/// <summary>
		/// Each dependency name obtained in start_load_dependencies is released once here.
		/// Unload(false) frees the bundle data but leaves objects already loaded from it alive.
		/// </summary>
		protected override void on_dispose()
		{
			if (null != dependencies)
			{
				for (int i = 0; i < dependencies.Length; ++i)
				{
					cache_manager.Release(dependencies[i].asset_bundle_name);
					dependencies[i] = null;
				}
			}
			dependencies = null;

			if (!string.IsNullOrEmpty(asset_bundle_name))
			{
				AssetBundleDownloader.RemoveOperation(asset_bundle_name);
			}

			if (null != this.asset_bundle)
			{
				this.asset_bundle.Unload(false);
				this.asset_bundle = null;
			}
		}

		#endregion
	}
}
