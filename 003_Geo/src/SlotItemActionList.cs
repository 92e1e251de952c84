/*
 * Builds and shows a scrollable list of consumable items from the bag inventory. The constructor
 * looks up the root object through the SlotConfigMenuManager singleton, then finds the scroll view
 * and scroll bar under it and joins them in a SlotScrollItemList with a selection callback. Each
 * SetActive(true) rebuilds the list, starting with an empty entry. A selected entry is passed to
 * the menu manager, followed by a confirm sound.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム選択の一覧コンポーネント
/// </summary>
public class SlotItemActionList
{
	/// <summary>
	/// ルートオブジェクト
	/// </summary>
	private const string PATH_ROOT = "SlotItemSelect/ItemList";

	/// <summary>
	/// 同時にスクロールできる数
	/// </summary>
	private const int SHOW_SCROLL_BAR_COUNT = 5;

	/// <summary>
	/// スクロールリストのパス
	/// </summary>
	private const string PATH_SCROLL_RECT		= "Mask/ScrollView";
	private const string PATH_SCROLL_BAR		= "ScrollBar";

	/// <summary>
	/// ルートオブジェクト
	/// </summary>
	private GameObject game_object;

	#region UI

	/// <summary> スクロール用のリスト </summary>
	private SlotScrollItemList	scroll_item_list;

	#endregion

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SlotItemActionList()
	{
		// The root is looked up once here, and both child lookups below read game_object, so the
		// manager and root must already exist when this is constructed.
		game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject(PATH_ROOT);

		ItemReuseScroll scroll = find_child_component<ItemReuseScroll>(PATH_SCROLL_RECT);
		ItemReuseScrollBar bar = find_child_component<ItemReuseScrollBar>(PATH_SCROLL_BAR);
		scroll_item_list = new SlotScrollItemList(scroll, bar, SHOW_SCROLL_BAR_COUNT);
		scroll_item_list.SetSelectEvent(on_button_select_event);
	}

	/// <summary>
	/// 子オブジェクトを取得する
	/// </summary>
	/// <param name="_path"></param>
	/// <returns></returns>
	private GameObject find_child_object(string _path)
	{
		// A missing path gives null, and both helpers pass that null on instead of throwing, so a
		// wrong path reaches SlotScrollItemList as a null scroll or bar.
		Transform child = game_object.transform.FindChild(_path);
		if (null == child) { return null; }

		return child.gameObject;
	}

	/// <summary>
	/// 子コンポーネントを取得する
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="_path"></param>
	/// <returns></returns>
	private T find_child_component<T>(string _path) where T : Component
	{
		GameObject child = find_child_object(_path);
		if (null == child) { return null; }

		T component = child.GetComponent<T>();
		if (null == component) { return null; }
		return component;
	}

	#region active

	/// <summary>
	/// アクティブ化
	/// </summary>
	/// <param name="_active"></param>
	public void SetActive(bool _active)
	{
		// The list is rebuilt on every activation so inventory changes since the last showing
		// appear, while deactivating keeps the old entries.
		game_object.SetActive(_active);
		if(_active)
		{
			set_parameter();
		}
	}

	/// <summary> パラメータの初期設定 </summary>
	private void set_parameter()
	{
		// アイテムを取得してくる
		InventoryItemParameter[] inventory_items = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(
			Geo.Common.GameParameter.InventoryType.Bag);

		List<SlotIconParameter> parameter_list = new List<SlotIconParameter>();

		// いち早く"なし"を設定
		SlotIconParameter no_item = SlotIconParameter.CreateForItem(ActionButtons.ACTION_BUTTONS.None, 0);
		parameter_list.Add(no_item);

		// 消耗品以外は除外
		if (inventory_items != null) {
			InventoryItemParameter inventory_param;	// バグ対策で変数を用意
			for (int i=0; i < inventory_items.Length; i++) {
				inventory_param = inventory_items[i];
				ItemCategoryType item_category = ItemCategory.ConvertCategoryType(inventory_param.masterID);
				if(item_category != ItemCategoryType.Expendables) {
					continue;
				}

				// Find scans the whole list, so an item held in several bag entries is listed
				// once.
				if (parameter_list.Find(_param =>{ return _param.itemMasterID == inventory_param.masterID; }) != null) {
					// すでにリストに含まれているアイテムは、除外
					continue;
				}

				SlotIconParameter parameter = SlotIconParameter.CreateForItem(ActionButtons.ACTION_BUTTONS.None, inventory_param.masterID);
				parameter_list.Add(parameter);
			}
		}

		// アイテムIDを元に並び替え
		parameter_list.Sort((SlotIconParameter _item1, SlotIconParameter _item2) => {
			// Subtraction gives ascending IDs, e.g. 5 against 12 returns -7, so 5 comes first.
			return _item1.itemMasterID - _item2.itemMasterID;
		});

		scroll_item_list.SetParameterList(parameter_list.ToArray());
		scroll_item_list.SetButtonEnable(true);
	}

	#endregion

	/// <summary>
	/// ボタンの選択イベント
	/// </summary>
	private void on_button_select_event(SlotIconParameter _parameter)
	{
		// A null selection is ignored and plays no sound.
		if(null == _parameter) { return; }

		SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SelectActionList(_parameter);

		// The confirm sound plays only after the manager has received the selection.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
}
