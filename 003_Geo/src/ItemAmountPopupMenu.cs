/*
 * Drives a popup for choosing how many of one item to pick up, deposit, sell or buy, by wrapping
 * an ItemAmountSelectWindow. Once the window object exists, Init places it and wires the
 * plus/minus callback. Show then snapshots the bag and garage counts, fills in captions, works out
 * the selectable maximum and registers the button callback. Each change of amount goes back
 * through set_element_text, which rebuilds the before/after counts or the price from that snapshot
 * and the chosen number. Equipment is treated as a fixed amount of one with a value-only display,
 * and Select or Cancel passes the outcome to the callbacks given to Show.
 */
using UnityEngine;

public class ItemAmountPopupMenu
{
	/// <summary>
	/// The operation the popup performs. It decides the caption texts, the maximum rule, which
	/// counts or prices are shown, and it is passed back to the select callback.
	/// </summary>
	public enum ShowType
	{
		PickUp = 0,
		Deposit = 1,
		SellFromGarage = 2,
		SellFromBag = 3,
		BuyToBag = 4,
		BuyToGarage = 5
	}

	/// <summary>
	/// Receives the operation and the amount chosen in the window when Select is tapped.
	/// </summary>
	public delegate void CallbackSelect(ShowType _shoe_type, int _number);

	public delegate void CallbackCancel();

	/// <summary>
	/// Rich-text colour tag that wraps a value in green; used for after-counts and prices.
	/// </summary>
	private const string LIME_COLOR_FORMAT = "<color=#00ff00ff>{0}</color>";

	/// <summary>
	/// Set by Show and read by every text and limit helper, so it must be assigned before any of
	/// them runs.
	/// </summary>
	private ShowType show_type;

	private CallbackSelect callback_select;

	private CallbackCancel callback_cancel;

	/// <summary>
	/// Created in the constructor and reused for every Show; all display goes through it.
	/// </summary>
	private ItemAmountSelectWindow item_amount_select_window;

	/// <summary>
	/// Starting amount handed to the window: 1, or max_amount when Show is asked to start at the
	/// maximum.
	/// </summary>
	private int current_amount;

	/// <summary>
	/// Upper bound of the selector, computed by calc_max_amount for stackable items and left at 1
	/// for equipment.
	/// </summary>
	private int max_amount;

	private InventoryItemParameter inventory_item_parameter;

	private ItemMasterData master_data;

	/// <summary>
	/// Bag and garage counts for this master ID, read once in Show and not refreshed while the
	/// popup stays open; every label in set_element_text and set_amount_equip_text is built from
	/// this snapshot.
	/// </summary>
	private int bag_amount;

	private int garage_amount;

	public bool isInstancedObject { get; private set; }

	public ItemAmountPopupMenu()
	{
		item_amount_select_window = new ItemAmountSelectWindow();
	}

	/// <summary>
	/// Forwards creation of the window's object, passing the callback and id through unchanged.
	/// </summary>
	public void CreateObjectAndInstantiateReq(ItemAmountSelectWindow.CallbackCreatedObject _callback, int _kickback_id)
	{
		item_amount_select_window.CreateObjectAndInstantiateReq(_callback, _kickback_id);
	}

	/// <summary>
	/// Puts the window under the given parent at the given sibling index, hides it at once, and
	/// registers set_element_text so each plus/minus press re-renders the labels for the new
	/// amount.
	/// </summary>
	public void Init(Transform _target_transform, int _sibling_index)
	{
		item_amount_select_window.SetParentAndSiblingIndex(_target_transform, _sibling_index);
		item_amount_select_window.HideImmediately();
		item_amount_select_window.SetCallbackPlusMinusButton(set_element_text);
	}

	public void HideImmediately()
	{
		item_amount_select_window.HideImmediately();
	}

	/// <summary>
	/// Called by the window when a button is released. Select reports show_type and the window's
	/// number and plays the enter sound; Cancel calls the cancel callback and plays the cancel
	/// sound. A null callback is skipped and only the sound plays, and other button types do
	/// nothing.
	/// </summary>
	private void callback_button_tap_up(ItemAmountSelectWindow.ButtonType _button_type, int _number)
	{
		switch (_button_type)
		{
		case ItemAmountSelectWindow.ButtonType.Select:
			if (callback_select != null)
			{
				callback_select(show_type, _number);
			}
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			break;
		case ItemAmountSelectWindow.ButtonType.Canncel:
			if (callback_cancel != null)
			{
				callback_cancel();
			}
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
			break;
		}
	}

