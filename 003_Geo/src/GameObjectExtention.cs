/*
 * Returns the component of type T on a GameObject, or adds one when none is found; the Component
 * overload forwards to its gameObject.
 */
using UnityEngine;

/// <summary>
/// GameObject の拡張: コンポーネントを取得し、無ければ追加する。
/// </summary>
public static class GameObjectExtention
{
    public static T GetComponentWithAdd<T>(this GameObject _self) where T : Component
    {
        T component = _self.GetComponent<T>();
        if (null == component) {
            component = _self.AddComponent<T>();
        }
        return component;
    }

    public static T GetComponentWithAdd<T>(this Component _self) where T : Component
    {
        return _self.gameObject.GetComponentWithAdd<T>();
    }
}
