/*
 * Queues asynchronous asset loads and advances them each frame within a small real-time budget.
 * Callers go through LoadResourceAsync, which resolves a location (asset bundle if the asset
 * bundle manager claims the path, otherwise Resources) and hands off to a location-specific
 * method. That method builds a loader, appends it to the shared pending list and returns the
 * loader's operation handle. Update advances pending loaders in list order until the budget is
 * spent, then drops the finished ones among those it advanced. Readiness and bundle membership
 * both come from the asset bundle manager singleton, and cached results can be wrapped without
 * loading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Utility class for loading resources.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>, IReadyCheckable
{

    //-------------------------------------------------------------------------
    // constant

    public const string ROOT_PATH_RESOURCES                 = "Assets/Resources/";
    public const string ROOT_PATH_ASSET_BUNDLE_RESOURCES    = "Assets/AssetBundleResources/";
    public const string ROOT_PATH_EDITOR_RESOURCES          = "Assets/EditorResources/";

    public const string PATH_ANIMATIONS                     = "Animation/Pc/";
    public const string PATH_PLAYER_MALE                    = "Character/PC/Bone/Prefabs/Pc_M_Bone";
    public const string PATH_PLAYER_FEMALE                  = "Character/PC/Bone/Prefabs/Pc_F_Bone";

    // アームズモーション追加
    public const string PATH_ARMS_MOTION = "Animation/Arm/";

    //-------------------------------------------------------------------------
    /// <summary>
    /// リソースロケーション
    /// いまのところ、Resources, AssetBundle, Editor の３パターンしかロードタイプがないのでとりあえず３つ用意
    /// 必要に応じで増減予定です。
    /// </summary>
    public enum ResourceLocation
    {
        /// <summary> pattern 1. Invalid mode.</summary>
        Invalid,

        /// <summary> pattern 2. Automatic judgment mode.管理クラスをチェックするタイプ</summary>
        Auto,

        /// <summary> pattern 3. Resources mode.Assets/Resourcesからロードするタイプ</summary>
        Resources,

        /// <summary> pattern 4. AssetBundle mode.Assets/AssetBundleResourcesからロードするタイプ</summary>
        AssetBundleResources,

        /// <summary> pattern 5. Working mode.working場所からロードタイプ</summary>
        WorkingResources,

        /// <summary> pattern 6. Editor mode.Assets/EditorResourcesからのロードタイプ</summary>
        EditorResources,
    }

    //-------------------------------------------------------------------------
    // private

    /// <summary>
    /// 読み込み完了コールバックに渡す識別ID( 区別しない読み込み用 )
    /// </summary>
    public enum KickBackID
    {
        NONE = 0,
    }

    /// <summary>
    /// Per-frame budget for Update, in seconds of real time (10 ms), measured with
    /// realtimeSinceStartup so time scale does not affect it. The check runs after each loader, so
    /// one slow loader can overrun it, and at least one loader runs whenever the list is non-empty.
    /// </summary>
    const float UPDATE_ENABLE_TIME  = 0.01f;

    /// <summary>
    /// Pending loaders, appended by the LoadResourceFrom*Async methods and removed by Update only
    /// once IsDone is true; list order decides who is updated first each frame.
    /// </summary>
    List<AsyncLoaderBase> loading_list  = new List<AsyncLoaderBase>();

    //-------------------------------------------------------------------------
    // public

    /// <summary>
    /// リソースのロードに必要な情報がすべて整っているか取得する関数
    /// </summary>
    public bool isReady
    { get { return Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.isReady; } }

    //-------------------------------------------------------------------------
    // Unity event function

    public void Update()
    {
        float t = Time.realtimeSinceStartup;

        int i;
        for(i=  0; i < loading_list.Count; i++)
        {
            loading_list[i].Update();
            // The increment before break makes i the count of loaders updated this frame, the same
            // value the loop leaves when it runs to the end. Example: with five loaders and the
            // budget exceeded after index 1, i becomes 2, so cleanup checks indices 1 and 0 only,
            // and indices 2 to 4 wait. Every frame restarts at index 0.
            if(Time.realtimeSinceStartup - t >= UPDATE_ENABLE_TIME)
            {
                i++;
                break;
            }
        }

        // Walks backwards so RemoveAt does not shift entries not yet checked; only loaders updated
        // this frame are checked. With an empty list i is 0, so this starts at -1 and does
        // nothing.
        for(i -= 1; i >= 0; i--)
        {
            if(loading_list[i].IsDone)
            {
                loading_list.RemoveAt(i);
            }
        }
    }

    //-------------------------------------------------------------------------
    // public function

    public AsyncLoadOperation LoadResourceFromResourcesAsync<Type, T_KickbackId>(string _resource_path, T_KickbackId _kickback_id, Action<ResourceHolder, T_KickbackId> _callback )
        where Type : UnityEngine.Object
        where T_KickbackId : struct
    {
        // The loader keeps path, id and callback; adding it to loading_list is what makes Update
        // advance it, and its Operation lets the caller track progress besides the callback.
        AsyncResourceLoader<Type, T_KickbackId> l   = new AsyncResourceLoader<Type, T_KickbackId>(_resource_path, _kickback_id, _callback);
        loading_list.Add(l);

        return l.Operation;
    }

    /// <summary>
    /// Fixes the kickback id type to int and forwards.
    /// </summary>
    public AsyncLoadOperation LoadResourceFromResourcesAsync<Type>(string _resource_path, int _kickback_id, Action<ResourceHolder, int> _callback)
        where Type : UnityEngine.Object
    {
        return LoadResourceFromResourcesAsync<Type, int>(_resource_path, _kickback_id, _callback);
    }

    public AsyncLoadOperation LoadResourceFromAssetBundleResourcesAsync<Type, T_KickbackId>(string _resource_path, T_KickbackId _kickback_id, Action<ResourceHolder, T_KickbackId> _callback)
        where Type : UnityEngine.Object
        where T_KickbackId : struct
    {
        // Same pattern as the Resources load, with the asset bundle loader in the shared list.
        AsyncAssetBundleLoader<Type, T_KickbackId> l    = new AsyncAssetBundleLoader<Type, T_KickbackId>(_resource_path, _kickback_id, _callback);
        loading_list.Add(l);

        return l.Operation;
    }

    public AsyncLoadOperation LoadResourceFromAssetBundleResourcesAsync<Type>(string _resource_path, int _kickback_id, Action<ResourceHolder, int> _callback)
        where Type : UnityEngine.Object
    {
        return LoadResourceFromAssetBundleResourcesAsync<Type, int>(_resource_path, _kickback_id, _callback);
    }

    public AsyncLoadOperation LoadResourceFromEditorResourcesAsync<Type, T_KickbackId>(string _resource_path, T_KickbackId _kickback_id, Action<ResourceHolder, T_KickbackId> _callback)
        where Type : UnityEngine.Object
        where T_KickbackId : struct
    {
        // エディタ用は必要ないので処理なし
        return null;
    }

    public AsyncLoadOperation LoadResourceAsync<Type, T_KickbackId>(string _resource_path, T_KickbackId _kickback_id, Action<ResourceHolder, T_KickbackId> _callback, ResourceLocation _resource_location = ResourceLocation.Auto)
        where Type : UnityEngine.Object
        where T_KickbackId : struct
    {
        if(!Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.isReady)
        {
        }


        // Auto is resolved from the path: null or empty gives Invalid, a path the asset bundle
        // manager claims gives AssetBundleResources, anything else gives Resources.
        if(_resource_location == ResourceLocation.Auto)
        {
            _resource_location  = get_resource_location_type_from_resource_path(_resource_path);
        }
        switch(_resource_location)
        {
            case ResourceLocation.Resources:
                return LoadResourceFromResourcesAsync<Type, T_KickbackId>(_resource_path, _kickback_id, _callback);
            case ResourceLocation.AssetBundleResources:
                return LoadResourceFromAssetBundleResourcesAsync<Type, T_KickbackId>(_resource_path, _kickback_id, _callback);
            case ResourceLocation.EditorResources:
                return LoadResourceFromEditorResourcesAsync<Type, T_KickbackId>(_resource_path, _kickback_id, _callback);
            // Reached for Invalid and WorkingResources, since Auto was resolved above. The
            // callback runs synchronously with a null holder and null is returned, so callers must
            // handle both a null operation and a null holder.
            default:
                _callback.Invoke(null, _kickback_id);
                break;
        }

        return null;
    }

    public AsyncLoadOperation LoadResourceAsync<Type>(string _resource_path, int _kickback_id, Action<ResourceHolder, int> _callback, ResourceLocation _resource_location = ResourceLocation.Auto)
        where Type : UnityEngine.Object
    {
        return LoadResourceAsync<Type, int>(_resource_path, _kickback_id, _callback, _resource_location);
    }

    public ResourceHolder GetCacheResourceHolder(string _resource_path)
    {
        // Each call wraps the existing cache entry in a new holder, or returns null when none
        // exists; it never starts a load.
        ResourceCache cache = ResourceCache.GetCache(_resource_path);
        if(cache != null)
        {
            return new ResourceHolder(_resource_path, cache);
        }

        return null;
    }

    /// <summary>
    /// Static and synchronous, bypassing loading_list; _path is relative to a Resources folder, as
    /// Unity's Resources.LoadAll expects.
    /// </summary>
    public static Type[] LoadAll<Type>(string _path) where Type : UnityEngine.Object
    {
        return Resources.LoadAll<Type>(_path);
    }

    //-------------------------------------------------------------------------
    // private function

    /// <summary>
    /// AssetBundleManagerが管理するパスかどうかチェックし、
    /// リソースをどこに格納しているか確認する関数
    /// 管理外のパスの場合はResources直下と判断する
    /// </summary>
    private ResourceLocation get_resource_location_type_from_resource_path(string _resource_path)
    {
        if(string.IsNullOrEmpty(_resource_path)) { return ResourceLocation.Invalid; }
        // The null check on Instance means paths fall back to Resources when no manager exists;
        // otherwise a path the manager claims is always routed to asset bundles.
        if (Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance != null && Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.IsAssetBundleResource(_resource_path)) { return ResourceLocation.AssetBundleResources; }
        return ResourceLocation.Resources;
    }
}
