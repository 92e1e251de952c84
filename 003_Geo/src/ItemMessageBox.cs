/*
 * Builds the item screens' modal message boxes from localized menu and choice texts and hands each
 * one to MessageBoxManager. Show covers sell confirmations and capacity or money notices,
 * ShowItemMessage reports a finished action with the item's name, and ShowErrorMessage reports a
 * communication error. All three use the same box settings: light background, centred text and
 * overwrite enabled.
 */
using Geo.Common.GameParameter;
using UnityEngine;

public class ItemMessageBox
{
	public const ItemRank SELL_WARNING_RANK = ItemRank.Rank4;

	/// <summary>
	/// Selects the message and button layout for Show: the two sell confirmations ask yes or no,
	/// and the rest are single-button notices.
	/// </summary>
	public enum MessageType
	{
		SellMaxFc = 0,
		PickUpMax = 1,
		DepositMax = 2,
		BuyBagMax = 3,
		BuyGarageMax = 4,
		BuyNgMoney = 5,
		SellRankWarning = 6,
		RepairNgMoney = 7
	}

	public enum ItemMessageType
	{
		PickUpEnd = 0,
		DepositEnd = 1,
		SellEnd = 2,
		BuyEnd = 3,
		RepairEnd = 4
	}

	/// <summary>
	/// Unknown message types return without creating a box. The two-choice types set Selections2
	/// and a Yes label; the others keep Selections1 with a Close label and mark their button as a
	/// close button.
	/// </summary>
	public static void Show(MessageType _message_type, GeneralWindowButtonManager.OnGeneralWindowButton _callback_select, GeneralWindowButtonManager.OnGeneralWindowButton _callback_cancel)
	{
		ParamMessageBox paramMessageBox = new ParamMessageBox();
		MessageBoxType message_button_layout_type = MessageBoxType.Selections1;
		string message_text = string.Empty;
		string text_close = string.Empty;
		bool is_close_button = false;
		switch (_message_type)
		{
		case MessageType.SellMaxFc:
			message_button_layout_type = MessageBoxType.Selections2;
			message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SellMax);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);
			break;
		case MessageType.PickUpMax:
			message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BagMax);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close);
			is_close_button = true;
			break;
		case MessageType.DepositMax:
			message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.GarageMax);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close);
			is_close_button = true;
			break;
		case MessageType.BuyBagMax:
			message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ItemBuyBagMax);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close);
			is_close_button = true;
			break;
		case MessageType.BuyGarageMax:
			message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ItemBuyGarageMax);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close);
			is_close_button = true;
			break;
		case MessageType.BuyNgMoney:
			message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ItemBuyNgMoney);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close);
			is_close_button = true;
			break;
		case MessageType.SellRankWarning:
			message_button_layout_type = MessageBoxType.Selections2;
			message_text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ItemSellRankWarning), 4);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);
			break;
		case MessageType.RepairNgMoney:
			message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.RepairNgMoney);
			text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close);
			is_close_button = true;
			break;
		default:
			return;
		}
		// In two-choice boxes the No button is added before the confirm button and is bound to
		// _callback_cancel; single-choice boxes never use the cancel callback.
		if (message_button_layout_type == MessageBoxType.Selections2)
		{
			paramMessageBox.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, _callback_cancel, true);
		}
		// The Yes or Close button always calls _callback_select.
		paramMessageBox.AddButtonParamater(text_close, true, _callback_select, is_close_button);
		paramMessageBox.SetParameters(message_button_layout_type, message_text, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
		paramMessageBox.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(paramMessageBox);
	}

	/// <summary>
	/// Reports a completed pick-up, deposit, sale, purchase or repair. An unmapped type, or an item
	/// that is neither a stackable item nor equipment, returns without showing anything.
	/// </summary>
	public static void ShowItemMessage(ItemMessageType _type, ItemType _item_type, string _name, int _amount, GeneralWindowButtonManager.OnGeneralWindowButton _callback)
	{
		ParamMessageBox paramMessageBox = new ParamMessageBox();
		MessageBoxType message_button_layout_type = MessageBoxType.Selections1;
		WordsAndText.MenuTextID menuTextId;
		switch (_type)
		{
		case ItemMessageType.DepositEnd:
			menuTextId = WordsAndText.MenuTextID.ItemDepositEnd;
			break;
		case ItemMessageType.PickUpEnd:
			menuTextId = WordsAndText.MenuTextID.ItemPickUpEnd;
			break;
		case ItemMessageType.SellEnd:
			menuTextId = WordsAndText.MenuTextID.ItemSellEnd;
			break;
		case ItemMessageType.BuyEnd:
			menuTextId = WordsAndText.MenuTextID.ItemBuyEnd;
			break;
		case ItemMessageType.RepairEnd:
			menuTextId = WordsAndText.MenuTextID.ItemRepairEnd;
			break;
		default:
			return;
		}
		string text = Singleton<TextDataManager>.Instance.GetMenuTextData(menuTextId);
		switch (ItemMasterDataManager.ConvertRoughItemType(_item_type))
		{
		case RoughItemType.Item:
			// Stackable items get a blank line and then the name, the multiply symbol and the
			// amount, such as name × 5; equipment shows only the name.
			text += string.Format("\n\n{0} {1} {2}", _name, Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Multiply), _amount);
			break;
		case RoughItemType.Equip:
			text += string.Format("\n\n{0}", _name);
			break;
		default:
			return;
		}
		// A single Close button, which calls _callback.
		paramMessageBox.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), true, _callback, true);
		paramMessageBox.SetParameters(message_button_layout_type, text, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
		paramMessageBox.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(paramMessageBox);
	}

	/// <summary>
	/// Places _add_text on a new line below the communication error text and shows a single Close
	/// button that calls _callback_select.
	/// </summary>
	public static void ShowErrorMessage(string _add_text, GeneralWindowButtonManager.OnGeneralWindowButton _callback_select)
	{
		ParamMessageBox paramMessageBox = new ParamMessageBox();
		MessageBoxType message_button_layout_type = MessageBoxType.Selections1;
		string message_text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ErrorCommunication) + "\n" + _add_text;
		string text_close = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close);
		paramMessageBox.AddButtonParamater(text_close, true, _callback_select, true);
		paramMessageBox.SetParameters(message_button_layout_type, message_text, true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter);
		paramMessageBox.SetOverwrite(ParamMessageBox.OverwriteMode.Enable);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(paramMessageBox);
	}
}
