/*
 * Keeps one ResourceCache per resource path in a static ObjectCacheManager, so loaders share a
 * single loaded object per path, and the asset bundle it came from is unloaded when the entry is
 * disposed. Register adds an entry or returns the existing one, GetCache looks it up, and Release
 * hands the path back to the manager.
 */
using System;
using UnityEngine;
using Geo.Client.AssetBundle;

/// <summary>
/// リソースキャッシュ
/// 
/// 同じパスは読み込まずに、すでにあるオブジェクト参照を渡す。
/// 破棄時にはアセットバンドルホルダーをUnloadする。
/// </summary>
public class ResourceCache : ObjectCache
{

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_resource_path"></param>
    /// <param name="_resource"></param>
    public ResourceCache(string _resource_path, UnityEngine.Object _resource, AssetBundleHolder _asset_bundle_holder)
    {
        resource_path = _resource_path;
        resource = _resource;
        // Null for assets loaded through Resources; disposing such an entry unloads no bundle.
        asset_bundle_holder = _asset_bundle_holder;
    }

    // キャッシュマネージャ(ResourceCacheは、プロジェクト内に1種類のみ)
    private static ObjectCacheManager<string, ResourceCache> cache_manager = new ObjectCacheManager<string, ResourceCache>();


    // パス
    private string resource_path;
    // リソース
    private UnityEngine.Object resource;

    // アセットバンドルホルダー
    private AssetBundleHolder asset_bundle_holder;


    /// <summary>
    /// キャッシュ破棄
    /// </summary>
    protected override void on_dispose()
    {
        if (null != resource)
        {
            resource = null;
        }

        if (asset_bundle_holder != null)
        {
            asset_bundle_holder.Unload();
            // Nulled after Unload so that a repeated dispose does not unload the bundle twice.
            asset_bundle_holder = null;
        }

    }

    /// <summary>
    /// キャッシュリソースの取得
    /// </summary>
    /// <param name="_resource_path"></param>
    /// <returns></returns>
    public static ResourceCache GetCache(string _resource_path)
    {
        return cache_manager.GetCache(_resource_path);
    }

    /// <summary>
    /// キャッシュの登録を試みます。キャッシュがある場合は既存のキャッシュを返します
    /// </summary>
    public static ResourceCache Register(string _resource_path, UnityEngine.Object _asset, AssetBundleHolder _asset_bundle_cache)
    {
        // When the path is already registered, the existing entry is returned and the passed asset
        // and holder are not stored.
        if (cache_manager.Contains(_resource_path))
        {
            return cache_manager.GetCache(_resource_path);
        }
        ResourceCache new_cache = new ResourceCache(_resource_path, _asset, _asset_bundle_cache);
        cache_manager.RegisterCache(_resource_path, new_cache);
        return new_cache;
    }

    /// <summary>
    /// キャッシュリソースの解放処理
    /// </summary>
    /// <param name="_resource_cache"></param>
    public static void Release(ResourceCache _resource_cache)
    {
        if (_resource_cache == null)
        {
            return;
        }

        // Release goes by path, so an entry with an empty path is never released through here.
        if (string.IsNullOrEmpty(_resource_cache.resource_path))
        {
            return;
        }

        cache_manager.Release(_resource_cache.resource_path);
    }

    /// <summary>
    /// デバッグ出力
    /// </summary>
    public static void DebugPrint()
    {
    }


    // リソースの取得
    public UnityEngine.Object Resource { get { return resource; } }

}