	/// <summary>
	/// Opens the popup for one inventory entry. If the parameter is null or its master ID has no
	/// master data, the call returns with the window and all fields untouched.
	/// </summary>
	public void Show(ShowType _show_type, CallbackSelect _callback_select, CallbackCancel _callback_cancel, InventoryItemParameter _parameter, bool _is_max_amount)
	{
		if (_parameter != null)
		{
			master_data = Singleton<ItemMasterDataManager>.Instance.Find(_parameter.masterID);
			if (master_data != null)
			{
				show_type = _show_type;
				inventory_item_parameter = _parameter;
				item_amount_select_window.SetVisible(true);
				bag_amount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(Geo.Common.GameParameter.InventoryType.Bag, inventory_item_parameter.masterID);
				garage_amount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(Geo.Common.GameParameter.InventoryType.Garage, inventory_item_parameter.masterID);
				callback_select = _callback_select;
				callback_cancel = _callback_cancel;
				// check_visible_object and the caption setup both read show_type and
				// inventory_item_parameter, so they run only after those fields are set above.
				check_visible_object();
				init_caption_and_label_text(show_type);
				// Defaults before branching; equipment keeps both at 1 as a fixed single unit.
				current_amount = 1;
				max_amount = 1;
				// Equipment overrides the Hide state set by check_visible_object with a value-only
				// after-count. Other items get their limit computed first and then the plus/minus
				// selector.
				if (ItemMasterDataManager.ConvertRoughItemType(inventory_item_parameter.itemType) == RoughItemType.Equip)
				{
					item_amount_select_window.SetVisibleAmountType(ItemAmountSelectWindow.VisibleAmountType.ValueOnly);
					set_amount_equip_text();
				}
				else
				{
					calc_max_amount();
					item_amount_select_window.SetVisibleAmountType(ItemAmountSelectWindow.VisibleAmountType.PlusMinusButton);
				}
				// With _is_max_amount the selector opens at the computed maximum; for example, a
				// max of 27 starts at 27 instead of 1.
				if (_is_max_amount)
				{
					current_amount = max_amount;
				}
				item_amount_select_window.SetAmountSelectValue(current_amount, max_amount);
				// Only the two buy operations tag the displayed item; every other operation passes
				// None.
				ItemInventoryType add_type = ItemInventoryType.None;
				switch (show_type)
				{
				case ShowType.BuyToBag:
					add_type = ItemInventoryType.BuyToBag;
					break;
				case ShowType.BuyToGarage:
					add_type = ItemInventoryType.BuyToGarage;
					break;
				}
				// The window's item display gets a new parameter with the same unique and master
				// IDs and an amount of 1, not the entry object passed in.
				InventoryItemParameter set_parameter = new InventoryItemParameter(_parameter.uniqueID, _parameter.masterID, 1, add_type, true);
				item_amount_select_window.SetItemData(set_parameter);
				// Renders the labels for the starting amount; later changes arrive through the
				// plus/minus callback registered in Init.
				set_element_text(current_amount);
				// The button callback is registered last, after everything the select callback
				// reports has been set.
				item_amount_select_window.SetCallbackButton(callback_button_tap_up);
			}
		}
	}

