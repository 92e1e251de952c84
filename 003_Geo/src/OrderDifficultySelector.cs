/*
 * Lists the orders of one difficulty list in a reusing scroll view. A fixed set of
 * OrderDifficultyContent objects is filled on demand when the scroll reports which data index a
 * given content object now shows. ShowOrderList replaces the data, resizes the scroll and selects
 * index 0, while Hide clears both the data and the notifier. A content tap is forwarded to the
 * registered IOrderDifficulySelectorNotifier unless the scroll is moving.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 討伐難易度案件表示コンポーネント.
/// </summary>
public class OrderDifficultySelector
	: MonoBehaviour
{
	[SerializeField]
	private ItemReuseScroll item_scroll = null;
	[SerializeField]
	private ItemReuseScrollBar scroll_bar = null;
	[SerializeField]
	private List<OrderDifficultyContent> order_contents = null;
	
	/// <summary>
	/// Cleared by Hide, so RegisterNotifier must be called again before taps reach a listener.
	/// </summary>
	private IOrderDifficulySelectorNotifier selector_notifier = null;
	private List<OrderListData> order_list_datas = new List<OrderListData>();
	public int orderListCount
	{
		get
		{
			return this.order_list_datas.Count;
		}
	}
	public OrderListData[] orderListDatas
	{
		get
		{
			// Returns a new array on each call, so changing it does not alter the stored list.
			return this.order_list_datas.ToArray();
		}
	}
	/// <summary>
	/// Keyed by GameObject name, the same name the scroll passes to on_item_changed.
	/// </summary>
	private Dictionary<string, OrderDifficultyContent> order_difficulty_content_dictionary
		= new Dictionary<string, OrderDifficultyContent>();
	
	private void Awake()
	{
		for (int contenIndex = 0;
			contenIndex < this.order_contents.Count;
			contenIndex++)
		{
			OrderDifficultyContent oneContent = this.order_contents[contenIndex];

			oneContent.RegisterCallback(this.on_select_button_data);
			// Dictionary.Add throws if two contents share a name, so each content object needs a
			// unique name.
			this.order_difficulty_content_dictionary.Add(oneContent.name, oneContent);
		}
		this.item_scroll.RegisterEvent(this.on_item_changed);
	}
	
	public void RegisterNotifier(IOrderDifficulySelectorNotifier _notifier)
	{
		this.selector_notifier = _notifier;
	}

	public void ShowOrderList(OrderListData[] _datas)
	{
		this.gameObject.SetActive(true);

		this.order_list_datas.Clear();
		if (null != _datas)
		{
			for (int i = 0;
				i < _datas.Length;
				i++)
			{
				OrderListData orderList = _datas[i];
				this.order_list_datas.Add(orderList);
			}
		}

		this.item_scroll.SetDataSize(this.order_list_datas.Count);
		this.item_scroll.ForceDataSelect(0);
		// The bar is visible only when the content is tall enough to scroll.
		this.scroll_bar.SetVisible(this.item_scroll.isEnableScrollableMoveHeight);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
		this.order_list_datas.Clear();
		this.selector_notifier = null;
	}
	
	/// <summary>
	/// Ignores names not in order_contents and indices outside 0..Count-1; with 5 orders, for
	/// example, index 5 is skipped.
	/// </summary>
	private void on_item_changed(int _data_number, string _obj_name)
	{
		if (!this.order_difficulty_content_dictionary.ContainsKey(_obj_name))
		{
			return;
		}
		if (_data_number < 0
			||	this.order_list_datas.Count <= _data_number)
		{
			return;
		}
		OrderDifficultyContent difficulty_content =
			this.order_difficulty_content_dictionary[_obj_name];
		OrderListData orderList = this.order_list_datas[_data_number];

		difficulty_content.SetData(orderList);
	}
	
	private void on_select_button_data(OrderListData _data)
	{
		// Taps made during a scroll movement are dropped, so a drag is not taken as a selection.
		if (this.item_scroll.isScrollMove)
		{
			return;
		}
		if (null != this.selector_notifier)
		{
			this.selector_notifier.OnSelectContentEvent(_data);
		}
	}
}
