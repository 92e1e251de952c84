/*
 * Shows a list of party purposes in a scroll view that reuses a fixed set of content objects.
 * Awake maps each object by name, and when the scroll reports which data index an object now
 * displays, on_item_changed gives it the matching purpose. ShowPartyList copies the data, resizes
 * the scroll, selects the first entry and shows the scrollbar for long lists. A click on a card is
 * passed to the registered notifier unless the scroll is moving. Hide clears the data and the
 * notifier, so RegisterNotifier must be called again before the next use.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyPurposeSelector : MonoBehaviour
{
    // スクロールバーを表示する目的カードの数
    private const int SHOW_SCROLLBAR_ITEM_COUNT = 9;


    // 目的カードのスクロールview
    [SerializeField]
    private ItemReuseScroll item_scroll;
    // 目的カードのスクロールbar
    [SerializeField]
    private ItemReuseScrollBar scroll_bar;

    // スクロールviewの更新対象となる目的カード
    [SerializeField]
    private List<PartyPurposeContent> purpose_contents;

    // 目的カードデータのリスト
    private List<PartyManager.Purpose> purpose_list_datas = new List<PartyManager.Purpose>();
    // 目的カードがセットされた辞書 ::: オブジェクト名で参照可能
    private Dictionary<string, PartyPurposeContent> purpose_list_content_dictionary = new Dictionary<string, PartyPurposeContent>();

    // 通知クラス
    private IPurposeListSelectorNotifier selector_notifier;




    public int purposeListCount
    {
        get { return purpose_list_datas.Count; }
    }

    /// <summary>
    /// ToArray returns a new array on each call, so callers cannot change the internal list.
    /// </summary>
    public PartyManager.Purpose[] purposeListDatas
    {
        get { return purpose_list_datas.ToArray(); }
    }




    // 初期化
    private void Awake()
    {
        // The dictionary key is the GameObject name, and Dictionary.Add throws on a duplicate key,
        // so each content object needs a unique name.
        for (int i = 0; i < purpose_contents.Count; i++)
        {
            PartyPurposeContent content = purpose_contents[i];

            // コンテンツ用の処理登録
            content.RegisterCallback((data) => on_select_button_data(data));

            // 全コンテンツをリストに登録
            purpose_list_content_dictionary.Add(content.name, content);
        }

        // スクロールview用の処理登録
        item_scroll.RegisterEvent(on_item_changed);
    }

    // 目的カード選択用の通知クラスを登録
    public void RegisterNotifier(IPurposeListSelectorNotifier _notifier)
    {
        selector_notifier = _notifier;
    }




    // 目的カードリスト表示
    public void ShowPartyList(PartyManager.Purpose[] _datas)
    {
        gameObject.SetActive(true);

        // データをセット
        purpose_list_datas.Clear();
        if (_datas != null)
        {
            for (int i = 0; i < _datas.Length; i++)
            {
                PartyManager.Purpose purpose_data = _datas[i];
                purpose_list_datas.Add(purpose_data);
            }
        }

        item_scroll.SetDataSize(purpose_list_datas.Count);  // スクロールビューを初期化
        item_scroll.ForceDataSelect(0);                     // 先頭のボタンを選択させる

        // For example, 8 purposes keep the scrollbar hidden and 9 or more show it.
        scroll_bar.SetVisible(purpose_list_datas.Count >= SHOW_SCROLLBAR_ITEM_COUNT);
    }

    // 移動の有効状態のセット
    public void SetEnable(bool _is_enable)
    {
        for (int i = 0; i < purpose_contents.Count; i++)
        {
            purpose_contents[i].SetEnable(_is_enable);
        }

        item_scroll.SetEnableMove(_is_enable);
        scroll_bar.SetEnable(_is_enable);
    }

    // 非表示
    public void Hide()
    {
        gameObject.SetActive(false);
        purpose_list_datas.Clear();

        selector_notifier = null;
    }




    // 目的カードを更新
    private void on_item_changed(int _data_number, string _obj_name)
    {
        // Calls for unknown objects or out-of-range indices are ignored. For example, with 3
        // purposes, index 3 leaves the object unchanged.
        if (!purpose_list_content_dictionary.ContainsKey(_obj_name)) { return; }
        if (_data_number < 0 || _data_number >= purpose_list_datas.Count) { return; }

        PartyPurposeContent content = purpose_list_content_dictionary[_obj_name];
        PartyManager.Purpose data = purpose_list_datas[_data_number];

        content.SetData(data);
    }

    // 目的カードのサムネイルボタンが押下された
    private bool on_select_button_data(PartyManager.Purpose _data)
    {
        // Returns false while the scroll is moving, so a drag is not taken as a selection.
        // Otherwise it returns true even when no notifier is registered.
        if (item_scroll.isScrollMove) { return false; }

        // 目的カードのデータが選択された通知
        if (selector_notifier != null)
        {
            selector_notifier.OnSelectContentEvent(_data);
        }

        return true;
    }
}