	/// <summary>
	/// Sets max_amount to the smaller of the item-side limit and limit_amount, the space or money
	/// limit, and never goes below 1.
	/// </summary>
	private void calc_max_amount()
	{
		// Used and maximum slot counts for both inventories; only the pick-up and deposit cases
		// read them.
		int bag_used_count = SingletonDeletable<InventoryDataManager>.Instance.InventoryAmount(Geo.Common.GameParameter.InventoryType.Bag);
		int bag_max_count = SingletonDeletable<InventoryDataManager>.Instance.InventoryMaxCount(Geo.Common.GameParameter.InventoryType.Bag);
		int garage_used_count = SingletonDeletable<InventoryDataManager>.Instance.InventoryAmount(Geo.Common.GameParameter.InventoryType.Garage);
		int garage_max_count = SingletonDeletable<InventoryDataManager>.Instance.InventoryMaxCount(Geo.Common.GameParameter.InventoryType.Garage);
		int limit_amount = 0;
		int stack_size = 0;
		switch (show_type)
		{
		// Pick-up room in the bag is free slots times the bag stack size, plus what still fits on
		// the partly filled last stack. Example: 20 slots with 18 used, stack size 10 and 23
		// already held gives 2 × 10 = 20; 23 % 10 = 3, so 7 more fit, for 27 in total. An entry
		// holding 40 is then cut to 27.
		case ShowType.PickUp:
			max_amount = inventory_item_parameter.Amount;
			stack_size = inventory_item_parameter.maxAmountBag;
			limit_amount = bag_max_count - bag_used_count;
			// An over-full inventory counts as zero free slots rather than a negative room.
			if (limit_amount < 0)
			{
				limit_amount = 0;
			}
			limit_amount *= stack_size;
			if (bag_amount % stack_size > 0)
			{
				limit_amount += stack_size - bag_amount % stack_size;
			}
			break;
		// Deposit follows the same slot-and-partial-stack rule, using the garage counts and the
		// master data's garage stack size.
		case ShowType.Deposit:
			max_amount = inventory_item_parameter.Amount;
			if (inventory_item_parameter.masterData != null)
			{
				stack_size = inventory_item_parameter.masterData.GarageMaxStack;
			}
			else
			{
				stack_size = 0;
			}
			limit_amount = garage_max_count - garage_used_count;
			if (limit_amount < 0)
			{
				limit_amount = 0;
			}
			limit_amount *= stack_size;
			if (garage_amount % stack_size > 0)
			{
				limit_amount += stack_size - garage_amount % stack_size;
			}
			break;
		// Selling is bounded only by the amount held, so the final clamp leaves any held amount of
		// 1 or more unchanged.
		case ShowType.SellFromGarage:
		case ShowType.SellFromBag:
			max_amount = inventory_item_parameter.Amount;
			limit_amount = max_amount;
			break;
		// Buying starts from the item's maxAmount, first capped by how many the bag can still
		// take.
		case ShowType.BuyToBag:
			max_amount = inventory_item_parameter.maxAmount;
			limit_amount = SingletonDeletable<InventoryDataManager>.Instance.CanAddItemInventoryAmount(Geo.Common.GameParameter.InventoryType.Bag, inventory_item_parameter.masterID, max_amount);
			max_amount = Mathf.Clamp(max_amount, 1, limit_amount);
			// limit_amount is overwritten by the number of items the credit can afford, so the clamp
			// at the end caps by money. For example, 1000 credit at a price of 300 gives 3. A buy
			// price of 0 throws.
			limit_amount = (int)SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit / master_data.BuyPrice;
			break;
		// Same as BuyToBag, using the garage's capacity.
		case ShowType.BuyToGarage:
			max_amount = inventory_item_parameter.maxAmount;
			limit_amount = SingletonDeletable<InventoryDataManager>.Instance.CanAddItemInventoryAmount(Geo.Common.GameParameter.InventoryType.Garage, inventory_item_parameter.masterID, max_amount);
			max_amount = Mathf.Clamp(max_amount, 1, limit_amount);
			limit_amount = (int)SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit / master_data.BuyPrice;
			break;
		}
		// Applies limit_amount last. It is the space limit for pick-up and deposit, the held
		// amount for selling, and the credit limit for buying, on top of the capacity cap above.
		max_amount = Mathf.Clamp(max_amount, 1, limit_amount);
	}

