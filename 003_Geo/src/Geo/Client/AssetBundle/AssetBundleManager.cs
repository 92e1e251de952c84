/*
 * Single entry point that owns the version-info and manifest managers. It forwards bundle loads to
 * AssetBundleHolder and raw downloads to AssetBundleDownloader. Construction reads the local
 * version file right away. The two Download methods must finish before update checks,
 * IsAssetBundleResource and GetDependencies return anything useful, and isReady reports when both
 * have.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Geo.Client.AssetBundle
{
	/// <summary>
	/// AssetBundle読み込みマネージャ
	/// </summary>
	public class AssetBundleManager : Singleton<AssetBundleManager>
	{
		#region properties

		AssetBundleInfoManager info_manager = new AssetBundleInfoManager();
		AssetBundleSingleManifest single_manifest = new AssetBundleSingleManifest();

		#endregion


		#region constructor

		public AssetBundleManager()
		{
			info_manager.Initialize();
		}

		#endregion

		#region public methods

		public bool isReady
		{
			get
			{
				return
					info_manager.IsReady &&
					single_manifest.IsReady;
			}
		}

		/// <summary>
		/// Appends _path to the platform-specific base URL; for example, the version file is
		/// fetched via GenerateUrl("Info.txt").
		/// </summary>
		public static string GenerateUrl(string _path)
		{
			return AssetBundleSettings.ASSET_BUNDLE_URL + _path;
		}
		
		/// <summary>
		/// AssetBundleのバージョン情報ファイルの最新版をDLしてくる
		/// </summary>
		public AsyncLoadOperation DownloadAssetBundleInfo()
		{
			return info_manager.RequestLoad();
		}

		/// <summary>
		/// AssetBundleの一覧リストファイルの最新版をDLしてくる
		/// </summary>
		/// <returns></returns>
		public AsyncLoadOperation DownloadAssetBundleSingleManifest()
		{
			return single_manifest.RequestLoad();
		}

		/// <summary>
		/// 指定したAssetBundleのDL（sampleやDL機能用）
		/// </summary>
		/// <param name="_asset_bundle_name"></param>
		/// <returns></returns>
		public AsyncLoadOperation DownloadAssetBundle(string _asset_bundle_name)
		{
			// Passes true to the downloader, while AssetBundleHolder passes false for its loads.
			return AssetBundleDownloader.RequestLoad(_asset_bundle_name, true);
		}

		/// <summary>
		/// 指定されたパスのうち、アップデートが必要なバンドル名を取得する
		/// </summary>
		public string[] FindNeedUpdateAssetBundles(string[] _download_target_paths)
		{
			if (_download_target_paths == null || _download_target_paths.Length == 0)
			{
				return null;
			}

			string[] _update_asset_bundle_names = FindNeedUpdateAssetBundles();
			if (_update_asset_bundle_names == null || _update_asset_bundle_names.Length == 0)
			{
				return null;
			}

			List<string> _result = new List<string>(_update_asset_bundle_names.Length);

			// Each target is normalized like a bundle name (lowercase, no spaces, cut at the first
			// "."). The bundle names kept are those that start with it as plain text. Example:
			// "Models/Enemy" becomes "models/enemy" and keeps every update name beginning with
			// those characters. A name matched by two targets is added once per target, and no
			// match at all gives an empty array rather than null.
			for (int target_index = 0; target_index < _download_target_paths.Length; ++target_index)
			{
				string target_path = _download_target_paths[target_index];
				target_path = AssetBundleSettings.ConvertToAssetBundlePathFormat(target_path);
				// A target that normalizes to nothing, such as a path starting with ".", is
				// skipped rather than matching every name.
				if(string.IsNullOrEmpty(target_path))
				{
					continue;
				}

				for (int bundle_index = 0; bundle_index < _update_asset_bundle_names.Length; ++bundle_index)
				{
					string bundle_name = _update_asset_bundle_names[bundle_index];
					if(bundle_name.StartsWith(target_path))
					{
						_result.Add(bundle_name);
					}
				}
			}

			return _result.ToArray();
		}

		/// <summary>
		/// アップデートが必要なアセットバンドル名を取得する
		/// </summary>
		public string [] FindNeedUpdateAssetBundles()
		{
			if (!info_manager.IsReady)
			{
				return null;
			}

			string[] _update_asset_bundle_names = info_manager.FindNeedUpdateAssetBundles();
			return _update_asset_bundle_names;
		}
		
		/// <summary>
		/// 指定したAssetBundleを非同期で読み込む
		/// </summary>
		public AsyncLoadOperation LoadAssetBundleAsync(string _asset_bundle_name)
		{
			return AssetBundleHolder.Load(_asset_bundle_name);
		}

		/// <summary>
		/// 指定したAssetBundleのローカルキャッシュ情報を更新する。
		/// </summary>
		public void RefreshLocalCacheInfo(string _asset_bundle_name)
		{
			info_manager.OnAssetBundleUpdate(_asset_bundle_name);
		}

		/// <summary>
		/// ターゲットがAssetBundle対象の情報か
		/// </summary>
		public bool IsAssetBundleResource(string _resource_path)
		{
			// The generated name carries the ".unity3d" extension, so it is looked up in the
			// manifest in that form. Before the manifest has loaded, the answer is false.
			string _asset_bundle_name = AssetBundleSettings.GenerateAssetBundleNameFromResourcePath(
				_resource_path);
			if (string.IsNullOrEmpty(_asset_bundle_name))
			{
				return false;
			}

			if(!single_manifest.IsReady)
			{
				return false;
			}

			return single_manifest.IsAssetBundleName(_asset_bundle_name);
		}

		/// <summary>
		/// バージョン情報を端末内に保存する
		/// </summary>
		public void SaveAssetBundleVersion()
		{
			// Only entries changed through RefreshLocalCacheInfo are written, and only once both
			// version tables are ready.
			if(info_manager.IsReady)
			{
				// 更新情報を書き込み
				info_manager.WriteVersionInfo();
			}
		}

		#region ローカルのバージョン情報の取得

		/// <summary>
		/// Unregistered names give uint.MaxValue rather than failing.
		/// </summary>
		public uint GetLocalCrc(string _asset_bundle_name)
		{
			return info_manager.GetLocalAssetBundleCrc(_asset_bundle_name);
		}

		public Hash128 GetLocalHash(string _asset_bundle_name)
		{
			return info_manager.GetLocalAssetBundleHash(_asset_bundle_name);
		}

		#endregion

		#region サーバーのバージョン情報の取得

		public uint GetServerCrc(string _asset_bundle_name)
		{
			return info_manager.GetServerAssetBundleCrc(_asset_bundle_name);
		}

		public Hash128 GetServerHash(string _asset_bundle_name)
		{
			return info_manager.GetServerAssetBundleHash(_asset_bundle_name);
		}

		#endregion

		/// <summary>
		/// Null for a name the manifest does not list, which includes every name before the
		/// manifest has loaded.
		/// </summary>
		public string [] GetDependencies(string _asset_bundle_name)
		{
			return single_manifest.GetAssetBundleDependencies(_asset_bundle_name);
		}

		#endregion
	}
}
