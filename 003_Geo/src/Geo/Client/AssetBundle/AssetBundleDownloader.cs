/*
 * Starts asset bundle downloads and returns an AsyncLoadOperation for each bundle name. A request
 * creates a downloader and asks the HTTP manager for a cached or downloaded copy, checked against
 * the server's hash and CRC. It then runs a fiber that copies progress, cancel requests and the
 * final result into the load object behind the returned operation. Requests that are not
 * cache-only are kept in a static table by name, so repeat requests share one operation until
 * RemoveOperation drops the entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Geo.Common;

namespace Geo.Client.AssetBundle {

/**
 * アセットバンドル DL用クラス
 */
public class AssetBundleDownloader {
	// private constructor
	private AssetBundleDownloader(string _asset_bundle_name) {
		asset_bundle_name = _asset_bundle_name;

		load_object = new AsyncLoadObject();
	}

	static Dictionary<string, AsyncLoadOperation> dic_operation = new Dictionary<string,AsyncLoadOperation>();

	public static AsyncLoadOperation RequestLoad( string _asset_bundle_name, bool _is_cache_only )
	{
		AsyncLoadOperation	operation = null;

		// Cache-only requests skip the table in both directions: they never reuse an operation and
		// never register one, so each starts its own download.
		if( !_is_cache_only && dic_operation.TryGetValue( _asset_bundle_name, out operation ) ) {
			return operation;
		}


		AssetBundleDownloader	bundle_downloader = new AssetBundleDownloader( _asset_bundle_name );
		bundle_downloader.start_download( _is_cache_only );

		operation = new AsyncLoadOperation( bundle_downloader.load_object );

		if( !_is_cache_only ) {
			dic_operation.Add( _asset_bundle_name, operation );
		}

		return operation;
	}


	public static void	RemoveOperation( string _asset_bundle_name )
	{
		dic_operation.Remove( _asset_bundle_name );
	}


	// ダウンロード開始
	void start_download( bool _is_cache_only )
	{
		is_cache_only = _is_cache_only;
		// ダウンロード先URL生成
		string url = AssetBundleManager.GenerateUrl( asset_bundle_name );
		
		// ハッシュ
		Hash128 hash = Singleton<AssetBundleManager>.Instance.GetServerHash( asset_bundle_name );
		
		// CRC
		uint crc = Singleton<AssetBundleManager>.Instance.GetServerCrc( asset_bundle_name );
		
		HttpManager.ContentType	content_type = HttpManager.ContentType.AssetBundle;

		// http　で、キャッシュ空チェック
		AsyncLoadOperation	http_operation
		=SingletonMonoBehaviour<HttpManager>.Instance.RequestCacheOrDownload(
			 url
			, content_type
			, hash
			, crc
			);

		// コルーチン開始
		SysManager.AddFiber( wait_download_coroutine( http_operation ) );
	}


	// ダウンロード完了待ち
	IEnumerator wait_download_coroutine(AsyncLoadOperation _http_operation) {

		while(_http_operation.MoveNext()) {
			load_object.OnProgressUpdate ( _http_operation.Progress );

			// A cancel on the returned operation is passed to the HTTP operation once. The flag is
			// then cleared so the cancel is not sent again every frame.
			if( load_object.CancelReqeusted ) {
				_http_operation.Cancel();
				load_object.CancelReqeusted = false;
			}

			yield return null;
		}

		if(_http_operation.Error != null) {	// エラー
			this.load_object.OnError(_http_operation.Error);
		}
		else {	// 成功
			load_object.OnSuccess(_http_operation.Content);

			// update cache info
			Singleton<AssetBundleManager>.Instance.RefreshLocalCacheInfo(asset_bundle_name);
		}
	}

	[System.Diagnostics.Conditional("ENABLE_ASSET_BUNDLE_NAMES")]
	private static void		add_asset_bundle_name( string _bundle_name )
	{
	}

	[System.Diagnostics.Conditional("ENABLE_ASSET_BUNDLE_NAMES")]
	private static void		remove_asset_bundle_name( string _bundle_name )
	{
	}

	string						asset_bundle_name;
	AsyncLoadObject				load_object;


	bool						is_cache_only	= false;
}

}
