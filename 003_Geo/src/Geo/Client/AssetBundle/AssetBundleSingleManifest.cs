/*
 * Downloads the platform's manifest bundle, loads the AssetBundleManifest asset from it and copies
 * every bundle's dependency list into a dictionary. The bundle's URL is the base URL plus the
 * platform name. The bundle is then unloaded together with all its objects, so later lookups rely
 * only on the copied table. Until a load succeeds the table is empty, IsReady is false, and every
 * name looks unknown.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Geo.Client.AssetBundle
{
	/// <summary>
	/// Unityで出力されるAssetBundleのビルド時に作成されるマニフェストファイルクラス。
	/// AssetBundleが依存しているAssetBundleの一覧を保持する。
	/// 
	/// ちなみにどんなAssetBundleがあるのか、という情報を持っているが、「最新」かは不明です。
	/// </summary>
	public class AssetBundleSingleManifest
	{
		#region fields

		private bool is_loaded;
		private Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();
		
		#endregion


		/// <summary>
		/// Shared error instances, reused for each failed load.
		/// </summary>
		private static readonly ErrorInfo
			ERROR_NULL_ASSET_BUNDLE = new ErrorInfo(ErrorCode.AssetBundleCantReadManifest,
			"Can't get asset bundle"),
			ERROR_NULL_MANIFEST = new ErrorInfo(ErrorCode.AssetBundleCantReadManifest,
			"Can't get asset bundle manifest"),
			ERROR_READ_MANIFEST = new ErrorInfo(ErrorCode.AssetBundleCantReadManifest,
			"Can't read asset bundle manifest");

		public bool IsReady
		{
			get { return is_loaded; }
		}

		/// <summary>
		/// 最新の単一AssetBundleマニフェストを読み込む
		/// </summary>
		public AsyncLoadOperation RequestLoad()
		{
			var load_object = new AsyncLoadObject();
			var load_operation = new AsyncLoadOperation(load_object);
			SysManager.AddFiber( load_coroutine(load_object) );
			return load_operation;
		}


		IEnumerator load_coroutine( AsyncLoadObject _load_object )
		{
			var _download_operation = begin_download();

			// Progress of the HTTP request is forwarded each frame until the request finishes.
			while(_download_operation.MoveNext())
			{
				_load_object.OnProgressUpdate(_download_operation.Progress);
				yield return null;
			}

			if(null != _download_operation.Error)
			{
				_load_object.OnError(_download_operation.Error);
				yield break;
			}

			var _asset_bundle = _download_operation.Content as UnityEngine.AssetBundle;
			if(null == _asset_bundle)
			{
				_load_object.OnError(ERROR_NULL_ASSET_BUNDLE);
				yield break;
			}

			AssetBundleRequest _manifest_operation = _asset_bundle.LoadAssetAsync<AssetBundleManifest>(
					AssetBundleSettings.ASSET_BUNDLE_SINGLE_MANIFEST_NAME);

			while (!_manifest_operation.isDone)
			{
				yield return null;
			}

			var _manifest = _manifest_operation.asset as AssetBundleManifest;
			if(null == _manifest)
			{
				_load_object.OnError(ERROR_NULL_MANIFEST);
				yield break;
			}

			if (!read(_manifest))
			{
				_load_object.OnError(ERROR_READ_MANIFEST);
			}

			// このAssetBundleは保持しなくていい module:uGUIのデフォルトシェーダがこの中に入り込みます。
			_asset_bundle.Unload(true);

			_load_object.OnSuccess(null);
		}

		public bool IsAssetBundleName(string _asset_bundle_name)
		{
			return dependencies.ContainsKey(_asset_bundle_name);
		}

		/// <summary>
		/// Returns a copy of the key set, so callers cannot change the table through it.
		/// </summary>
		public string [] GetAllAssetBundleNames()
		{
			string[] rst = new string[dependencies.Keys.Count]; 
			dependencies.Keys.CopyTo(rst, 0);
			return rst;
		}

		public string [] GetAssetBundleDependencies(string _asset_bundle_name)
		{
			if(IsAssetBundleName(_asset_bundle_name))
			{
				return dependencies[_asset_bundle_name];
			}

			return null;
		}

		/// <summary>
		/// マニフェスト情報を読み込む
		/// </summary>
		private bool read(AssetBundleManifest _manifest)
		{
			dependencies.Clear();

			// GetAllDependencies lists both direct and indirect dependencies, so each entry
			// already covers the whole chain. Clearing first makes a reload replace the previous
			// table.
			var _bundles = _manifest.GetAllAssetBundles();
			foreach (var _name in _bundles)
			{
				var _dependencies = _manifest.GetAllDependencies(_name);
				dependencies.Add(_name, _dependencies);
			}

			is_loaded = true;
			return is_loaded;
		}

		private enum DownloadState
		{
			None,
			AssetBundleDownloading,
			ManifestLoading,
		}

		private HttpLoadOperation begin_download()
		{
			// The manifest bundle is named after the platform, so on Android the request ends in
			// "Android".
			var _url = AssetBundleManager.GenerateUrl(AssetBundleSettings.GetPlatformName());
			return SingletonMonoBehaviour<HttpManager>.Instance.RequestGet( _url,
					HttpManager.ContentType.AssetBundle);
		}

		private void dispose_manifest()
		{
			dependencies.Clear();
		}
	}
}
