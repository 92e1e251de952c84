/*
 * Builds a scrolled list of learned factors, grouped by factor tree, with seven category buttons
 * that jump the scroll and highlight the category in view. Initialize wraps each recycled scroll
 * item object in a LearnedSkillGroup keyed by the object's name and registers
 * on_scroll_update_event, which the scroll calls to fill an item from list_scroll_data at a data
 * index. SetScrolData rebuilds list_scroll_data from master data and learned levels, appends a
 * trailing entry, sizes the scroll and wires the buttons. UpdateScroll moves the highlight by
 * comparing the scroll position with each entry's scrollHeight. Initialize must run first, because
 * the other methods use dic_scroll_group and the categories it gives the buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// ファクター一覧用
/// </summary>
[Serializable]
public class SkillLearnedListController
{
    /// <summary>
    /// Sizes both a_category_button and a_counterpart_category, so button index cnt always pairs
    /// with category index cnt.
    /// </summary>
    private const int category_button_num = 7;

    [SerializeField] private GameObject skill_list_root;

    [SerializeField] private GameObject prefab_scroll_factor_item;

    [SerializeField] private UIScrollRect scroll_rect;

    [SerializeField] private Text no_data_message;

    [SerializeField] private ItemUsedScroll used_scroll;

    [SerializeField] private CategoryButton[] a_category_button = new CategoryButton[category_button_num];



    /// <summary>
    /// This order sets which category each button gets in Initialize, and the order in which
    /// SetScrolData builds entries, so list_scroll_data is grouped by category in this order.
    /// </summary>
    private SkillCategoryID[] a_counterpart_category = new SkillCategoryID[category_button_num]
    {
        SkillCategoryID.ShortBlade,
        SkillCategoryID.LongBlade,
        SkillCategoryID.BusterBlade,
        SkillCategoryID.BoostHammar,
        SkillCategoryID.Offense,
        SkillCategoryID.Defense,
        SkillCategoryID.Assist,
    };

    /// <summary>
    /// Keyed by scroll item GameObject name, and Dictionary.Add throws on a repeated key, so the
    /// item objects need distinct names.
    /// </summary>
    private Dictionary<string, LearnedSkillGroup> dic_scroll_group = new Dictionary<string, LearnedSkillGroup>();

    /// <summary>
    /// Holds one entry per factor tree that has at least one learned factor, followed by one
    /// trailing entry that SetScrolData adds last.
    /// </summary>
    private List<LearnedSkillListData> list_scroll_data = new List<LearnedSkillListData>();

    public bool hasLearnedSkill { get; private set; }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        // Repeated calls return here, so no key is added twice and the scroll event is registered
        // only once.
        if (is_finit_initialize)
            return;

        foreach (GameObject i_scroll in used_scroll.arrayItemObjects)
        {
            LearnedSkillGroup learned_skill_group = new LearnedSkillGroup(i_scroll, prefab_scroll_factor_item, scroll_rect);
            dic_scroll_group.Add(i_scroll.name, learned_skill_group);
        }

        used_scroll.RegisterEvent(new OnScrollUsedEvent(on_scroll_update_event));


        for(int cnt = 0 ; cnt < a_category_button.Length ; ++cnt)
        {
            a_category_button[cnt].SetCategory(a_counterpart_category[cnt]);
            a_category_button[cnt].SetFilterActive(false);
        }

        is_finit_initialize = true;
    }

    /// <summary>
    /// データセット (ゲーム開始時)
    /// </summary>
    public void SetupData()
    {
        var e_i_group = dic_scroll_group.GetEnumerator();
        while (e_i_group.MoveNext())
        {
            e_i_group.Current.Value.SetupText();
        }

        // The message text is only set when a Text is assigned.
        if (no_data_message != null)
        {
            no_data_message.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NoLearnFactor);
        }
    }

    /// <summary>
    /// スクロールの更新
    /// </summary>
    private void on_scroll_update_event(int _data_num, string _group_name)
    {
        // The scroll can ask for an index past the data, for example when it has more item objects
        // than entries; such an item is left as it is.
        if (_data_num >= list_scroll_data.Count)
            return;

        LearnedSkillGroup learned_skill_group;
        // Group names that are not in dic_scroll_group are ignored.
        if (!dic_scroll_group.TryGetValue(_group_name, out learned_skill_group))
            return;

        learned_skill_group.UpdateItem(list_scroll_data[_data_num]);
    }

    /// <summary>
    /// オブジェクトの子を取得
    /// </summary>
    /// <param name="_parent"></param>
    /// <param name="_child_path"></param>
    /// <returns></returns>
    private GameObject get_game_obj_child(GameObject _parent, string _child_path)
    {
        if (_parent == null) return null;

        Transform find_obj = _parent.transform.Find(_child_path);

        if (null == find_obj) return null;

        return find_obj.gameObject;
    }


    /// <summary>
    /// Rebuilds the list from scratch. For example, if ShortBlade has two trees, one with factors
    /// learned at levels 3 and 1 and one with none learned, only the first tree is added, with two
    /// items.
    /// </summary>
    public void SetScrolData()
    {
        list_scroll_data.Clear();
        for(int cnt = 0 ; cnt < a_counterpart_category.Length ; ++cnt)
        {
            SkillCategoryID category = a_counterpart_category[cnt];
            FactorTreePlaceMaster[] place_master = MasterDataManager.factorTreeData.GetCategoryArray(category);
            foreach(FactorTreePlaceMaster master in place_master)
            {
                // Collects every factor id in the tree; each id's learned level decides whether it
                // appears.
                int[] learnable_ids = MasterDataManager.factorTreeData.GetAllFactorIdInTree(master.FactorTreeId.skillTreeID);

                LearnedSkillListData learned_tree_data = new LearnedSkillListData(master, false);
                for(int factor_cnt = 0 ; factor_cnt < learnable_ids.Length ; ++factor_cnt)
                {
                    int factor_id = learnable_ids[factor_cnt];
                    int learned_lv = SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.GetFactorLevel(factor_id);
                    // Level 0 means the factor is not learned, so it gets no item.
                    if (learned_lv == 0)
                        continue;

                    string factor_name = Singleton<SkillDataManager>.Instance.GetFactorName(factor_id);
                    learned_tree_data.AddItemData(new LearnedSkillListData.ItemData(factor_name, learned_lv));
                }

                // Trees with no learned items are left out entirely.
                if (learned_tree_data.currentItemCount > 0)
                    list_scroll_data.Add(learned_tree_data);
            }
        }

        // Computed before the trailing entry is added, so the flag reflects real entries only.
        hasLearnedSkill = list_scroll_data.Count > 0;
        if (hasLearnedSkill)
        {
            no_data_message.gameObject.SetActive(false);
        }
        else
        {
            no_data_message.gameObject.SetActive(true);
        }

        // The trailing entry has no master and is always appended. The data size becomes real
        // entries + 1, which is 1 when nothing is learned.
        list_scroll_data.Add(new LearnedSkillListData(null, true));

        // The total height covers every entry, including the trailing one, plus the scroll's item
        // spacing.
        scroll_height = LearnedSkillGroup.CalclateTotalHeight(list_scroll_data.ToArray(), used_scroll.itemSpacing);

        used_scroll.SetDataSize(list_scroll_data.Count);
        used_scroll.SetMaxHeight(scroll_height);

        used_scroll.ForceDataSelect(0, 0f);
        for(int cnt = 0 ; cnt < a_category_button.Length ; ++cnt)
        {
            // The lambda captures cnt, and FindIndex runs immediately inside this iteration, so it
            // sees the current button's category.
            int index = list_scroll_data.FindIndex(a => { return a.skillTreeID.skillCategoryID == a_counterpart_category[cnt]; });
            // A category with no entries gets a deactivated button. Any other button gets a
            // callback that carries its own index.
            if(index < 0)
            {
                a_category_button[cnt].commonButton.SetDeactive();
            }
            else
            {
                a_category_button[cnt].commonButton.SetResponse(new CommonButton.CallbackWithInteger(on_category_icon_event), cnt);
            }
        }
    }

    /// <summary>
    /// アクティブ化
    /// </summary>
    public void SetActive(bool _b_is_active)
    {
        // Changes the root's active state only when it differs from the requested one.
        if (skill_list_root.activeSelf != _b_is_active)
            skill_list_root.SetActive(_b_is_active);

        if (_b_is_active)
        {
            ResetScroll();

            used_scroll.ForceDataSelect(0, 0f);

            // Refreshes each group's colour whenever the list is shown.
            var e_i_group = dic_scroll_group.Values.GetEnumerator();
            while (e_i_group.MoveNext())
                e_i_group.Current.SetDestinationColor();
        }
    }

    /// <summary>
    /// スクロールを先頭に戻す
    /// </summary>
    public void ResetScroll()
    {
        used_scroll.ForceDataSelect(0, 0f);
    }

    /// <summary>
    /// Because entries are grouped by category, FindIndex lands on that category's first tree, and
    /// the scroll moves to that entry's scrollHeight. A category with no entries leaves the scroll
    /// where it is.
    /// </summary>
    private void change_page_category(SkillCategoryID _next_category)
    {
        int index = list_scroll_data.FindIndex(a => { return a.skillTreeID.skillCategoryID == _next_category; });
        if(index < 0)
        {
            return;
        }

        // スクロール位置を変更するイベント送信
        used_scroll.ForceDataSelect(index, list_scroll_data[index].scrollHeight);
    }

    private void on_category_icon_event(int _idx)
    {
        // Registers this handler again with the same index each time it fires, before the early
        // return below.
        a_category_button[_idx].commonButton.SetResponse(new CommonButton.CallbackWithInteger(on_category_icon_event), _idx);

        // Pressing the button of the category already highlighted does nothing more, not even the
        // sound.
        if (a_counterpart_category[_idx] == old_select_category)
            return;

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);

        change_page_category(a_counterpart_category[_idx]);
    }




    public const float contentDefaultPosY = 360f;
    private const float scroll_bar_move_range = 560.0f;

    public void UpdateScroll()
    {
        // Nothing is updated while the list root is not active in the hierarchy.
        if (!skill_list_root.activeInHierarchy)
            return;

        update_category_icon();
    }

    private float scroll_height;

    /// <summary>
    /// Added to the current height, so an entry counts as reached 5 units before the scroll exactly
    /// reaches its scrollHeight.
    /// </summary>
    private const float calc_clearrance = 5.0f;

    private bool is_finit_initialize;



    /// <summary>
    /// Walks from the last entry to the first, and the first entry whose scrollHeight is at or
    /// below the current height plus 5 decides the category. For example, with entries at 0, 400
    /// and 900 and currentHeight 396, the walk checks 401 &gt;= 900 (false), then 401 &gt;= 400
    /// (true), so it picks the second entry.
    /// </summary>
    private void update_category_icon()
    {
        float current_height = used_scroll.currentHeight + calc_clearrance;

        for(int cnt = list_scroll_data.Count - 1 ; cnt >= 0 ; --cnt)
        {
            if(current_height >= list_scroll_data[cnt].scrollHeight)
            {
                SkillCategoryID current_category = list_scroll_data[cnt].skillTreeID.skillCategoryID;
                // If the category has not changed, the filters are left untouched.
                if (old_select_category == current_category) return;
                foreach(CategoryButton c_button in a_category_button)
                {
                    // Turns off the old button's filter, unless the old category is Invalid, then
                    // turns on the filter of the button matching the new category.
                    if(c_button.skillCategory == old_select_category)
                    {
                        if (old_select_category != SkillCategoryID.Invalid)
                        {
                            c_button.SetFilterActive(false);
                        }
                        continue;
                    }
                    if(c_button.skillCategory == current_category)
                    {
                        c_button.SetFilterActive(true);
                        continue;
                    }
                }
                old_select_category = current_category;
                break;
            }
        }
    }

    /// <summary>
    /// The category highlighted last. update_category_icon uses it to skip redundant filter
    /// changes, and on_category_icon_event uses it to ignore presses on the current category.
    /// </summary>
    private SkillCategoryID old_select_category;

    /// <summary>
    /// Pairs a CommonButton with a filter object that is shown as the highlight. Its category is
    /// set once in Initialize.
    /// </summary>
    [Serializable]
    private class CategoryButton
    {
        [SerializeField] public CommonButton commonButton;
        [SerializeField] private GameObject filter_object;

        public SkillCategoryID skillCategory { get; private set; }

        public void SetCategory(SkillCategoryID _category)
        {
            skillCategory = _category;
        }

        public void SetFilterActive(bool _is_active)
        {
            filter_object.SetActive(_is_active);
        }
    }

}
