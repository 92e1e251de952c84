/*
 * Feeds a list of OrderListData into a reusing scroll view backed by a fixed pool of
 * OrderListContent rows. Awake registers each row by GameObject name and hooks the scroll's change
 * event. When the scroll assigns a data index to a row, on_item_changed looks the row up by name
 * and calls SetData. A tap on a row travels back through on_select_button_data to the registered
 * notifier, unless the scroll is moving.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OrderListSelector : MonoBehaviour
{
    [SerializeField]
    private ItemReuseScroll item_scroll;

    [SerializeField]
	private ItemReuseScrollBar scroll_bar;

    [SerializeField]
    private List<OrderListContent> order_contents;

    private IOrderListSelectorNotifier selector_notifier = null;

    private List<OrderListData> order_list_datas = new List<OrderListData>();
    private Dictionary<string, OrderListContent> order_list_content_dictionary = new Dictionary<string, OrderListContent>();

	public int orderListCount { get { return order_list_datas.Count; } }
	public OrderListData[] orderListDatas { get { return order_list_datas.ToArray(); } }
	public List<OrderListContent> orderListContent { get { return order_contents; } }

    private void Awake()
    {
        for (int i = 0; i < order_contents.Count; ++i)
        {
            OrderListContent content = order_contents[i];
            content.RegisterCallback(on_select_button_data);
            // Row names are the dictionary keys, so each row needs a unique name; Dictionary.Add
            // throws on a duplicate.
            order_list_content_dictionary.Add(content.name, content);
        }

        item_scroll.RegisterEvent(on_item_changed);
    }

    public void RegisterNotifier(IOrderListSelectorNotifier _notifier)
    {
        this.selector_notifier = _notifier;
    }

    public void ShowOrderList(OrderListData[] _datas)
    {
        this.gameObject.SetActive(true);

        order_list_datas.Clear();

        if (null != _datas)
        {
            for (int i = 0; i < _datas.Length; ++i)
            {
                OrderListData data = _datas[i];
                order_list_datas.Add(data);
            }
        }

        item_scroll.SetDataSize(order_list_datas.Count);
        // Selection is reset to the first entry on every call.
        item_scroll.ForceDataSelect(0);

		scroll_bar.SetVisible(item_scroll.isEnableScrollableMoveHeight);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);

		order_list_datas.Clear();
        // After Hide, taps reach nobody until RegisterNotifier is called again.
        selector_notifier = null;
	}
    
    private void on_item_changed(int _data_number, string _obj_name)
    {
        if (!order_list_content_dictionary.ContainsKey(_obj_name))
        {
            return;
        }

        // Indices outside the current list leave the row as it is.
        if (_data_number < 0 || _data_number >= order_list_datas.Count)
        {
            return;
        }

        OrderListContent content = order_list_content_dictionary[_obj_name];
        OrderListData data = order_list_datas[_data_number];

        content.SetData(data);
    }

    private void on_select_button_data(OrderListData _data)
    {
        if (item_scroll.isScrollMove) return;

        if (selector_notifier != null)
        {
            selector_notifier.OnSelectContentEvent(_data);
        }
    }
}
