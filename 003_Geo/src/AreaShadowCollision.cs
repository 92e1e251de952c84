/*
 * Gives an area's collider a shadow color; AreaShadowReceiver reads ShadowColor from the object it
 * hits and forces the alpha to 1.
 */
using UnityEngine;

public class AreaShadowCollision : MonoBehaviour
{
    //========================================================================
    // <summary>影の色を変える区域に配置して利用する</summary>
    //========================================================================

    [SerializeField]
    private Color shadow_color;
    public Color ShadowColor { get { return this.shadow_color; } }

}
