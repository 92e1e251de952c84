/*
 * Builds the garage screen's button row (extend, left, right, mode change, category and sort) and
 * routes each press to the garage menu manager or a caller-supplied callback. The constructor only
 * sizes the button array, so Init(true) must run first: SetupObject finds each button by path
 * through the manager and caches its labels, the change-button helper and the orb text. Every
 * armed button reports its ButtonType index to the shared callback_button, which casts the integer
 * back and dispatches on it. The manager's current garage type, read live, decides the left/right
 * labels and actions, and ItemChangeButton re-evaluates them for each selected item.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GarageMenuButtons
{
	/// <summary>
	/// The declaration order is load-bearing: each value is both the array slot and the integer a
	/// button passes back, and SetupObject reads slots 0, 3, 4 and 5 by number, so reordering would
	/// mismatch buttons and actions.
	/// </summary>
	public enum ButtonType
	{
		Extend,
		ButtonLeft,
		ButtonRight,
		ButtonChange,
		Category,
		Sort
	}

	public delegate void CallbackChange();

	private const string PATH_ROOT = "Buttons";

	private const string PATH_EXTEND_BUTTON = "/GarageExtendButton";

	private const string PATH_BUTTON_LEFT = "/GarageButtonLeft";

	private const string PATH_BUTTON_RIGHT = "/GarageButtonRight";

	private const string PATH_BUTTON_CHANGE = "/GarageChange/MenuChangeButton";

	private const string PATH_BUTTON_CATEGORY = "/ChangeMenu/GarageCategoryButton";

	private const string PATH_BUTTON_SORT = "/ChangeMenu/GarageSortButton";

	private const string PATH_TEXT = "/text";

	private const string PATH_TEXT_NUM = "/TextNum";

	/// <summary>
	/// Indexed by (int)ButtonType; a slot stays null when its object or CommonButton component is
	/// not found.
	/// </summary>
	private CommonButton[] array_button;

	private Text text_button_left;

	private Text text_button_right;

	private Text text_button_category;

	private Text text_button_extend;

	private Text text_button_extend_num;

	private Text text_button_sort;

	private GarageChangeButton garage_change_button;

	private OrbText orb_text;

	private GarageMenuButtons.CallbackChange callback_change;

	/// <summary>
	/// Extend-button texts are cached per inventory type by SetExtendButtonLabel and only reach the
	/// screen through ChangeExtendButtonLabel.
	/// </summary>
	private string extent_button_label_for_garage = string.Empty;

	private string extent_button_label_for_bag = string.Empty;

	private string extent_button_label_for_garage_num = string.Empty;

	private string extent_button_label_for_bag_num = string.Empty;

	/// <summary>
	/// Read from the manager on every access, so a mode switch there is seen immediately.
	/// </summary>
	private GarageType current_garage_type
	{
		get
		{
			return SingletonMonoBehaviour<GarageMenuManager>.Instance.currentGarageType;
		}
	}

	public GarageMenuButtons()
	{
		// One slot per enum name, six in all.
		this.array_button = new CommonButton[Enum.GetNames(typeof(GarageMenuButtons.ButtonType)).Length];
	}

	/// <summary>
	/// The type's suffix is appended to the root, e.g. Category gives
	/// "Buttons/ChangeMenu/GarageCategoryButton"; a value outside the switch returns just
	/// "Buttons".
	/// </summary>
	private string GetButtonComponentPath(GarageMenuButtons.ButtonType _type)
	{
		string path = "Buttons";
		switch (_type)
		{
		case GarageMenuButtons.ButtonType.Extend:
			path += "/GarageExtendButton";
			break;
		case GarageMenuButtons.ButtonType.ButtonLeft:
			path += "/GarageButtonLeft";
			break;
		case GarageMenuButtons.ButtonType.ButtonRight:
			path += "/GarageButtonRight";
			break;
		case GarageMenuButtons.ButtonType.ButtonChange:
			path += "/GarageChange/MenuChangeButton";
			break;
		case GarageMenuButtons.ButtonType.Category:
			path += "/ChangeMenu/GarageCategoryButton";
			break;
		case GarageMenuButtons.ButtonType.Sort:
			path += "/ChangeMenu/GarageSortButton";
			break;
		}
		return path;
	}

	/// <summary>
	/// Buttons are resolved before the helpers because the helpers read array slots. The extend
	/// button starts deactivated, the sort button is hidden but still gets its label, and the
	/// category button is moved onto its anchor point.
	/// </summary>
	private void SetupObject()
	{
		this.SetupButtonObject();
		this.SetupTextObject();
		CommonButton changeButton = this.array_button[3];
		if (changeButton != null && changeButton.gameObject != null)
		{
			this.garage_change_button = new GarageChangeButton(changeButton.gameObject);
		}
		CommonButton extendButton = this.array_button[0];
		if (extendButton != null && extendButton.gameObject != null)
		{
			OrbTextUI orbTextUI = extendButton.gameObject.GetComponent<OrbTextUI>();
			if (orbTextUI != null)
			{
				this.orb_text = new OrbText(orbTextUI);
			}
			extendButton.SetDeactive();
		}
		string choiceText = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Sort);
		if (this.text_button_sort != null)
		{
			this.text_button_sort.text = choiceText;
		}
		CommonButton sortButton = this.array_button[5];
		if (sortButton != null && sortButton.gameObject != null)
		{
			sortButton.gameObject.SetActive(false);
		}
		CommonButton categoryButton = this.array_button[4];
		if (categoryButton != null && categoryButton.gameObject != null)
		{
			RectTransform categoryRect = categoryButton.gameObject.GetComponent<RectTransform>();
			categoryRect.anchoredPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// A slot is written only when the object exists and carries a CommonButton; otherwise it keeps
	/// its previous value, null on first setup.
	/// </summary>
	private void SetupButtonObject()
	{
		for (int i = 0; i < Enum.GetNames(typeof(GarageMenuButtons.ButtonType)).Length; i++)
		{
			GarageMenuButtons.ButtonType type = (GarageMenuButtons.ButtonType)i;
			string buttonComponentPath = this.GetButtonComponentPath(type);
			GameObject gameObject = SingletonMonoBehaviour<GarageMenuManager>.Instance.FindChildObject(buttonComponentPath);
			if (!(gameObject == null))
			{
				CommonButton commonButton = gameObject.GetComponent<CommonButton>();
				if (commonButton != null)
				{
					this.array_button[i] = gameObject.GetComponent<CommonButton>();
				}
			}
		}
	}

	/// <summary>
	/// Each path is a button path plus "/text", or "/TextNum" for the extend count, and
	/// GetComponent is called straight on each lookup result.
	/// </summary>
	private void SetupTextObject()
	{
		this.text_button_left = SingletonMonoBehaviour<GarageMenuManager>.Instance.FindChildObject("Buttons/GarageButtonLeft/text").GetComponent<Text>();
		this.text_button_right = SingletonMonoBehaviour<GarageMenuManager>.Instance.FindChildObject("Buttons/GarageButtonRight/text").GetComponent<Text>();
		this.text_button_category = SingletonMonoBehaviour<GarageMenuManager>.Instance.FindChildObject("Buttons/ChangeMenu/GarageCategoryButton/text").GetComponent<Text>();
		this.text_button_extend = SingletonMonoBehaviour<GarageMenuManager>.Instance.FindChildObject("Buttons/GarageExtendButton/text").GetComponent<Text>();
		this.text_button_extend_num = SingletonMonoBehaviour<GarageMenuManager>.Instance.FindChildObject("Buttons/GarageExtendButton/TextNum").GetComponent<Text>();
		this.text_button_sort = SingletonMonoBehaviour<GarageMenuManager>.Instance.FindChildObject("Buttons/ChangeMenu/GarageSortButton/text").GetComponent<Text>();
	}

	private CommonButton get_button(GarageMenuButtons.ButtonType _button_type)
	{
		return this.array_button[(int)_button_type];
	}

	/// <summary>
	/// Only the first call builds objects and seeds both extend labels with an empty count. Every
	/// call then re-arms all six slots without a null check, so every slot is expected to be filled
	/// by then.
	/// </summary>
	public void Init(bool _is_first)
	{
		if (_is_first)
		{
			this.SetupObject();
			this.SetExtendButtonLabel(InventoryType.Garage, Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.GarageExtend), string.Empty);
			this.SetExtendButtonLabel(InventoryType.Bag, Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.BagExtend), string.Empty);
		}
		int i = 0;
		int buttonCount = this.array_button.Length;
		while (i < buttonCount)
		{
			this.array_button[i].SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), i);
			i++;
		}
		// A repeat Init also requests the arrow rotation, which Update then advances.
		this.garage_change_button.Change(this.current_garage_type);
		if (!_is_first)
		{
			this.garage_change_button.RotationArrowReq();
		}
		CommonButton leftButton = this.get_button(GarageMenuButtons.ButtonType.ButtonLeft);
		CommonButton rightButton = this.get_button(GarageMenuButtons.ButtonType.ButtonRight);
		if (leftButton == null || rightButton == null)
		{
			return;
		}
		// Deposit disables the left button and labels the right one Deposit. PickUp arms left as
		// index 1 (sell) and labels right PickUp. Any other type leaves both texts as they were.
		GarageType garageType = this.current_garage_type;
		if (garageType != GarageType.Deposit)
		{
			if (garageType == GarageType.PickUp)
			{
				leftButton.SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), 1);
				this.text_button_left.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Sell);
				this.text_button_right.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.PickUp);
			}
		}
		else
		{
			leftButton.SetNonResponse();
			leftButton.SetDeactive();
			this.text_button_right.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Deposit);
		}
	}

	/// <summary>
	/// As a plain class, this only runs when its owner calls it.
	/// </summary>
	public void Update()
	{
		this.garage_change_button.UpdateRotationArrow();
	}

	/// <summary>
	/// Only the orb text holds something to release here.
	/// </summary>
	public void Release()
	{
		if (this.orb_text != null)
		{
			this.orb_text.Release();
		}
	}

	/// <summary>
	/// A null item hides both buttons; any other item shows the right one. In Deposit mode the left
	/// button is not touched here and stays as Init left it.
	/// </summary>
	public void ItemChangeButton(InventoryItemParameter _parameter)
	{
		CommonButton leftButton = this.get_button(GarageMenuButtons.ButtonType.ButtonLeft);
		CommonButton rightButton = this.get_button(GarageMenuButtons.ButtonType.ButtonRight);
		if (leftButton == null || rightButton == null)
		{
			return;
		}
		if (_parameter == null)
		{
			leftButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(false);
			return;
		}
		rightButton.gameObject.SetActive(true);
		switch (this.current_garage_type)
		{
		case GarageType.Deposit:
		{
			// Only items of the Equip rough type are checked against equipped slots; all other
			// items go straight to arming.
			RoughItemType roughItemType = ItemMasterDataManager.ConvertRoughItemType(_parameter.itemType);
			if (roughItemType == RoughItemType.Equip)
			{
				EquipPartsType equipPartsType = SingletonMonoBehaviour<GameManager>.Instance.charaParam.GetEquipPartsType(_parameter.uniqueID);
				// Items equipped in any slot (up to PredatorUnitsSub2) cannot be deposited, so the right button is
				// switched off for them; equipment in later slots and non-equipment can be
				// deposited.
				if (equipPartsType <= EquipPartsType.PredatorUnitsSub2)
				{
					rightButton.SetDeactive();
					break;
				}
			}
			// Re-armed with index 2 on each call, so an item that is not blocked makes the right
			// button respond again with its deposit action.
			rightButton.SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), 2);
			break;
		}
		case GarageType.PickUp:
			// Example: a locked item in PickUp mode gets a deactivated left (sell) button while
			// right (pick up) is still armed.
			leftButton.gameObject.SetActive(true);
			if (_parameter.isLock)
			{
				leftButton.SetDeactive();
			}
			else
			{
				leftButton.SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), 1);
			}
			rightButton.SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), 2);
			break;
		}
	}

	public void SetChangeCallback(GarageMenuButtons.CallbackChange _callback_change)
	{
		this.callback_change = _callback_change;
	}

	/// <summary>
	/// Re-arms the category button with its own index 4 and shows the given name; does nothing if
	/// the button was not found.
	/// </summary>
	public void ChangeCategoryName(string _category_name)
	{
		CommonButton commonButton = this.get_button(GarageMenuButtons.ButtonType.Category);
		if (commonButton == null)
		{
			return;
		}
		commonButton.SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), 4);
		this.text_button_category.text = _category_name;
	}

	/// <summary>
	/// Extend, left and right play the enter sound; change, category and sort play the select
	/// sound. Sort only plays the sound, and the right button opens a popup only in Deposit or
	/// PickUp mode.
	/// </summary>
	private void callback_button(int _number)
	{
		GarageMenuButtons.ButtonType buttonType = (GarageMenuButtons.ButtonType)_number;
		switch (buttonType)
		{
		case GarageMenuButtons.ButtonType.Extend:
			this.start_extend_process();
			this.play_se_enter();
			break;
		case GarageMenuButtons.ButtonType.ButtonLeft:
			SingletonMonoBehaviour<GarageMenuManager>.Instance.ShowPopupMenu(ItemAmountPopupMenu.ShowType.SellFromGarage, true);
			this.play_se_enter();
			break;
		case GarageMenuButtons.ButtonType.ButtonRight:
			switch (this.current_garage_type)
			{
			case GarageType.Deposit:
				SingletonMonoBehaviour<GarageMenuManager>.Instance.ShowPopupMenu(ItemAmountPopupMenu.ShowType.Deposit, true);
				break;
			case GarageType.PickUp:
				SingletonMonoBehaviour<GarageMenuManager>.Instance.ShowPopupMenu(ItemAmountPopupMenu.ShowType.PickUp, true);
				break;
			}
			this.play_se_enter();
			break;
		case GarageMenuButtons.ButtonType.ButtonChange:
			if (this.callback_change != null)
			{
				this.callback_change();
			}
			this.play_se_select();
			break;
		case GarageMenuButtons.ButtonType.Category:
			SingletonMonoBehaviour<GarageMenuManager>.Instance.ShowCategoryMenu();
			this.play_se_select();
			break;
		case GarageMenuButtons.ButtonType.Sort:
			this.play_se_select();
			break;
		}
	}

	/// <summary>
	/// Deactivated buttons are skipped both ways, so re-enabling does not re-arm buttons switched
	/// off elsewhere, such as the extend button or a locked item's left button.
	/// </summary>
	public void SetButtonsEnable(bool _is_enable)
	{
		int i = 0;
		int buttonCount = this.array_button.Length;
		while (i < buttonCount)
		{
			CommonButton commonButton = this.array_button[i];
			if (!(commonButton == null) && !commonButton.isDeactive)
			{
				if (_is_enable)
				{
					commonButton.SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), i);
				}
				else
				{
					commonButton.SetNonResponse();
				}
			}
			i++;
		}
	}

	private void play_se_select()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
	}

	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	/// <summary>
	/// A None garage type makes the extend press a no-op apart from its sound.
	/// </summary>
	private void start_extend_process()
	{
		GarageType currentGarageType = SingletonMonoBehaviour<GarageMenuManager>.Instance.currentGarageType;
		if (currentGarageType == GarageType.None)
		{
			return;
		}
		SingletonMonoBehaviour<GarageMenuManager>.Instance.RequestExtend();
	}

	public void DisableExtendButton()
	{
		CommonButton commonButton = this.get_button(GarageMenuButtons.ButtonType.Extend);
		if (commonButton == null)
		{
			return;
		}
		commonButton.SetDeactive();
	}

	/// <summary>
	/// Re-arms the extend button with index 0, the counterpart of DisableExtendButton.
	/// </summary>
	public void EnableExtendButton()
	{
		CommonButton commonButton = this.get_button(GarageMenuButtons.ButtonType.Extend);
		if (commonButton == null)
		{
			return;
		}
		commonButton.SetResponse(new CommonButton.CallbackWithInteger(this.callback_button), 0);
	}

	/// <summary>
	/// PickUp shows the garage labels and Deposit shows the bag labels; None or any other type
	/// leaves the text unchanged. Example: right after Init(true), Deposit shows the BagExtend
	/// choice text with an empty count.
	/// </summary>
	public void ChangeExtendButtonLabel(GarageType _type)
	{
		if (this.text_button_extend == null || this.text_button_extend_num == null)
		{
			return;
		}
		GarageType garageType = _type;
		if (garageType != GarageType.None)
		{
			if (garageType != GarageType.PickUp)
			{
				if (garageType == GarageType.Deposit)
				{
					this.text_button_extend.text = this.extent_button_label_for_bag;
					this.text_button_extend_num.text = this.extent_button_label_for_bag_num;
				}
			}
			else
			{
				this.text_button_extend.text = this.extent_button_label_for_garage;
				this.text_button_extend_num.text = this.extent_button_label_for_garage_num;
			}
		}
	}

	/// <summary>
	/// Only stores the pair; Garage and Bag are handled and other inventory types are ignored.
	/// </summary>
	public void SetExtendButtonLabel(InventoryType _type, string _label, string _num)
	{
		switch (_type)
		{
		case InventoryType.Garage:
			this.extent_button_label_for_garage = _label;
			this.extent_button_label_for_garage_num = _num;
			break;
		case InventoryType.Bag:
			this.extent_button_label_for_bag = _label;
			this.extent_button_label_for_bag_num = _num;
			break;
		}
	}
}
