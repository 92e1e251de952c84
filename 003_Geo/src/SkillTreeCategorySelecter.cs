/*
 * A popup that lists choices for the skill tree view in two modes. Weapon mode lists the
 * SkillCategoryIDs under a base category; Skill mode lists the factor tree place masters of one
 * category. ActivateWeapon stores the tree id and fills the matching list. active_window then
 * registers with WindowFocusManager, shows the popup, creates buttons as needed (extras are kept
 * and hidden), stretches the background and labels each button. A press calls PushButton with the
 * button's index, which closes the popup and forwards the chosen entry to SkillMenuManager.
 * Escape, the close button and ForceClose all close through close_window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// スキルツリーのスキル表示切り替え
/// </summary>
public class SkillTreeCategorySelecter : MonoBehaviour, IWindow
{
    /// <summary>
    /// 選択肢の行が増えた際の背景の伸ばす値
    /// </summary>
    private const float rect_add_height = 122f;

    [SerializeField] private GameObject obj_filter;
    [SerializeField] private PopUpWindow pop_up;
    [SerializeField] private CommonButton button_close;
    [SerializeField] private Text text_explain;
    [SerializeField] private GameObject prefab_button;
    [SerializeField] private Transform button_parent;

    [SerializeField] private RectTransform rect_back_all;
    [SerializeField] private RectTransform rect_back_small;


    /// <summary> 生成したボタン情報 </summary>
    private List<SkillTreeCategoryButton> list_category_button = new List<SkillTreeCategoryButton>();

    /// <summary> 表示する大項目 /// </summary>
    private List<SkillCategoryID> list_category = new List<SkillCategoryID>();

    /// <summary> 表示するスキルツリー /// </summary>
    private List<FactorTreePlaceMaster> list_place_data = new List<FactorTreePlaceMaster>();

    /// <summary> 表示カテゴリ </summary>
    private CategoryType current_category;

    /// <summary> 伸ばす対象の元サイズ </summary>
    private Vector2 back_all_default_size = new Vector2(1240.0f, 324.0f);
    private Vector2 back_small_default_size = new Vector2(1090.0f, 132.0f);

    /// <summary> 所属しているスキルツリーカテゴリ </summary>
    private SkillTreeID skill_tree_id;

    /// <summary>
    /// 表示優先度
    /// </summary>
    public WindowPriority Priority
    {
        // A fixed priority passed to the window focus system.
        get { return WindowPriority.FactorMenuCategorySelector; }
    }

    /// <summary>
    /// 操作受付可能か
    /// </summary>
    public bool IsEnableControll { get; private set; }

    #region ウィンドウのアクティブフック
    /// <summary> [esc] ウィンドウを閉じる</summary>
    public void OnEscape()
    {
        close_window(false);
    }
    #endregion //ウィンドウのアクティブフック


    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        // 閉じるボタンは常に同じ
        button_close.SetResponse(on_event_close);
        // Starts hidden immediately, with the filter off.
        pop_up.HideImmediately();
        obj_filter.SetActive(false);
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    private void on_event_close()
    {
        // 閉じるボタンは常に同じ
        button_close.SetResponse(on_event_close);

        // Plays the cancel sound, then closes with animation.
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);

        close_window(false);
    }

    /// <summary>
    /// スキルツリーのカテゴリ変更
    /// </summary>
    public void ActivateWeapon( SkillTreeID _skill_tree_id, CategoryType _type)
    {
        // Stored so active_window can mark the button matching the current tree or category as
        // selected.
        skill_tree_id = _skill_tree_id;

        switch( _type )
        {
            // ボタン → 大項目
            case CategoryType.Weapon:
                // Weapon mode passes the base category id and Skill mode passes the category id,
                // and each argument type picks a different active_weapon overload.
                active_weapon( _skill_tree_id.skillBaseCategoryID );
                break;
             
            // 大項目→ スキルツリー
            case CategoryType.Skill:
                active_weapon(_skill_tree_id.skillCategoryID );
                break;
        }
    }

    private void active_weapon(SkillBaseCategoryID _base_category)
    {
        text_explain.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.WeaponCategoryWindow);

        list_category.Clear();

        switch( _base_category )
        {
            // 大項目：ブレード選択
            case SkillBaseCategoryID.Blades:
                list_category.Add(SkillCategoryID.ShortBlade);
                list_category.Add(SkillCategoryID.LongBlade);
                list_category.Add(SkillCategoryID.BusterBlade);
                list_category.Add(SkillCategoryID.BoostHammar);
                break;

            // 大項目：トリガー選択(なし)
            case SkillBaseCategoryID.Guns:
                // Guns leaves the list empty, but the window still opens, with no buttons shown.
                break;

            // 大項目：ギア選択
            case SkillBaseCategoryID.Passive:
                list_category.Add(SkillCategoryID.Offense);
                list_category.Add(SkillCategoryID.Defense);
                list_category.Add(SkillCategoryID.Assist);
                break;

            default:
                // Any other base category returns without opening; the list is left cleared.
                return;
        }

        active_window( CategoryType.Weapon );
    }

    private void active_weapon(SkillCategoryID _weapon_category)
    {
        text_explain.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SkillCategoryWindow);

        list_place_data.Clear();

        // Fills the tree list from master data for the chosen category.
        list_place_data.AddRange(MasterDataManager.factorTreeData.GetCategoryArray(_weapon_category));

        active_window( CategoryType.Skill);
    }


    /// <summary>
    /// ウィンドウのオープン
    /// </summary>
    private void active_window(CategoryType _category)
    {
        // フォーカスシステムにウィンドウを登録
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);

        IsEnableControll = true;

        current_category = _category;

        // 表示
        pop_up.Show();
        obj_filter.SetActive(true);

        // スロットの表示分
        int num_of_display = current_category == CategoryType.Weapon ?
            list_category.Count : list_place_data.Count;

        // 数が増えていた際に生成処理
        if (num_of_display > list_category_button.Count)
        {
            // 増えていたら生成ルーティン
            int instance_num = num_of_display - list_category_button.Count;

            // Each new button gets the current count as its index, so button indexes always match
            // list positions, and the index also fixes the button's layout position.
            for(int loop = 0 ; loop < instance_num ; ++loop)
            { 
                GameObject button_instance = Instantiate(prefab_button);
                button_instance.transform.SetParent(button_parent);
                button_instance.transform.localScale = Vector3.one;
                list_category_button.Add(new SkillTreeCategoryButton(button_instance, this,list_category_button.Count));
            }
        }

        // 背景の伸縮処理
        float add_height = rect_add_height * (int)( (num_of_display - 1) * 0.5f);
        // The number of extra rows is (int)((n - 1) * 0.5). For example, 4 entries give (int)1.5 =
        // 1, adding 122; 2 entries give (int)0.5 = 0; 0 entries give (int)(-0.5) = 0, because the
        // cast truncates toward zero.
        rect_back_all.sizeDelta = new Vector2(back_all_default_size.x, back_all_default_size.y + add_height);
        rect_back_small.sizeDelta = new Vector2(back_small_default_size.x, back_small_default_size.y + add_height);

        // すべてのボタンに対して設定
        // 必要な分は表示して 余分は 非表示
        for (int i = 0; i < list_category_button.Count; ++i )
        {
            if (i < num_of_display)
            {
                list_category_button[i].SetActive(true);

                bool is_selected = false;
                string button_name = string.Empty;

                // 表示種類で分ける
                if (current_category == CategoryType.Weapon)                    // 大項目を表示
                {
                    button_name = SkillTreeTextHelper.CategoryName(list_category[i]);
                    // Selected when it matches the stored tree's category; SetButton then
                    // force-selects it instead of giving it a press callback.
                    is_selected = list_category[i] == skill_tree_id.skillCategoryID ? true : false;
                }
                else                                                            // スロットを表示
                {
                    button_name = list_place_data[i].NameText;
                    is_selected = list_place_data[i].FactorTreeId.skillTreeID == skill_tree_id.skillTreeID ? true : false;
                }

                list_category_button[i].SetButton(button_name,is_selected);

            }
            else
            {
                // Buttons beyond the current count are hidden, not destroyed.
                list_category_button[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    /// <param name="_is_immidiate"></param>
    private void close_window(bool _is_immidiate)
    {
        // ForceClose hides the popup immediately; escape and button presses use the animated hide.
        if (_is_immidiate)
        {
            pop_up.HideImmediately();
        }
        else
        {
            pop_up.Hide();
        }

        obj_filter.SetActive(false);

        // フォーカスシステムで操作を受け付けない
        IsEnableControll = false;
        // Control is disabled before the window is removed from the focus system.
        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
    }

    /// <summary>
    /// ボタンを押したときのイベント
    /// </summary>
    public void PushButton(int _id)
    {
        // ウィンドウを閉じる
        close_window(false);

        // 負数はノータッチで終了
        if (0 > _id) return;

        // current_category decides which list the index refers to, and out-of-range indexes are
        // ignored.
        switch( current_category )
        {
            case CategoryType.Weapon:
                if (list_category.Count > _id)
                {
                    SingletonMonoBehaviour<SkillMenuManager>.Instance.ChangeTreeCategory(list_category[_id]);
                }
                break;

            case CategoryType.Skill:
                if (list_place_data.Count > _id)
                {
                    SingletonMonoBehaviour<SkillMenuManager>.Instance.ChangeFactorTree(list_place_data[_id]);
                }
                break;

            default:break;
        }

    }

    /// <summary>
    /// 強制的に閉じる
    /// </summary>
    public void ForceClose()
    {
        // SkillMenuManager calls this when it resets its windows.
        close_window(true);
    }


    /// <summary>
    /// 表示種類：武器選択,カテゴリ選択
    /// </summary>
    public enum CategoryType
    {
        /// <summary> 武器選択画面 </summary>
        Weapon,
        /// <summary> スキルカテゴリ選択 </summary>
        Skill,
    }


}
