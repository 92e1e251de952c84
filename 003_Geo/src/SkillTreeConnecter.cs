/*
 * Wraps an Image used as a skill tree connecting line, so it can be shown or hidden, recoloured,
 * and set as a horizontal or vertical segment at a given anchored position.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキルツリー線伸縮
/// </summary>
public class SkillTreeConnecter
{

    private Image image_connecter;

    private Vector2 pivot_horizon   = new Vector2(0.0f, 0.5f);
    private Vector2 size_horizon    = new Vector2(423.0f,  6.0f);
    private Vector2 pivot_virtical  = new Vector2(0.5f, 1.0f);
    private Vector2 size_virtical   = new Vector2(  6.0f,213.0f);

    public SkillTreeConnecter( GameObject _obj )
    {
        if (null == _obj) return;
        image_connecter = _obj.GetComponent<Image>();
    }

    /// <summary>
    /// 表示設定
    /// </summary>
    public void SetActive(bool _is_active)
    {
        image_connecter.gameObject.SetActive( _is_active );
    }

    /// <summary>
    /// 色設定
    /// </summary>
    public void SetColor(Color32 _color)
    {
        image_connecter.color = _color;
    }

    /// <summary>
    /// 座標、伸縮の設定定義
    /// </summary>
    public void SetParam(bool _is_horizon, Vector2 _pos)
    {
        RectTransform tr = image_connecter.rectTransform;

        // A horizontal line is 423 x 6 with its pivot at the left middle, so it extends 423 units
        // to the right of _pos. A vertical line is 6 x 213 with its pivot at the top centre, so it
        // extends 213 units down from _pos.
        if (_is_horizon)
        {
            tr.pivot    = pivot_horizon;
            tr.sizeDelta = size_horizon;
        }
        else
        {
            tr.pivot    = pivot_virtical;
            tr.sizeDelta = size_virtical;
        }

        tr.anchoredPosition = _pos;
    }
}
