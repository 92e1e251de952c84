/*
 * Loads the shadow prefab asynchronously once, at Start, and instantiates copies of it on request.
 * IsReady and CreateShadow both depend on the load callback having stored a prefab. CreateShadow
 * returns null until the load completes, and keeps returning null if the load fails.
 */
using UnityEngine;

public class ShadowManager : SingletonDeletableMonoBehaviour<ShadowManager>
{
    public const string PATH_SHADOW = "Models/Shadow/Prefabs/Shadow";

    private GameObject prefab;
    private ResourceHolder loaded_resource;

    public bool IsReady { get { return (null != prefab); } }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // ゴッドオブジェクトの子要素に設定
        SetParent("GameManager");
    }

    // Use this for initialization
    void Start()
    {
        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_SHADOW, 0, callback_finished_load, ResourceManager.ResourceLocation.Auto);
    }

    public void PreDeleteInstance()
    {
        if(loaded_resource != null)
        {
            loaded_resource.Dispose();
            // Nulled after disposal so that a second call does nothing.
            loaded_resource = null;
        }
    }


    private void callback_finished_load(ResourceHolder _load_object, int _kickback_id )
	{
        // A failed load leaves prefab null and keeps no holder.
        prefab = ResourceHolder.GetResource<GameObject>(_load_object);
        if (null == prefab)
        {
            return;
        }

        // Kept until PreDeleteInstance disposes it, since the prefab is instantiated from it later.
        loaded_resource = _load_object;
    }

    public GameObject CreateShadow()
    {
        if(null == prefab)
        {
            return null;
        }

        return GameObject.Instantiate(prefab);
    }
}
