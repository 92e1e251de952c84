/*
 * Loads an asset of type Type from Unity's Resources folder for the AsyncLoaderBase state machine,
 * using Resources.LoadAsync, and registers the result in ResourceCache with no bundle holder.
 */
using UnityEngine;

using Geo.Utility;

using System;

// リソースを非同期読みこみする
public class AsyncResourceLoader<Type, T_KickbackId> : AsyncLoaderBase<T_KickbackId> where Type : UnityEngine.Object where T_KickbackId : struct
{



    public AsyncResourceLoader(string _path, T_KickbackId _kickback_id, Action<ResourceHolder, T_KickbackId> _callback) : base(_path, _kickback_id, _callback)
    {
    }


    /// <summary> プレハブの読み込み呼び出し側 </summary>
    ResourceRequest req_resource;

    /// <summary> 読み込みロジック本体 </summary>
    protected override void begin_load_async()
    {
        // The base calls this only after the empty-path check and the wait for other loaders, so
        // req_resource is set before the other hooks run.
        req_resource = Resources.LoadAsync<Type>(path);
    }

    /// <summary> 進捗状態更新 </summary>
    protected override void update_progress()
    {
        base.progress = req_resource.progress;
    }

    /// <summary> 読み込み終了チェック </summary>
    protected override bool is_end_load_async()
    {
        return req_resource.isDone;
    }

    /// <summary> 読み込み終了後の取得オブジェクト </summary>
    protected override ResourceHolder get_loaded_object()
    {
        // The as cast turns a missing asset, or one of another type, into null, which the base
        // reports as ErrorNullGameObj.
        Type asset = req_resource.asset as Type;
        if (null == asset)
        {
            return null;
        }

        ResourceCache resource_cache = ResourceCache.Register(path, asset, null);
        return new ResourceHolder(path, resource_cache);
    }
}
