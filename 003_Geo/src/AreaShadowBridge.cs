/*
 * Applies a shadow color to every Renderer under a root GameObject through one reused
 * MaterialPropertyBlock, receiving changes as an IAreaShadowUser. It keeps the last property ID
 * and color so that RefleshAttachRenderer can collect the renderers again and reapply them.
 */
using UnityEngine;

public class AreaShadowBridge : IAreaShadowUser
{
    //===========================================================
    // <summary>影の色を変えたいGameObjectにアタッチして利用する</summary>
    //===========================================================
    private GameObject  root_object;
    private Renderer[]  all_renderer;

    private MaterialPropertyBlock property_block = new MaterialPropertyBlock();
    private Color current_shadow_color = Color.white;
    private int shader_property;


    public AreaShadowBridge(GameObject _root)
    {
        root_object = _root;
    }

    public void RefleshAttachRenderer()
    {
        all_renderer = root_object.GetComponentsInChildren<Renderer>();

        OnChangeShadowColor(shader_property, current_shadow_color);
    }

    /// <summary>
    /// The ID and color are stored before the empty check, so a color sent while no renderers are
    /// collected is applied by the next RefleshAttachRenderer.
    /// </summary>
    public void OnChangeShadowColor(int _property_id, Color _shadow_color)
    {
        current_shadow_color = _shadow_color;
        shader_property = _property_id; 

        if (all_renderer == null || all_renderer.Length == 0)
        {
            return;
        }

        for (int i = 0; i < all_renderer.Length; ++i)
        {
            Renderer render = all_renderer[i];
            if (null == render) { continue; }
            property_block.Clear();
            // Reading the renderer's current block first keeps any other properties already set on
            // it when the block is written back.
            render.GetPropertyBlock(property_block);
            property_block.SetColor(_property_id, _shadow_color);
            render.SetPropertyBlock(property_block);
        }

    }

}
