/*
 * Binds one row of the buff list to its child objects. The constructor looks up the icon, the
 * gauge image and two text labels under a given root and styles them once. SetBuff fills them from
 * a BuffParameter or hides the row. UpdateGauge is called repeatedly while the list is shown and
 * resizes the gauge from the remaining time of the parameter stored by the last non-null SetBuff.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバフの一覧のオブジェクト
/// </summary>
public class BuffListObject
{
    private readonly Color TEXT_COLOR = new Color32(0xFF, 0xF5, 0xD2, 0xFF);  // #FFF5D2
    private const int ICON_GAUGE_SIZE = 64;

    private const string PATH_TEXT_NAME = "text_name";
    private const string PATH_TEXT_INFO = "text_info";
    private const string PATH_ICON = "Icon";
    private const string PATH_ICON_GAUGE = "Icon/gauge";

    private GameObject gobj_root;
    private ItemIcon icon;
    private Text text_name;
    private Text text_info;
    private Image image_gauge;

    private BuffParameter buff_param;

    public BuffListObject(GameObject _gobj_root)
    {
        this.gobj_root = _gobj_root;

        {
            GameObject gobj_icon = this.find_child(PATH_ICON);

            icon = new ItemIcon(gobj_icon);
        }
        {
            // The gauge starts as a full 64 by 64 square, and later only its height changes.
            GameObject gobj_gauge = this.find_child(PATH_ICON_GAUGE);

            image_gauge = gobj_gauge.GetComponent<Image>();
            image_gauge.rectTransform.sizeDelta = new Vector2(ICON_GAUGE_SIZE, ICON_GAUGE_SIZE);
        }
        {
            GameObject gobj_name = find_child(PATH_TEXT_NAME);
            text_name = gobj_name.GetComponent<Text>();

            text_name.color = TEXT_COLOR;
        }
        {
            GameObject gobj_info = find_child(PATH_TEXT_INFO);
            text_info = gobj_info.GetComponent<Text>();

            text_info.color = Color.white;
        }
    }

    /// <summary>
    /// Returns null when the root or the child at the slash-separated path is missing. The
    /// constructor calls GetComponent on the result without a check, so all four children must
    /// exist.
    /// </summary>
    private GameObject find_child(string _path)
    {
        if(null == gobj_root)
        {
            return null;
        }
        Transform child = gobj_root.transform.Find(_path);

        if(null == child)
        {
            return null;
        }

        return child.gameObject;
    }

    public void SetBuff(BuffParameter _buff_param)
    {
        if(null == _buff_param)
        {
            // A null parameter only hides the row, and the previously stored buff_param is kept.
            this.gobj_root.SetActive(false);
            return;
        }

        this.gobj_root.SetActive(true);

        this.buff_param = _buff_param;
        this.icon.SetIcon(_buff_param.iconParam);

        this.text_name.text = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Buff, _buff_param.buffMaster.NameId);
        this.text_info.text = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Buff, _buff_param.buffMaster.TextId);
    }

    public void UpdateGauge()
    {
        if (this.buff_param == null) { return; }

        Vector2 gauge_size = this.image_gauge.rectTransform.sizeDelta;

        // The gauge grows as time runs out. With remainTimeRate 0.25 the rate is 0.75 and the
        // height is 64 × 0.75 = 48, while the width keeps its current value.
        float gauge_rate = 1.0f - this.buff_param.remainTimeRate;

        gauge_size.y = ICON_GAUGE_SIZE * gauge_rate;

        this.image_gauge.rectTransform.sizeDelta = gauge_size;
    }
}
