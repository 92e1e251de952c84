/*
 * Shows a pop-up listing the equip slots that an item's arms category can be placed in, and passes
 * the chosen slot on to the item menu. Show builds one EquipButtonData per slot from the player's
 * equip collection and picks the big or small PartsButton array by category. set_buttons then
 * fills and positions those buttons and hides the rest. Selecting a button forwards its data to
 * ItemMenuManager. The window opens its focus entry with WindowFocusManager in Show and closes it
 * when the window is closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class EquipChangePartsSelect : MonoBehaviour, IWindow
{
	/// <summary>
	/// None makes set_buttons hide both button arrays and fill nothing.
	/// </summary>
	private enum ButtonSizeType
	{
		None,
		Big,
		Small
	}

	/// <summary>
	/// One slot button plus its caption; the serialized instances live in parts_buttons_big and
	/// parts_buttons_small and are wired once in Awake.
	/// </summary>
	[Serializable]
	private class PartsButton
	{
		private const float ODD_ADD_SPACE_SIZE = 50f;

		[SerializeField]
		private RectTransform root_transform;

		[SerializeField]
		private UnityEngine.UI.Text text_caption;

		[SerializeField]
		public EquipButton button;

		private Action<EquipButtonData> select_callback;

		public void Initalize()
		{
			button.RegisterButtonEvent(CallbackButtonType.Select, on_select_button);
		}

		/// <summary>
		/// Null data hides the button. Otherwise it shows it, sets the caption from the parts type,
		/// loads the data into the EquipButton, then moves it.
		/// </summary>
		public void ChangeData(EquipButtonData _button_data, int _index, int _max_index, float _space_size)
		{
			if (_button_data == null)
			{
				SetActive(false);
				return;
			}
			SetActive(true);
			WordsAndText.MenuTextID textID;
			switch (_button_data.partsType)
			{
			// An unlisted parts type returns after SetActive(true), so the button stays visible
			// with its previous caption, data and position.
			default:
				return;
			case Geo.Common.GameParameter.EquipPartsType.BulletMain:
				textID = WordsAndText.MenuTextID.MainBullet;
				break;
			case Geo.Common.GameParameter.EquipPartsType.BulletSub:
				textID = WordsAndText.MenuTextID.SubBullet;
				break;
			// The three upgrade slots share one caption text.
			case Geo.Common.GameParameter.EquipPartsType.Upgrades1:
			case Geo.Common.GameParameter.EquipPartsType.Upgrades2:
			case Geo.Common.GameParameter.EquipPartsType.Upgrades3:
				textID = WordsAndText.MenuTextID.Upgrades;
				break;
			case Geo.Common.GameParameter.EquipPartsType.PredatorUnits:
				textID = WordsAndText.MenuTextID.MainPredatorUnits;
				break;
			case Geo.Common.GameParameter.EquipPartsType.PredatorUnitsSub1:
				textID = WordsAndText.MenuTextID.SubPredatorUnits1;
				break;
			case Geo.Common.GameParameter.EquipPartsType.PredatorUnitsSub2:
				textID = WordsAndText.MenuTextID.SubPredatorUnits2;
				break;
			}
			text_caption.text = Singleton<TextDataManager>.Instance.GetMenuTextData(textID);
			button.Change(_button_data, false);
			set_position(_index, _max_index, _space_size);
		}

		/// <summary>
		/// Centres the buttons vertically around y = 0, with lower indices placed higher. Two
		/// buttons (_max_index 1, space 150): index 0 gives -0.5, so direction +1 and step 1, y =
		/// 150; index 1 gives y = -150. Three buttons (_max_index 2): the odd count makes space
		/// 200, giving y = 200, 0, -200.
		/// </summary>
		private void set_position(int _index, int _max_index, float _space_size)
		{
			int button_count = _max_index + 1;
			// The 50 added for an odd count matches ODD_ADD_SPACE_SIZE.
			if (button_count % 2 != 0)
			{
				_space_size += 50f;
			}
			// Negating the sign puts indices below the middle at positive y. The exact middle
			// index gets a step count of 0, so its sign has no effect.
			float direction = Mathf.Sign(_index - _max_index / 2f) * -1f;
			float offset_steps = Mathf.Ceil(Mathf.Abs(_index - _max_index / 2f)) * direction;
			root_transform.anchoredPosition = new Vector2(0f, _space_size * offset_steps);
		}

		public void RegisterButtonSelectEvent(Action<EquipButtonData> _callback)
		{
			select_callback = _callback;
		}

		/// <summary>
		/// Sends the data currently held by the EquipButton, which is whatever the last ChangeData
		/// loaded.
		/// </summary>
		private void on_select_button()
		{
			if (select_callback != null)
			{
				select_callback(button.buttonData);
			}
		}

		public void SetActive(bool _active)
		{
			// Calls SetActive only when the state actually changes.
			if (root_transform.gameObject.activeSelf != _active)
			{
				root_transform.gameObject.SetActive(_active);
			}
		}

		public void SetEnable(bool _enable)
		{
			button.SetEnableButton(_enable);
		}

		public void InitalizeState()
		{
			button.Button.DeselectImmediate();
		}
	}

	private const float SPACE_SIZE = 150f;

	[SerializeField]
	private PopUpWindow popup_window;

	[SerializeField]
	private AttachLabel label_title;

	[SerializeField]
	private CommonButton button_close;

	[SerializeField]
	private PartsButton[] parts_buttons_big;

	[SerializeField]
	private PartsButton[] parts_buttons_small;

	/// <summary>
	/// Holds only the buttons given data by the latest set_buttons; InitalizeState and
	/// SetButtonEnable act on these alone.
	/// </summary>
	private List<PartsButton> use_buttons = new List<PartsButton>();

	/// <summary>
	/// Replaced on every Show and run by on_callback_close before focus is released.
	/// </summary>
	private Action close_callback;

	public bool isShow
	{
		get
		{
			return popup_window.isShow;
		}
	}

	private void Awake()
	{
		// Both arrays share the same select handler and are wired once here, so Show only has to
		// load data.
		for (int i = 0; i < parts_buttons_small.Length; i++)
		{
			parts_buttons_small[i].Initalize();
			parts_buttons_small[i].RegisterButtonSelectEvent(on_select_button);
		}
		for (int j = 0; j < parts_buttons_big.Length; j++)
		{
			parts_buttons_big[j].Initalize();
			parts_buttons_big[j].RegisterButtonSelectEvent(on_select_button);
		}
	}

	public void InitaizeItemMenu()
	{
		label_title.LabelSetting();
		popup_window.HideImmediately();
	}

	public void InitalizeState()
	{
		for (int i = 0; i < use_buttons.Count; i++)
		{
			use_buttons[i].InitalizeState();
		}
	}

	public void HideImmediately()
	{
		// The active check keeps repeated calls from closing the focus entry more than once.
		if (((Component)popup_window).gameObject.activeSelf)
		{
			popup_window.HideImmediately();
			Singleton<WindowFocusManager>.Instance.CloseWindow(this);
		}
	}

	/// <summary>
	/// Hides with animation, runs the caller's close callback, then releases focus; OnEscape takes
	/// the same path.
	/// </summary>
	private void on_callback_close()
	{
		popup_window.Hide();
		if (close_callback != null)
		{
			close_callback();
		}
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// Bullets fill two big buttons and Upgrades fill three small ones. Predator units fill three
	/// small buttons when the slot limit type is None and two sub slots when it is Sub. Any other
	/// category keeps ButtonSizeType.None, and every button is hidden.
	/// </summary>
	public void Show(ItemMasterData _master_data, Action _close_callback)
	{
		List<EquipButtonData> button_datas = new List<EquipButtonData>();
		ButtonSizeType buttonSizeType = ButtonSizeType.None;
		switch (_master_data.ArmsCategory)
		{
		case Geo.Common.GameParameter.ArmsCategory.Bullets:
			button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.BulletMain));
			button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.BulletSub));
			buttonSizeType = ButtonSizeType.Big;
			break;
		case Geo.Common.GameParameter.ArmsCategory.Upgrades:
			button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.Upgrades1));
			button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.Upgrades2));
			button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.Upgrades3));
			buttonSizeType = ButtonSizeType.Small;
			break;
		// Predator units always use small buttons. Only an unlimited unit (None) adds the main unit slot.
		case Geo.Common.GameParameter.ArmsCategory.PredatorUnits:
			buttonSizeType = ButtonSizeType.Small;
			switch (_master_data.PredatorUnitsSlotLimitType)
			{
			case Geo.Common.GameParameter.PredatorUnitsSlotLimitType.None:
				button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.PredatorUnits));
				button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.PredatorUnitsSub1));
				button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.PredatorUnitsSub2));
				break;
			case Geo.Common.GameParameter.PredatorUnitsSlotLimitType.Sub:
				button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.PredatorUnitsSub1));
				button_datas.Add(create_button_data(Geo.Common.GameParameter.EquipPartsType.PredatorUnitsSub2));
				break;
			}
			break;
		}
		close_callback = _close_callback;
		set_buttons(button_datas, buttonSizeType);
		// The close response is set again on each Show.
		button_close.SetResponse(on_callback_close);
		button_close.SetDestinationColor();
		popup_window.Show();
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}

	private EquipButtonData create_button_data(Geo.Common.GameParameter.EquipPartsType _parts_type)
	{
		EquipItemCollection playerEquipItemCollection = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection;
		// A slot counts as locked when the equip parts are not opened, yet its item parameter is
		// still read and carried for the button.
		bool is_slot_lock = !playerEquipItemCollection.IsOpenedEquipParts(_parts_type);
		InventoryItemParameter itemParameter = playerEquipItemCollection[_parts_type].itemParameter;
		return new EquipButtonData(itemParameter, _parts_type, is_slot_lock);
	}

	/// <summary>
	/// Clears use_buttons, hides the unused size array, then gives button i the i-th data entry.
	/// Buttons past the data count are hidden by passing null.
	/// </summary>
	private void set_buttons(List<EquipButtonData> _button_datas, ButtonSizeType _size_type)
	{
		use_buttons.Clear();
		PartsButton[] buttons;
		switch (_size_type)
		{
		case ButtonSizeType.Small:
			buttons = parts_buttons_small;
			set_hide_buttons(parts_buttons_big);
			break;
		case ButtonSizeType.Big:
			buttons = parts_buttons_big;
			set_hide_buttons(parts_buttons_small);
			break;
		default:
			set_hide_buttons(parts_buttons_small);
			set_hide_buttons(parts_buttons_big);
			return;
		}
		for (int i = 0; i < buttons.Length; i++)
		{
			PartsButton partsButton = buttons[i];
			if (i < _button_datas.Count)
			{
				EquipButtonData data = _button_datas[i];
				// _max_index is the data count minus one, so positions are centred on the buttons
				// actually shown; the 150 equals SPACE_SIZE.
				if (set_button_data(partsButton, data, i, _button_datas.Count - 1, 150f))
				{
					use_buttons.Add(partsButton);
				}
			}
			else
			{
				set_button_data(partsButton, null, 0, 0, 0f);
			}
		}
	}

	/// <summary>
	/// Returns true only when the button received data and was shown, which decides whether it
	/// joins use_buttons.
	/// </summary>
	private bool set_button_data(PartsButton _parts_button, EquipButtonData _data, int _index, int _max_index, float _space_size)
	{
		if (_parts_button == null)
		{
			return false;
		}
		if (_data == null)
		{
			_parts_button.SetActive(false);
			return false;
		}
		_parts_button.ChangeData(_data, _index, _max_index, _space_size);
		return true;
	}

	private void set_hide_buttons(PartsButton[] _buttons)
	{
		for (int i = 0; i < _buttons.Length; i++)
		{
			_buttons[i].SetActive(false);
		}
	}

	private void on_select_button(EquipButtonData _data)
	{
		// Passes the item, slot type and lock flag on to ItemMenuManager to open the equip change.
		SingletonMonoBehaviour<ItemMenuManager>.Instance.ShowEquipChange(_data.itemParameter, _data.partsType, _data.isSlotLock);
	}

	public void SetButtonEnable(bool _is_enable)
	{
		for (int i = 0; i < use_buttons.Count; i++)
		{
			use_buttons[i].SetEnable(_is_enable);
		}
	}

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.ItemMenuEquipPartsSelect;
		}
	}

	public bool IsEnableControll
	{
		get
		{
			return popup_window.isShow;
		}
	}

	public void OnEscape()
	{
		on_callback_close();
	}
}
