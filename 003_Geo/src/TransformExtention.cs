/*
 * Adds a Transform extension that finds a descendant by name. It first tries a direct lookup on
 * the transform itself. It then searches depth first, checking each child's own children before
 * going deeper, and returns the first match. A null transform or empty name returns null.
 */
using UnityEngine;
using Geo.Common;

public static class TransformExtention
{
    public static Transform FindChildTransformRecursive(this Transform _self, string _name)
    {
        if (null == _self) {
            return null;
        }
        if (string.IsNullOrEmpty(_name)) {
            return null;
        }
        // Transform.Find also accepts a slash-separated path, so a path relative to _self is
        // resolved here.
        Transform child_transform = _self.Find(_name);
        if (null != child_transform) {
            return child_transform;
        }
        return find_child_transform_rc_opt(_self, _name);
    }
    
    private static Transform find_child_transform_rc_opt(Transform _root, string _name)
    {
        for (int index = 0; index < _root.childCount; ++index) {
            Transform child = _root.GetChild(index);
            // A child with no children can hold no match further down, so it is skipped. For
            // example, with root→A→B→C, searching for "C" fails on root and on A, then recursion
            // into A finds it through B.Find.
            if (0 == child.childCount) {
                continue;
            }
            Transform find_transform = child.Find(_name);
            if (null != find_transform) {
                return find_transform;
            }
            find_transform = find_child_transform_rc_opt(child, _name);
            if (null != find_transform) {
                return find_transform;
            }
        }
        return null;
    }
}
