/*
 * One row in a slot list. It wraps a root that holds a SlotIcon, an ItemIcon, a name text and
 * optional sub-name and amount texts. SetIconParameter stores the parameter, restores the name
 * layout, writes the name and routes action, emotion and bullet parameters to the SlotIcon while
 * hiding the ItemIcon. ColorChangeText recolors the texts for the selected or normal state, and
 * uses a separate color for the amount when the stored item amount reaches 99.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common.GameParameter;

//=================================================
// 
//=================================================
public class SlotListObject
{
    /// <summary>
    /// Child paths resolved once in the constructor; the sub-name and amount children may be
    /// absent.
    /// </summary>
    private const string PATH_SKILL_ICON = "SkillIcon";
    private const string PATH_ITEM_ICON = "Icon";
    private const string PATH_TEXT_NAME = "text_name";
    private const string PATH_TEXT_NAME_SUB = "text_name_sub";
    private const string PATH_TEXT_AMOUNT = "text_amount";

    private GameObject game_object;

    private SlotIcon skill_icon;
    private ItemIcon item_icon;
    private Text text_name;
    private Text text_name_sub;
    private Text text_amount;

    /// <summary>
    /// 選択状態 文字色
    /// </summary>
    private static readonly Color32 SELECT_COLOR_TEXT = new Color32(110, 50, 10, 255);

    /// <summary>
    /// 通常状態 文字色
    /// </summary>
    private static readonly Color32 NORMAL_COLOR_TEXT = new Color32(255, 245, 210, 255);

    /// <summary>
    /// 最大状態 文字色
    /// </summary>
    private static readonly Color32 MAX_COLOR_TEXT = new Color32(240, 0, 0, 255);


    /// <summary>
    /// Captured from the scene layout in the constructor so each SetIconParameter call can undo any
    /// change to the name's position and alignment.
    /// </summary>
    private readonly Vector2 default_name_pos;
    private readonly TextAnchor default_name_anchor;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="_gobj_root"></param>
    public SlotListObject(GameObject _gobj_root)
    {
        // With a null root nothing is looked up, and every field keeps its default.
        if (null == _gobj_root)
        {
            return;
        }

        game_object = _gobj_root;

        GameObject child_object = find_child_object(PATH_SKILL_ICON);
        // INVALID makes the SlotIcon a non-skill icon: it uses the bg child for its base and never
        // looks up count or gun children.
        skill_icon = new SlotIcon(child_object, UIBtlSpritesManager.Skill.INVALID);

        child_object = find_child_object(PATH_ITEM_ICON);
        item_icon = new ItemIcon(child_object);

        child_object = find_child_object(PATH_TEXT_NAME);
        // The text_name child must exist: find_child_object returns null for a missing child, and
        // GetComponent on null would throw here.
        text_name = child_object.GetComponent<Text>();
        default_name_pos = text_name.rectTransform.anchoredPosition;
        default_name_anchor = text_name.alignment;

        child_object = find_child_object(PATH_TEXT_NAME_SUB);
        // The sub-name and amount texts are optional, and ColorChangeText checks them for null.
        if (null != child_object)
        {
            text_name_sub = child_object.GetComponent<Text>();
        }

        child_object = find_child_object(PATH_TEXT_AMOUNT);
        if (null != child_object)
        {
            text_amount = child_object.GetComponent<Text>();
        }

        // 選択外の色に戻す
        ColorChangeText(false);
    }

    /// <summary>
    /// 
    /// </summary>
    public SlotIconParameter slotIconParameter { get; private set; }

    //------------------------------------------
    /// <summary>
    /// root からの相対パスで gameobject を検索
    /// </summary>
    /// <param name="_path"></param>
    /// <returns></returns>
    private GameObject find_child_object(string _path)
    {
        var child_transform = game_object.transform.Find(_path);

        if (null == child_transform)
        {
            return null;
        }

        return child_transform.gameObject;
    }

    //------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    public void SetIconParameter(SlotIconParameter _parameter)
    {
        // Stored before the null check, so a null clears the stored parameter while the row keeps
        // its previous visuals.
        slotIconParameter = _parameter;

        if (_parameter == null)
        {
            return;
        }

        // Position and alignment are restored before the name is written, so each parameter starts
        // from the scene layout.
        set_default_text_name_pos_and_alignment(); // 初期化

        text_name.text = _parameter.Name;

        // アイコンタイプによって表示分岐
        switch (_parameter.iconType)
        {
            // MAX, for example an item parameter whose page matches none of these types, only
            // updates the name text.
            case UIBtlSpritesManager.IconType.ACTION:
            case UIBtlSpritesManager.IconType.EMOTION:
                set_skill_panel(_parameter);
                break;

            case UIBtlSpritesManager.IconType.BULLETES:
                set_skill_panel(_parameter);
                // Bullets also get the sub-name line, after the icon is drawn.
                set_bullet(_parameter);
                break;

            default:
                break;
        }
    }

    //--------------------------------------------
    /// <summary>
    /// 文字を下揃え中央寄せに変更する場合、default に戻す
    /// </summary>
    private void set_default_text_name_pos_and_alignment()
    {
        text_name.rectTransform.anchoredPosition = default_name_pos;
        text_name.alignment = default_name_anchor;
    }

    //--------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    private void set_skill_panel(SlotIconParameter _parameter)
    {
        // スキルパネルアイコン有効化
        skill_icon.SetIcon(_parameter);
        skill_icon.SetVisible(true);
        item_icon.SetVisible(false);
    }

    //----------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    private void set_bullet(SlotIconParameter _parameter)
    {
        // Without gun data the sub-name is left as it was.
        if (_parameter.gunParam == null)
        {
            return;
        }

        // Only the main and sub shot buttons write the sub-name, showing the action name under the
        // bullet name; other buttons leave it unchanged.
        switch (_parameter.actionButtons)
        {
            case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
            case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
                text_name_sub.text = Singleton<TextDataManager>.Instance.GetActionNameText(_parameter.actionButtons);
                break;
        }
    }

    //-----------------------------------------
    /// <summary>
    /// 文字色をパレットで変更
    /// </summary>
    /// <param name="_is_select"></param>
    public void ColorChangeText(bool _is_select)
    {
        Color32 color;

        if (_is_select)
        {
            // 選択色に変更
            color = SELECT_COLOR_TEXT;
        }
        else
        {
            // 選択外の色に戻す
            color = NORMAL_COLOR_TEXT;
        }

        // The null checks let rows without optional texts share this method.
        if (null != text_name)
        {
            text_name.color = color;
        }

        if (null != text_name_sub)
        {
            text_name_sub.color = color;
        }

        if (null != text_amount)
        {
            Color32 max_color = color; // 弾薬数が規定以上の時、色を別にする

            // The threshold reads the stored parameter when this runs, not when SetIconParameter
            // runs. For example, an amount of 99 or more uses MAX_COLOR_TEXT, and 98 uses the
            // selected or normal color.
            if (null != slotIconParameter && 99 <= slotIconParameter.itemAmount)
            {
                max_color = MAX_COLOR_TEXT;
            }

            text_amount.color = max_color;
        }
    }
}
