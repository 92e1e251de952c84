/*
 * Start walks up the parent chain, putting each name in front, to build this object's hierarchy
 * path, for example "/A/B/C" for C under B under root A.
 */
using UnityEngine;

internal class DispHierarchyPath
  : MonoBehaviour
{
    private void Awake()
    {
    }

    private void Start()
    {
        string s = "/" + this.name;
        GameObject g = this.gameObject;
        for (; ; ) {
            Transform trans = g.transform.parent;
            if (null == trans) {
                break;
            }
            g = trans.gameObject;
            s = "/" + g.name + s;
        }
    }
}
