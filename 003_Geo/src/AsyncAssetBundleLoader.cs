/*
 * Loads an asset from an asset bundle for the AsyncLoaderBase state machine. begin_load_async
 * starts the nested AssetBundleResourceLoader, the base polls is_end_load_async, and
 * get_loaded_object wraps the result in a ResourceHolder. The nested loader turns the resource
 * path into a bundle name, waits for AssetBundleManager to load that bundle, then loads the asset
 * from it and registers the asset with ResourceCache together with the bundle holder. Both waits
 * run as coroutines handed to SysManager.AddFiber. Every error, progress value and success reaches
 * the outer loader through one AsyncLoadObject, wrapped in an AsyncLoadOperation.
 */
using UnityEngine;
using System;
using System.Collections;
using Geo.Client.AssetBundle;
using Geo.Utility;

/// <summary>
/// アセットバンドルによるアセット読み込み.
/// アセットバンドル読み込み中のオブジェクト参照のため、ResourceCacheに参照を登録する.
/// </summary>
public class AsyncAssetBundleLoader<Type, T_KickbackId> : AsyncLoaderBase<T_KickbackId> where Type : UnityEngine.Object where T_KickbackId : struct
{
    /// <summary>
    /// All path, state and callback handling lives in the base; this class only supplies the
    /// bundle-specific hooks.
    /// </summary>
    public AsyncAssetBundleLoader(string _path, T_KickbackId _kickback_id, Action<ResourceHolder, T_KickbackId> _callback)
        : base(_path, _kickback_id, _callback)
    {
    }


    /// <summary>
    /// Null only if Load returned null; the checks below then report the load as done with no
    /// result, which the base turns into ErrorNullGameObj.
    /// </summary>
    AsyncLoadOperation load_operation;


    /// <summary> 読み込みロジック本体 </summary>
    protected override void begin_load_async()
    {
        // Constructing the nested loader starts the work at once, so nothing else has to be
        // called; only the operation handle is kept here.
        load_operation = AssetBundleResourceLoader.Load(path);
    }

    /// <summary> 進捗状態更新 </summary>
    protected override void update_progress()
    {
    }

    /// <summary> 読み込み終了チェック </summary>
    protected override bool is_end_load_async()
    {
        if (load_operation == null)
        {
            return true;
        }
        return load_operation.IsDone;
    }

    /// <summary> 読み込み終了後の取得オブジェクト </summary>
    protected override ResourceHolder get_loaded_object()
    {
        if (load_operation == null)
        {
            return null;
        }

        // A failed bundle or asset load sets Error; returning null makes the base finish with
        // ErrorNullGameObj instead of passing the error code on.
        if (load_operation.Error != null)
        {
            return null;
        }

        // On success the content is the ResourceCache given to OnSuccess, which may be an entry
        // already registered earlier for this path.
        ResourceCache resource_cache = load_operation.Content as ResourceCache;
        return new ResourceHolder(path, resource_cache);
    }




    /// <summary>
    /// アセットバンドルからリソースを読み込み、アセットバンドルホルダーへの参照を登録する。
    /// </summary>
    class AssetBundleResourceLoader
    {

        string resource_path;

        /// <summary>
        /// Kept after the bundle load so that the asset load and the cache registration use the
        /// same holder; the cache unloads it when its entry is disposed.
        /// </summary>
        AssetBundleHolder asset_bundle_holder;

        /// <summary>
        /// Receives progress, error and success; load_operation wraps it and is the only handle
        /// Load returns to callers.
        /// </summary>
        AsyncLoadObject load_object;

        AsyncLoadOperation load_operation;

        /// <summary>
        /// アセットバンドルによるアセット読み込み.
        /// </summary>
        /// <param name="_resource_path"></param>
        public AssetBundleResourceLoader( string _resource_path)
        {
            resource_path   = _resource_path    ;
            load_object     = new AsyncLoadObject();
            load_operation  = new AsyncLoadOperation(load_object);
            // The work starts inside the constructor, so the returned operation is already
            // running, or has already failed for a bad path.
            start_load();
        }

        /// <summary>
        /// アセットバンドルによるアセット読み込み.
        /// ResourceCacheをキャストして取れる形にしておきました。
        /// </summary>
        public static AsyncLoadOperation Load(string _resource_path)
        {
            AssetBundleResourceLoader task = new AssetBundleResourceLoader(_resource_path);
            return task.load_operation;
        }


        private void start_load()
        {
            // パスからアセットバンドル名に変換
            if (string.IsNullOrEmpty(resource_path))
            {
                load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleInvalidResourcePath, "Invalid resource path."));
                return;
            }
            // A path that yields no bundle name fails with the same error code as an empty path,
            // but with a different message.
            string asset_bundle_name = AssetBundleSettings.GenerateAssetBundleNameFromResourcePath(resource_path, /* _base */ true);
            if (string.IsNullOrEmpty(asset_bundle_name))
            {
                load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleInvalidResourcePath, "Can't generate asset bundle name from resource path."));
                return;
            }

            start_load_asset_bundle(asset_bundle_name);
        }

        // アセットバンドルの読込を開始
        private void start_load_asset_bundle( string _asset_bundle_name)
        {
            // バンドル読み込みスタート
            AsyncLoadOperation task = Singleton<AssetBundleManager>.Instance.LoadAssetBundleAsync(_asset_bundle_name);

            // 終ったら、バンドルからのリソース読み込み
            SysManager.AddFiber(wait_load_asset_bundle(task));
        }

        /// <summary>
        /// Steps the bundle operation with MoveNext and yields null while it reports more work;
        /// once it stops, Error decides between failing the whole load and moving on to the asset
        /// load.
        /// </summary>
        private IEnumerator wait_load_asset_bundle(AsyncLoadOperation _operation)
        {
            while (_operation.MoveNext())
            {
                yield return null;
            }

            // 失敗したらエラー表示して終わり
            if (_operation.Error != null)
            {
                load_object.OnError(_operation.Error);
                yield break;
            }

            // バンドル読み込みが終ったので、ホルダーを保存
            asset_bundle_holder = _operation.Content as AssetBundleHolder;

            // リソース読み込み開始
            start_load_resource(asset_bundle_holder);
        }

        private void start_load_resource(AssetBundleHolder _asset_bundle_holder)
        {
            // The asset is looked up inside the bundle by the full resource path, not by the
            // bundle name.
            AssetBundleRequest req_resource = _asset_bundle_holder.LoadAssetAsync(resource_path);

            // 終了待機
            SysManager.AddFiber(wait_load_resource(req_resource));
        }

        // リソースの読み込み終了待機
        private IEnumerator wait_load_resource(AssetBundleRequest _request)
        {
            // 読み込みが終るまで待機
            while (_request.isDone == false)
            {
                // 進捗状態を送る
                load_object.OnProgressUpdate(_request.progress);

                // Progress is forwarded only while the request is still running; no final value is
                // sent before success or error.
                yield return null;
            }

            // 読み込み結果の取得
            UnityEngine.Object asset = _request.asset;
            // A null asset means the bundle held nothing at this path; it is reported as
            // ResourceNotFound with an empty message.
            if (asset == null)
            {
                load_object.OnError(new ErrorInfo(ErrorCode.AssetBundleResourceNotFound, string.Empty));
                yield break;
            }

            // キャッシュの登録
            ResourceCache resource_cache = ResourceCache.Register(resource_path, asset, asset_bundle_holder);

            // 成功
            load_object.OnSuccess(resource_cache);
        }
    }
}
