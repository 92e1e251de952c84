/*
 * Connects an ItemReuseScroll to a radio button group so the selected data row stays selected as
 * pooled elements are recycled. The constructor maps each pooled object's name to its T component
 * and subscribes to the name-based scroll event and to the radio button response. Selection is
 * stored as the component's selectorIndex, and each rebind selects or deselects the element by
 * comparing against that value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemReuseScrollRadioCommonSelector<T> where T : Component, ISelectorData {
	public delegate void ScrollItemUsedCallback(T _component, int _data_number);
	public delegate void SelectRadioButtonCallback(T _component);

	/// <summary>
	/// Data count at or above which ScrollDataSetting shows the scroll bar.
	/// </summary>
	private readonly int SCROLLBAR_SHOW_DATA_COUNT;
	private const int INVALID_ID = -1;

	private ItemReuseRadioCommonButton radio_button;
	private ItemReuseScroll item_scroll;
	private ItemReuseScrollBar scroll_bar;

	private ScrollItemUsedCallback scroll_used_callback;
	private SelectRadioButtonCallback select_radio_button_callback;

	private Dictionary<string, T> name_object_dictionary = new Dictionary<string, T>();
	private int selected_data_index = INVALID_ID;

	public ItemReuseScrollRadioCommonSelector(ItemReuseRadioCommonButton _radio_button, ItemReuseScroll _item_scroll, ItemReuseScrollBar _scroll_bar, int _scrollbar_show_data_count) {
		radio_button = _radio_button;
		item_scroll = _item_scroll;
		scroll_bar = _scroll_bar;
		SCROLLBAR_SHOW_DATA_COUNT = _scrollbar_show_data_count;

		item_scroll.RegisterEvent(new OnScrollUsedEvent(on_scroll_used_event));
		name_object_dictionary.Clear();
		GameObject[] _array_items = item_scroll.arrayItemObjects;
		for(int _i = 0; _i < _array_items.Length; ++_i) {
			T _component = _array_items[_i].GetComponent<T>();
			if(null == _component) {
				continue;
			}
			// Dictionary.Add throws on a repeated key, so pooled objects holding T need unique
			// names.
			name_object_dictionary.Add(_array_items[_i].name, _component);
		}
		radio_button.SetResponse(on_select_radio_button);
	}

	// 開きなおしたとか、更新されるときにオブジェクトの状態を反映させる為
	private void on_scroll_used_event(int _data_number, string _obj_name) {
		if(!name_object_dictionary.ContainsKey(_obj_name)) {
			return;
		}

		T _component = name_object_dictionary[_obj_name];

		// The caller's callback runs before the comparison, so any selectorIndex it assigns for
		// the new data row decides the selection state.
		if(null != scroll_used_callback) {
			scroll_used_callback(_component, _data_number);
		}

		if(_component.selectorIndex == selected_data_index) {
			radio_button.SelectImmediate(_obj_name);
		} else {
			radio_button.DeselectImmediate(_obj_name);
		}
	}

	// ラジオボタンを選択した時
	private void on_select_radio_button(string _select_object_name) {
		if(name_object_dictionary.ContainsKey(_select_object_name) == false) {
			return;
		}

		T _component = name_object_dictionary[_select_object_name];

		if(null != select_radio_button_callback) {
			select_radio_button_callback(_component);
		}

		selected_data_index = _component.selectorIndex;
	}

	public void RegisterEvent(ScrollItemUsedCallback _scroll_used_callback, SelectRadioButtonCallback _select_radio_button_callback) {
		scroll_used_callback = _scroll_used_callback;
		select_radio_button_callback = _select_radio_button_callback;
	}

	public void ScrollDataSetting(int _data_count, bool _force_move_top) {
		item_scroll.SetDataSize(_data_count);
		// Clears the stored selection, then either jumps to the first row or rebinds the current
		// window to the new data.
		selected_data_index = INVALID_ID;

		if(_force_move_top) {
			item_scroll.ForceDataSelect(0);
		} else {
			item_scroll.Refresh();
		}

		bool _scroll_bar_enable = _data_count >= SCROLLBAR_SHOW_DATA_COUNT ? true : false;
		scroll_bar.SetVisible(_scroll_bar_enable);
	}

	public void Deselected() {
		radio_button.DeselectImmediateAll();
		selected_data_index = INVALID_ID;
	}
}
