/*
 * Holds two version tables, the local one saved on the device and the server one downloaded as
 * Info.txt, and compares them. Initialize loads the local file, and RequestLoad fetches the server
 * text in a fiber. FindNeedUpdateAssetBundles lists names whose entries differ or are new, and
 * OnAssetBundleUpdate copies a bundle's server values into the local table. Local changes are only
 * marked dirty; WriteVersionInfo saves them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Geo.Client.AssetBundle
{
	public class AssetBundleInfoManager
	{
		#region fields

		AssetBundleVersionInfo server_version_info = new AssetBundleVersionInfo();
		AssetBundleVersionInfo local_version_info = new AssetBundleVersionInfo();
		bool is_updated_local_version;

		#endregion


		public AssetBundleInfoManager()
		{

		}

		public bool IsReady
		{
			get
			{
				return local_version_info.IsReady && server_version_info.IsReady;
			}
		}

		/// <summary>
		/// On first run no file exists. Writing the empty table creates a file holding only the
		/// header line, so the second read succeeds with an empty local table, and every server
		/// bundle later counts as new.
		/// </summary>
		public void Initialize()
		{
			if(!local_version_info.Read())
			{
				local_version_info.Write();
				if(!local_version_info.Read())
				{

				}
			}
		}

		/// <summary>
		/// 最新のバージョン情報を読み込む
		/// </summary>
		public AsyncLoadOperation RequestLoad()
		{
			var load_object = new AsyncLoadObject();
			SysManager.AddFiber(load_coroutine(load_object));
			return new AsyncLoadOperation(load_object);
		}


		/// <summary>
		/// The parsed result is kept in server_version_info; the operation itself completes with
		/// null content.
		/// </summary>
		IEnumerator load_coroutine(AsyncLoadObject _load_object)
		{
			yield return null;

			var _url = AssetBundleManager.GenerateUrl( "Info.txt" );

			var _download_operation = SingletonMonoBehaviour<HttpManager>.Instance.RequestGet(
					_url, HttpManager.ContentType.Text);

			while(!_download_operation.IsDone)
			{
				_load_object.OnProgressUpdate(_download_operation.Progress);
				yield return null;
			}

			if(null != _download_operation.Error)
			{
				_load_object.OnError(_download_operation.Error);
				yield break;
			}

			var _text = _download_operation.Content as string;
			if(string.IsNullOrEmpty(_text))
			{
				_load_object.OnError(new ErrorInfo( ErrorCode.AssetBundleCantReadInfo,
						"Can't read info file."));
				yield break;
			}

			ReadServerVerion(_text);
			_load_object.OnSuccess(null);
		}

		#region ローカルキャッシュ

		/// <summary>
		/// 現在のバージョン情報をファイルに書き込む
		/// </summary>
		public void WriteVersionInfo()
		{
			if(is_updated_local_version)
			{
				local_version_info.Write();
				is_updated_local_version = false;
			}
		}

		/// <summary>
		/// 更新が必要なAssetBundleのパスを取得する
		/// </summary>
		public string[] FindNeedUpdateAssetBundles()
		{
			// Returns null both before the two tables are ready and when nothing differs. Example:
			// local {a, b} and server {a changed, c} give updated [a], removed [b] and added [c],
			// so the result is [a, c]; removed names are dropped.
			if(!IsReady)
			{
				return null;
			}

			List<string> _updated_asset_bundle_names = new List<string>();
			List<string> _removed_asset_bundle_names = new List<string>();
			List<string> _added_asset_bundle_names = new List<string>();
			if (!local_version_info.SearchDiff(server_version_info, out _updated_asset_bundle_names,
					out _removed_asset_bundle_names, out _added_asset_bundle_names))
			{
				return null;
			}

			string[] _diff_names = new string[_updated_asset_bundle_names.Count + _added_asset_bundle_names.Count];
			_updated_asset_bundle_names.CopyTo(_diff_names, 0);
			_added_asset_bundle_names.CopyTo(_diff_names, _updated_asset_bundle_names.Count);

			return _diff_names;
		}

		/// <summary>
		/// Set reports a change only if the stored CRC or hash strings differ, so downloading an
		/// unchanged bundle again does not mark the local table for writing.
		/// </summary>
		public void OnAssetBundleUpdate(string _asset_bundle_name)
		{
			var _crc = server_version_info.GetCrcString(_asset_bundle_name);
			var _hash = server_version_info.GetHashString(_asset_bundle_name);
			
			bool _is_updated = local_version_info.Set(_asset_bundle_name, _crc, _hash);
			if(_is_updated) is_updated_local_version = true;
		}

		#endregion

		#region サーバー情報

		public void ReadServerVerion(string _info_file_string)
		{
			this.server_version_info.ReadFromString( _info_file_string );
		}

		public uint GetServerAssetBundleCrc(string _asset_bundle_name)
		{
			return server_version_info.GetCrc(_asset_bundle_name);
		}

		public Hash128 GetServerAssetBundleHash(string _asset_bundle_name)
		{
			return server_version_info.GetHash(_asset_bundle_name);
		}

		#endregion

		#region ローカル情報

		public uint GetLocalAssetBundleCrc(string _asset_bundle_name)
		{
			return local_version_info.GetCrc(_asset_bundle_name);
		}

		public Hash128 GetLocalAssetBundleHash(string _asset_bundle_name)
		{
			return local_version_info.GetHash(_asset_bundle_name);
		}

		#endregion
	}
}