	/// <summary>
	/// Fills the caption, action label and amount label from menu text for the field show_type.
	/// Selling from the bag differs from selling from the garage only in its action label, and both
	/// buy types share all three texts.
	/// </summary>
	private void init_caption_and_label_text(ShowType _show_type)
	{
		string caption_text = string.Empty;
		string label_text = string.Empty;
		string amount_label_text = string.Empty;
		switch (show_type)
		{
		case ShowType.PickUp:
			caption_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CaptionPickUp);
			label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelPickUp);
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.PickUpAmount);
			break;
		case ShowType.Deposit:
			caption_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CaptionDeposit);
			label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelDeposit);
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.DepositAmount);
			break;
		case ShowType.SellFromGarage:
			caption_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CaptionSell);
			label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelSell);
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SellAmount);
			break;
		case ShowType.SellFromBag:
			caption_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CaptionSell);
			label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelSellFromBag);
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SellAmount);
			break;
		case ShowType.BuyToBag:
			caption_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CaptionBuyItem);
			label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelBuy);
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BuyAmount);
			break;
		case ShowType.BuyToGarage:
			caption_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CaptionBuyItem);
			label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelBuy);
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BuyAmount);
			break;
		}
		// The amount label always ends with the colon symbol. For equipment, set_amount_equip_text
		// later replaces this label.
		amount_label_text = amount_label_text + Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon);
		item_amount_select_window.SetCaptionText(caption_text);
		item_amount_select_window.SetLabelText(label_text);
		item_amount_select_window.SetAmountLabel(amount_label_text);
	}

	/// <summary>
	/// Chooses the amount controls and the position of the price row. Equipment hides the selector
	/// and puts the price at the bottom for sell and buy; other items show plus/minus with the
	/// price centred. Pick-up and deposit never show a price row.
	/// </summary>
	private void check_visible_object()
	{
		if (ItemMasterDataManager.ConvertRoughItemType(inventory_item_parameter.itemType) == RoughItemType.Equip)
		{
			item_amount_select_window.SetVisibleAmountType(ItemAmountSelectWindow.VisibleAmountType.Hide);
			switch (show_type)
			{
			case ShowType.SellFromGarage:
			case ShowType.SellFromBag:
			case ShowType.BuyToBag:
			case ShowType.BuyToGarage:
				item_amount_select_window.SetVisibleFc(ItemAmountSelectWindow.VisibleFcType.Bottom);
				break;
			default:
				item_amount_select_window.SetVisibleFc(ItemAmountSelectWindow.VisibleFcType.Hide);
				break;
			}
			return;
		}
		item_amount_select_window.SetVisibleAmountType(ItemAmountSelectWindow.VisibleAmountType.PlusMinusButton);
		switch (show_type)
		{
		case ShowType.SellFromGarage:
		case ShowType.SellFromBag:
		case ShowType.BuyToBag:
		case ShowType.BuyToGarage:
			item_amount_select_window.SetVisibleFc(ItemAmountSelectWindow.VisibleFcType.Center);
			break;
		default:
			item_amount_select_window.SetVisibleFc(ItemAmountSelectWindow.VisibleFcType.Hide);
			break;
		}
	}

	/// <summary>
	/// Rebuilds the two-column label/value text for amount _number and sets the count left in the
	/// source entry. It is called from Show and on every plus/minus press, which can come before
	/// any Show, hence the empty result when no item is set.
	/// </summary>
	private void set_element_text(int _number)
	{
		if (inventory_item_parameter == null || master_data == null)
		{
			item_amount_select_window.SetElementLabelText(string.Empty, string.Empty);
			return;
		}
		string label_text = string.Empty;
		string value_text = string.Empty;
		string symbolText = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon);
		switch (show_type)
		{
		case ShowType.PickUp:
			if (ItemMasterDataManager.ConvertRoughItemType(inventory_item_parameter.itemType) == RoughItemType.Equip)
			{
				label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BagAmount) + symbolText;
				value_text += bag_amount;
				label_text = label_text + "\n" + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.GarageAmount) + symbolText;
				value_text = value_text + "\n" + garage_amount;
			}
			else
			{
				// Stackable pick-up shows the bag count after taking _number, in green (for
				// example, 5 held and 3 chosen shows 8), followed by the combined bag and garage
				// total.
				label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.PickupAfterBagAmount) + symbolText;
				value_text += string.Format(LIME_COLOR_FORMAT, bag_amount + _number);
				label_text = label_text + "\n" + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.TotalAmount) + symbolText;
				value_text = value_text + "\n" + string.Format(LIME_COLOR_FORMAT, bag_amount + garage_amount);
			}
			break;
		case ShowType.Deposit:
			if (ItemMasterDataManager.ConvertRoughItemType(inventory_item_parameter.itemType) == RoughItemType.Equip)
			{
				label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.GarageAmount) + symbolText;
				value_text += garage_amount;
				label_text = label_text + "\n" + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BagAmount) + symbolText;
				value_text = value_text + "\n" + bag_amount;
			}
			else
			{
				// Deposit mirrors pick-up with the garage as the destination: garage_amount +
				// _number, then the same combined total.
				label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.DepositAfterGarageAmount) + symbolText;
				value_text += string.Format(LIME_COLOR_FORMAT, garage_amount + _number);
				label_text = label_text + "\n" + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.TotalAmount) + symbolText;
				value_text = value_text + "\n" + string.Format(LIME_COLOR_FORMAT, bag_amount + garage_amount);
			}
			break;
		case ShowType.SellFromGarage:
		case ShowType.SellFromBag:
			if (ItemMasterDataManager.ConvertRoughItemType(inventory_item_parameter.itemType) == RoughItemType.Equip)
			{
				// For equipment, the current count in the inventory being sold from is listed as
				// its own line before the price.
				if (show_type == ShowType.SellFromGarage)
				{
					label_text = label_text + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.GarageAmount) + symbolText + "\n";
					value_text = value_text + garage_amount + "\n";
				}
				else
				{
					label_text = label_text + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BagAmount) + symbolText + "\n";
					value_text = value_text + bag_amount + "\n";
				}
			}
			label_text = label_text + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SellFc) + symbolText;
			// The total is the unit sell price times the chosen amount, for example 150 × 4 = 600.
			// The "#,0" format adds group separators, so 12345 prints as 12,345 under a culture
			// that uses commas.
			int total_sell_price = master_data.SellPrice * _number;
			value_text += string.Format(LIME_COLOR_FORMAT, total_sell_price.ToString("#,0"));
			break;
		case ShowType.BuyToBag:
		case ShowType.BuyToGarage:
			if (ItemMasterDataManager.ConvertRoughItemType(inventory_item_parameter.itemType) == RoughItemType.Equip)
			{
				if (show_type == ShowType.BuyToGarage)
				{
					label_text = label_text + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.GarageAmount) + symbolText + "\n";
					value_text = value_text + garage_amount + "\n";
				}
				else
				{
					label_text = label_text + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BagAmount) + symbolText + "\n";
					value_text = value_text + bag_amount + "\n";
				}
			}
			label_text = label_text + Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BuyFc) + symbolText;
			// The buy total uses the same rule with the buy price, for example 300 × 3 = 900.
			int total_buy_price = master_data.BuyPrice * _number;
			value_text += string.Format(LIME_COLOR_FORMAT, total_buy_price.ToString("#,0"));
			break;
		}
		item_amount_select_window.SetElementLabelText(label_text, value_text);
		// Shows how many remain in the source entry after this choice; for example, 10 held with 4
		// chosen leaves 6.
		item_amount_select_window.SetItemAmount(inventory_item_parameter.Amount - _number);
	}

	/// <summary>
	/// Writes the fixed after-count for equipment, whose amount is always one. Gains add one and
	/// sales subtract one from the matching snapshot, so selling from a bag holding 3 shows 2. This
	/// replaces the amount label set by init_caption_and_label_text.
	/// </summary>
	private void set_amount_equip_text()
	{
		string amount_label_text = string.Empty;
		int amount_after = 0;
		string symbolText = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Colon);
		switch (show_type)
		{
		case ShowType.PickUp:
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.PickupAfterBagAmount) + symbolText;
			amount_after = bag_amount + 1;
			break;
		case ShowType.Deposit:
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.DepositAfterGarageAmount) + symbolText;
			amount_after = garage_amount + 1;
			break;
		case ShowType.SellFromGarage:
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SellAfterGarageAmount) + symbolText;
			amount_after = garage_amount - 1;
			break;
		case ShowType.SellFromBag:
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SellAfterBagAmount) + symbolText;
			amount_after = bag_amount - 1;
			break;
		case ShowType.BuyToBag:
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BuyAfterBagAmount) + symbolText;
			amount_after = bag_amount + 1;
			break;
		case ShowType.BuyToGarage:
			amount_label_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BuyAfterGarageAmount) + symbolText;
			amount_after = garage_amount + 1;
			break;
		}
		item_amount_select_window.SetAmountLabel(amount_label_text);
		item_amount_select_window.SetAmountValue(string.Format(LIME_COLOR_FORMAT, amount_after));
	}

	/// <summary>
	/// Hides through the window's regular visibility call, unlike HideImmediately, which Init and
	/// the public HideImmediately use.
	/// </summary>
	public void Hide()
	{
		item_amount_select_window.SetVisible(false);
	}
}
