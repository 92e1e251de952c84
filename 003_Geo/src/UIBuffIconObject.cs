/*
 * Builds and fills one icon in the buff icon row. The constructor creates a GameObject under the
 * given parent, adds a RectTransform, a raycast filter and three child images (base, main and
 * sub), and places it by its index. SetBuffParam then shows or hides each layer from the buff's
 * icon parameters, and hides the whole icon for a null buff.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバフの一覧アイコンのオブジェクト
/// </summary>
public class UIBuffIconObject
{
    private const int ICON_BASE_SIZE = 48;
    private const int ICON_SIZE = 42;
    private const int STACK_DISPLACE_ICON_SIZE = 34;
    private readonly Vector2 STACK_DISPLACE_POS = new Vector2(-4f, 4f);

    GameObject gobj_root;
    RectTransform transform;
    Image image_base;
    Image image_main;
    Image image_sub;

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="_position_index">並び番号</param>
    public UIBuffIconObject(Transform _parent, int _position_index)
    {
        // Icon i is named BuffIcon_i. Passing false to SetParent keeps local values rather than
        // the world position.
        gobj_root = new GameObject("BuffIcon_" + _position_index.ToString());
        gobj_root.transform.SetParent(_parent, false);

        transform = gobj_root.GetComponentWithAdd<RectTransform>();

        gobj_root.GetComponentWithAdd<UIRaycastFilter>();

        // The children are added in this order, and uGUI draws later siblings on top, so sub
        // covers main and main covers base.
        image_base = add_image_object("base");
        image_main = add_image_object("image_main");
        image_sub = add_image_object("image_sub");

        // Icons sit 48 units apart, so index 3 is at x = 144.
        Vector3 position = new Vector3(ICON_BASE_SIZE * _position_index, 0.0f, 0.0f);
        transform.anchoredPosition = position;
    }

    /// <summary>
    /// 管理やすくするために、子供にもGameObjectをくっつけて配置
    /// </summary>
    private Image add_image_object(string _obj_name)
    {
        GameObject obj = new GameObject(_obj_name);
        obj.transform.SetParent(gobj_root.transform, false);

        return obj.GetComponentWithAdd<Image>();
    }

    public void SetBuffParam(BuffParameter _buff_param)
    {
        if(_buff_param == null)
        {
            gobj_root.SetActive(false);
            return;
        }
        gobj_root.SetActive(true);

        {
            // Each layer is shown only when its image is valid. The base uses size 48, and the
            // other layers use 42 unless a stack type applies.
            if(_buff_param.iconParam.iconImageBase.isValid)
            {
                image_base.gameObject.SetActive(true);
                image_base.rectTransform.sizeDelta = new Vector2(ICON_BASE_SIZE, ICON_BASE_SIZE);
                image_base.sprite = _buff_param.iconParam.iconImageBase.Sprite;
                image_base.color = _buff_param.iconParam.iconImageBase.Color;
            }
            else {
                image_base.gameObject.SetActive(false);
            }
        }
        {
            if(_buff_param.iconParam.iconImage1.isValid)
            {
                image_main.gameObject.SetActive(true);

                // For StackDisplace the main image shrinks to 34 and moves to (-4, 4). Other types
                // only set the size and leave anchoredPosition as last set.
                if (ItemIconType.StackDisplace == _buff_param.iconParam.iconType)
                {
                    image_main.rectTransform.anchoredPosition = STACK_DISPLACE_POS;
                    image_main.rectTransform.sizeDelta = new Vector2(STACK_DISPLACE_ICON_SIZE, STACK_DISPLACE_ICON_SIZE);
                } else {
                    image_main.rectTransform.sizeDelta = new Vector2(ICON_SIZE, ICON_SIZE);
                }
                image_main.sprite = _buff_param.iconParam.iconImage1.Sprite;
                image_main.color = _buff_param.iconParam.iconImage1.Color;
                // The material is assigned only when it differs from the current one.
                if(image_main.material != _buff_param.iconParam.iconImage1.Material)
                {
                    image_main.material = _buff_param.iconParam.iconImage1.Material;
                }
            }
            else {
                image_main.gameObject.SetActive(false);
            }
        }
        {
            if(_buff_param.iconParam.iconImage2.isValid)
            {
                image_sub.gameObject.SetActive(true);
                image_sub.rectTransform.sizeDelta = new Vector2(ICON_SIZE, ICON_SIZE);
                image_sub.sprite = _buff_param.iconParam.iconImage2.Sprite;
                image_sub.color = _buff_param.iconParam.iconImage2.Color;
                if(image_sub.material != _buff_param.iconParam.iconImage2.Material)
                {
                    image_sub.material = _buff_param.iconParam.iconImage2.Material;
                }
            }
            else {
                image_sub.gameObject.SetActive(false);
            }
        }
    }
}
