/*
 * Wraps the repair menu's bulk-repair button and its category and filter buttons, finding each by
 * child path through ArmsRepairMenuManager.Instance.FindChildObject. That lookup returns null
 * until the menu objects have finished loading, so this class can only be built after load end.
 * The manager passes in the bulk-repair callback, which is stored and reattached whenever the
 * button becomes usable again. Category and filter callbacks and selections are forwarded to an
 * ItemCategoryAndFilterButton built from the found buttons and labels.
 */
using Geo.Common.GameParameter;
using WordsAndText;

/// <summary>
/// 装備修理装備選択のボタン.
/// </summary>
public class ArmsRepairButtons
{
	//--------------------------------------
	//	const
	//--------------------------------------
	private const string PATH_BUTTON_REPAIR		= "AllRepairButton";
	private const string PATH_BUTTON_CATEGORY	= "Category/ArmsRepairCategoryButtonLeft";
	private const string PATH_BUTTON_FILTER		= "Category/ArmsRepairCategoryButtonRight";
	/// <summary>
	/// Appended to a button path to reach its label child, for example "AllRepairButton" becomes
	/// "AllRepairButton/text".
	/// </summary>
	private const string PATH_TEXT				= "/text";

	//--------------------------------------
	//	variable
	//--------------------------------------
	private CommonButton all_repair_button;
	/// <summary>
	/// Kept so that SetAllRepairButtonDeactive(false) and SetButtonsEnable(true) can reattach the
	/// same handler; it stays null until SetCallbackAllRepairButton runs.
	/// </summary>
	private CommonButton.CommonCallback callback_button_event;

	private ItemCategoryAndFilterButton item_category_fiter_button;

	//--------------------------------------
	//	constructor
	//--------------------------------------
	public ArmsRepairButtons()
	{
		// The category and filter buttons are resolved before the bulk-repair button and its
		// label.
		find_item_category_filter_button();

		//	装備一括修理ボタン
		var _repair_object = ArmsRepairMenuManager.Instance.FindChildObject(PATH_BUTTON_REPAIR);
		all_repair_button = _repair_object.GetComponent<CommonButton>();
		var _repair_text_object = ArmsRepairMenuManager.Instance.FindChildObject(PATH_BUTTON_REPAIR + PATH_TEXT);
		var _repair_text = _repair_text_object.GetComponent<UnityEngine.UI.Text>();
		_repair_text.text = TextDataManager.Instance.GetChoiceText(ChoiceTextID.AllRepair);
	}

	/// <summary>
	///  カテゴリ・フィルタボタン
	/// </summary>
	private void find_item_category_filter_button()
	{
		//	カテゴリボタン
		var _category_object = ArmsRepairMenuManager.Instance.FindChildObject(PATH_BUTTON_CATEGORY);
		CommonButton _category_button = _category_object.GetComponentWithAdd<CommonButton>();
		var _category_text_object = ArmsRepairMenuManager.Instance.FindChildObject(PATH_BUTTON_CATEGORY + PATH_TEXT);
		UnityEngine.UI.Text _category_text = _category_text_object.GetComponent<UnityEngine.UI.Text>();
		//	フィルタボタン
		var _filter_object = ArmsRepairMenuManager.Instance.FindChildObject(PATH_BUTTON_FILTER);
		CommonButton _filter_button = _filter_object.GetComponentWithAdd<CommonButton>();
		var _filter_text_object = ArmsRepairMenuManager.Instance.FindChildObject(PATH_BUTTON_FILTER + PATH_TEXT);
		UnityEngine.UI.Text _filter_text = _filter_text_object.GetComponent<UnityEngine.UI.Text>();

		// Category and filter buttons and their labels are handed over together, so every later
		// category or filter call goes through this one object.
		item_category_fiter_button = new ItemCategoryAndFilterButton(
			_category_button,
			_category_text,
			_filter_button,
			_filter_text);
	}
	//--------------------------------------
	//	public methods
	//--------------------------------------
	/// <summary>
	/// 装備一括修理ボタンレスポンスセット.
	/// </summary>
	public void SetCallbackAllRepairButton(CommonButton.CommonCallback _callback)
	{
		// Only stored here; the handler reaches the button the next time it is enabled or
		// un-deactivated.
		callback_button_event = _callback;
	}	
	/// <summary>
	/// カテゴリー・フィルタボタンレスポンスセット.
	/// </summary>
	public void SetCallbackCategoryAndFilterButton(CommonButton.CommonCallback _callback_category, CommonButton.CommonCallback _callback_filter)
	{
		item_category_fiter_button.SetCallback(_callback_category, _callback_filter);
	}

	/// <summary>
	/// カテゴリーをセットする
	/// </summary>
	public void SetCategory(ItemCategoryAndFilterType _category_type)
	{
		item_category_fiter_button.SetCategoryType(_category_type);
	}

	/// <summary>
	/// フィルターをセットする
	/// </summary>
	public void SetFilter(ItemCategoryAndFilterType _filter_type)
	{
		item_category_fiter_button.SetFilterType(_filter_type);
	}

	/// <summary>
	/// 全体一括修理ボタンdeactive.
	/// </summary>
	public void SetAllRepairButtonDeactive(bool _deactive)
	{
		// true deactivates the button; false makes it respond again with the stored callback.
		if (_deactive)
		{
			all_repair_button.SetDeactive();
		}else{
			all_repair_button.SetResponse(callback_button_event);
		}
	}

	/// <summary>
	/// ボタン有効無効
	/// </summary>
	public void SetButtonsEnable(bool _is_enable)
	{
		// A button deactivated through SetAllRepairButtonDeactive(true) is left untouched, so
		// enabling or disabling the screen does not bring it back.
		if (!all_repair_button.isDeactive)
		{
			if( _is_enable)
			{
				all_repair_button.SetResponse(callback_button_event);
			}else{
				all_repair_button.SetNonResponse();
			}
		}

		// The category and filter buttons follow _is_enable whatever the bulk-repair button's
		// state.
		item_category_fiter_button.SetButtonEnable(_is_enable);
	}
}
