/*
 * Exposes the most recently awakened instance through a static field and creates account-linking
 * message boxes from its prefab under a fixed parent, each reset to zero local position and unit
 * scale.
 */
using UnityEngine;

public class UIMessageBoxAccountLinking : MonoBehaviour
{

    #region singleton
    public static UIMessageBoxAccountLinking Instance = null;
    #endregion

    [SerializeField]
    private GameObject prefab;

    [SerializeField]
    private Transform transform_parent;

    private void Awake()
    {
        // Every Awake overwrites Instance, so the latest instance replaces any earlier one.
        Instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public UIMessageBoxAccountLinkingRoot InstantiateRoot()
    {
        var _obj = GameObject.Instantiate(prefab);
        _obj.transform.SetParent(transform_parent);

        _obj.transform.localPosition = Vector3.zero;
        _obj.transform.localScale = Vector3.one;

        // Returns null if the prefab lacks UIMessageBoxAccountLinkingRoot.
        return _obj.GetComponent<UIMessageBoxAccountLinkingRoot>();
    }
}
