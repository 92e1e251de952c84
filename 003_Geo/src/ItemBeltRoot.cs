using UnityEngine;

/// <summary>
/// Creates the belt prefab instance once and returns that same instance on every later call.
/// </summary>
public class ItemBeltRoot : MonoBehaviour {

    [SerializeField, Tooltip("使用するプレハブ")]
    GameObject use_prefab;


    /// <summary>
    /// 本人の生成したクローンプレハブインスタンス
    /// </summary>
    ItemBeltPrefab cloned_prefab;


    /// <summary>
	/// プレハブからUIを作成する
	/// </summary>
    public ItemBeltPrefab CreateUI()
    {
        if (null != cloned_prefab)
        { // すでに生成済み
            return cloned_prefab;
        }

        var clone_obj = Object.Instantiate(use_prefab);
        // Reset after parenting so the instance sits at the root's origin at scale 1, whatever
        // transform the prefab carries.
        clone_obj.transform.SetParent(transform);

        var rect = clone_obj.GetComponent<RectTransform>();
        rect.anchoredPosition = Vector2.zero;
        rect.localScale = Vector3.one;

        cloned_prefab = clone_obj.GetComponent<ItemBeltPrefab>();

        return cloned_prefab;
    }

    /// <summary>
    /// 生成したプレハブを削除する
    /// </summary>
    public void DestroyUI()
    {
        if (null == cloned_prefab)
        {
            return;
        }

        // cloned_prefab is cleared after this, so a later CreateUI makes a new one.
        Object.Destroy(cloned_prefab.gameObject);
        cloned_prefab = null;
    }

}
