/*
 * Tints an enemy by writing a color into every skinned mesh renderer below its controller. The
 * constructor collects the renderers and their materials once. SetColor applies the color through
 * a shared property block, and the first time it gets a color with alpha below 1 it swaps each
 * material's shader for an alpha variant.
 */
using System.Collections.Generic;
using UnityEngine;

//-----------
//Enemyの色を変更するためのクラス.
//危ない感じがビリビリ漂うが、クライアント200行制限があり
//EnemyController自身に機能を盛り込めないため切り出す.
//EnemyControllerメソッドより呼び出されるようになっている
//-----------
public class  EnemyColorChanger {
    //Enemyのマテリアル
    private Material[] array_materials = null;
    //ポリゴンメッシュレンダラー
    private Renderer[] a_renderer = null;
    // シェーダを変更したかどうか
    private bool is_current_shader_alpha = false;

    public EnemyColorChanger(EnemyController _enemy_controller)
    {
        if (null == _enemy_controller)
        {
            return;
        }

        // Passing true also includes inactive children, so renderers that are currently hidden are
        // tinted too.
        a_renderer = _enemy_controller.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        if (null == a_renderer)
        {
            return;
        }

        List<Material> mat_list = new List<Material>();
        for (int l = 0; l < a_renderer.Length; ++l)
        {
            // Renderer.materials gives this renderer its own material instances, so later shader
            // swaps affect only this enemy.
            Material[] mats = a_renderer[l].materials;
            if (null == mats)
            {
                continue;
            }

            for (int m = 0; m < mats.Length; ++m)
            {
                Material cur_mat = mats[m];
                if (null == cur_mat)
                {
                    continue;
                }
                
                mat_list.Add(cur_mat);
            }
        }
        array_materials = mat_list.ToArray();

        is_current_shader_alpha = false;
    }

    // 色変更用のプロパティーブロック.
    private MaterialPropertyBlock property_block = new MaterialPropertyBlock();
    // 色パラメータのIndex.
    private static readonly int PROPERTY_BASE_COLOR = Shader.PropertyToID("_BaseColor");

    /*
     *マテリアル_αシェーダーチェンジャー .
     */
    private void change_alpha_shader() {
        if (null == array_materials) {
            return;
        }
        
        for (int i = 0; i < array_materials.Length; i++) {
            Material mat = array_materials[i];
            
            // Materials that have no alpha variant registered keep their current shader.
            Shader alpha_shader = EnemyShaderHolder.FindAlphaShader( mat.shader.name );
            if( null == alpha_shader ) {
                continue;
            }
            
            mat.shader = alpha_shader;
        }
    }

    /**
     * 敵の色を変更する.
     */
    public void SetColor(Color _color) {
        if (null == array_materials || null == a_renderer) {
            return;
        }

        // The shader swap runs at most once per instance. Later colors, even fully opaque ones,
        // leave the alpha shaders in place. For example, alpha 0.5 triggers the swap, and a later
        // call with alpha 1.0 does not undo it.
        if (false == is_current_shader_alpha && 1.0f > _color.a) {
            change_alpha_shader();
            is_current_shader_alpha = true;
        }

        // The block is cleared first so that only _BaseColor is overridden. The same block is then
        // set on each renderer, which leaves the material assets themselves unchanged.
        property_block.Clear();
        property_block.SetColor(PROPERTY_BASE_COLOR, _color);

        for (int i = 0; i < a_renderer.Length; ++i) {
            a_renderer[i].SetPropertyBlock(property_block);
        }
    }
}
