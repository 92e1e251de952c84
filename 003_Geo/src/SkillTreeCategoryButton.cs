using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキルツリーカテゴリセレクタ ボタン
/// </summary>
public class SkillTreeCategoryButton
{
    /// <summary> テキスト文字列 </summary>
    private const string path_text = "text";

    /// <summary> ボタン間の距離 /// </summary>
    private const float pos_x = 260.0f;
    private const float pos_y = -120.0f;

    /// <summary> 固有のオブジェクト </summary>
    private GameObject root_obj;

    /// <summary> ボタン </summary>
    private CommonButton button;

    /// <summary> 文字 </summary>
    private Text name_text;

    /// <summary> ボタン番号 /// </summary>
    private int index_number;

    /// <summary> 自分を管理している親 /// </summary>
    private readonly SkillTreeCategorySelecter category_selecter;

    public SkillTreeCategoryButton(GameObject _root, SkillTreeCategorySelecter _selecter, int _index_number)
    {
        root_obj = _root;
        button = _root.GetComponent<CommonButton>();

        // 位置定義 :
        //  偶数番号は左 (pos_x * -1)、奇数番号は右 (pos_x)
        //  2つごとに pos_y ずつ下の行へ
        RectTransform rect_tr = _root.GetComponent<RectTransform>();
        // Two-column grid: even indices go left, odd go right, e.g. index 3 is at (260, -120) and
        // index 4 at (-260, -240).
        int pos_direction = _index_number % 2 == 0 ? // Xの向き
            -1 : 1;
        Vector2 pos = new Vector2(
            pos_x * (pos_direction),
            (int)(_index_number * 0.5) * pos_y);    // Yの位置
        rect_tr.anchoredPosition = pos;

        index_number = _index_number;

        category_selecter = _selecter;

        // 名前
        Transform child = _root.transform.FindChild(path_text);
        // Without a text child, name_text stays null and SetButton would fail when setting the
        // label.
        if (null == child)
            return;
        name_text = child.GetComponent<Text>();
    }

    /// <summary>
    /// ボタンの表示切り替え
    /// </summary>
    public void SetActive(bool _is_active)
    {
        root_obj.SetActive(_is_active);
    }

    /// <summary>
    /// 表示初期化
    /// </summary>
    public void SetButton(string _button_text, bool _is_selected)
    {
        // 文字
        name_text.text = _button_text;

        // 選択表示
        if (_is_selected)
        {
            // The current selection is shown as force-selected and gets no press response.
            button.SetForceSelect();
        }
        else
        {
            button.SetResponse(on_event_button);
        }

        // ボタンの色決定
        button.SetDestinationColor();
    }

    /// <summary>
    /// ボタンが押されたときのイベント
    /// </summary>
    private void on_event_button()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

        // Reports this button's creation index, which the selecter uses to index its current list.
        category_selecter.PushButton(index_number);
    }
}
