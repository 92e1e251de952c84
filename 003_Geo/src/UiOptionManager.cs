/*
 * Runs the options menu with four pages: sound, two camera pages and visible restriction. The UI
 * and all items are looked up once, on first open. Each item reads and writes a field of
 * sound_data, camera_data or visible_resriction_data through lambdas that go through the field, so
 * replacing those objects on load or default re-targets every item. Opening loads saved data. Any
 * change sets is_changed, previews sound and unlocks OK. OK saves all three objects and applies
 * sound and camera. Leaving a page or closing with unsaved changes asks first, and Yes reloads the
 * saved data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 設定メニュー（音量・カメラ2ページ・表示制限）.
/// 開いた時に保存データを読み、ページの値を変えると OK（反映）が押せるようになる.
/// OK で保存して反映、デフォルトで表示中ページを既定値に戻す. 未反映のままタブを変える・閉じる時は確認を出す.
/// </summary>
public class UiOptionManager : SingletonMonoBehaviour<UiOptionManager>
{
	#region 定数

	private const string PATH_OPTION_MENU	= "SubMenu/OptionMenu";
	private const string PATH_PAGE_ROOT		= "SubMenu/OptionMenu/OptionPage";
	private const string PATH_CLOSE_BUTTON	= "SubMenu/OptionMenu/OptionClose";
	private const string NAME_CHECK			= "Check";

	/// <summary> 感度（PlayerCamera.RotateSpeed の数） </summary>
	private const int MAX_SENSITIVE = 4;
	/// <summary> カメラタイプの数 - 1 </summary>
	private const int MAX_CAMERA_TYPE = 1;
	/// <summary> 表示制限レベルの最大 </summary>
	private const int MAX_VISIBLE_RESRICTION_LV = 4;

	#endregion

	#region 内部クラス

	/// <summary> ±で値を選ぶ項目 </summary>
	private class ValueItem : IPlusMinusValueUser
	{
		private PlusMinusValueUI ui;
		private Func<int> getter;
		private Action<int> setter;
		private int min;
		private int max;
		private Action on_change;
		/// <summary> 表示の初期化中か（初期化での通知は利用者の変更ではない） </summary>
		private bool is_refreshing = false;

		/// <summary>
		/// Registers itself with the widget as its value user. A null widget makes Refresh do
		/// nothing.
		/// </summary>
		public ValueItem(PlusMinusValueUI _ui, int _min, int _max, Func<int> _getter, Action<int> _setter, Action _on_change)
		{
			ui = _ui;
			min = _min;
			max = _max;
			getter = _getter;
			setter = _setter;
			on_change = _on_change;
			if (ui != null)
			{
				ui.SetUser(this);
			}
		}

		public void Refresh()
		{
			if (ui != null)
			{
				// If Initialize reports the value back through OnChangeValue, the setter still
				// runs but on_change is skipped, so redrawing does not count as a user change.
				is_refreshing = true;
				ui.Initialize(getter(), min, max);
				is_refreshing = false;
			}
		}

		public void OnChangeValue(int _value)
		{
			setter(_value);
			if (!is_refreshing)
			{
				on_change();
			}
		}
	}

	/// <summary> 押すと切り替わる項目 </summary>
	private class FlagItem
	{
		private CommonButton button;
		private GameObject check;
		private Func<bool> getter;
		private Action<bool> setter;
		private Action on_change;

		public FlagItem(GameObject _object, Func<bool> _getter, Action<bool> _setter, Action _on_change)
		{
			getter = _getter;
			setter = _setter;
			on_change = _on_change;
			// With a null object, button and check stay null and Refresh has no effect, so the
			// flag cannot be toggled.
			if (_object == null)
			{
				return;
			}
			button = _object.GetComponent<CommonButton>();
			Transform check_transform = _object.transform.Find(NAME_CHECK);
			check = (check_transform != null) ? check_transform.gameObject : null;
		}

		public void Refresh()
		{
			if (check != null)
			{
				check.SetActive(getter());
			}
			if (button != null)
			{
				// A new response is set on every Refresh, and on_press calls Refresh, so the
				// button keeps responding after each press.
				button.SetResponse(new CommonButton.CommonCallback(on_press));
			}
		}

		private void on_press()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
			setter(!getter());
			Refresh();
			on_change();
		}
	}

	#endregion

	#region 変数

	private GameObject option_menu = null;
	private Dictionary<OptionMenuType, GameObject> page_objects = new Dictionary<OptionMenuType, GameObject>();
	private List<ValueItem> value_items = new List<ValueItem>();
	private List<FlagItem> flag_items = new List<FlagItem>();
	private OptionTabList tab_list = null;
	private OptionControlPanel control_panel = null;
	private CommonButton close_button = null;

	private UiOptionSoundData sound_data;
	private UiOptionCameraData camera_data;
	private UiOptionVisibleResrictionData visible_resriction_data;

	/// <summary> 未反映の変更があるか </summary>
	private bool is_changed = false;

	#endregion

	/// <summary> 設定メニューを開いているか </summary>
	public bool isOpen { get; private set; }

	#region Unity method

	private void Awake()
	{
		SetParent("SubMenuManager");
	}

	#endregion

	#region public method

	/// <summary>
	/// 設定メニューを開く. UI が無い時は何もしない.
	/// </summary>
	public void OpenmMenu()
	{
		// A second call while open is ignored. If the menu UI is missing, nothing opens and isOpen
		// stays false.
		if (isOpen)
		{
			return;
		}
		if (!prepare_menu())
		{
			return;
		}

		// Data must be loaded before show_page, because refresh_items calls every item's getter on
		// these objects.
		load_saved_data();
		is_changed = false;

		option_menu.SetActive(true);
		isOpen = true;

		tab_list.SetSelectTab(OptionMenuType.SOUND);
		show_page(OptionMenuType.SOUND);
		// OK starts locked, and the first on_change_value unlocks it.
		control_panel.LockButtonOk();
		if (close_button != null)
		{
			// The response is set on every open, and again inside on_press_close, so the close
			// button stays bound.
			close_button.SetResponse(new CommonButton.CommonCallback(on_press_close));
		}

		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow(true);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
	}

	/// <summary>
	/// 保存されたカメラ設定をプレイヤーカメラに反映する.
	/// </summary>
	public void PlayerCameraInit(PlayerCamera _camera)
	{
		// The in-memory camera_data is used only when it is loaded and has no pending edits, which
		// is when it matches what is saved. Otherwise the saved prefs are read.
		UiOptionCameraData data = (camera_data != null && !is_changed) ? camera_data : Singleton<PlayerPrefsManager>.Instance.GetOptionCameraData();
		apply_camera(_camera, data);
	}

	#endregion

	#region private method

	/// <summary>
	/// UI の取得と項目の登録（初回のみ）.
	/// </summary>
	private bool prepare_menu()
	{
		// Once the menu root is found, this returns true on every later call. If it is not found,
		// nothing is kept and the next open tries again.
		if (option_menu != null)
		{
			return true;
		}
		option_menu = UIManager.FindChildObject(PATH_OPTION_MENU);
		if (option_menu == null)
		{
			return false;
		}
		GameObject close_object = UIManager.FindChildObject(PATH_CLOSE_BUTTON);
		close_button = (close_object != null) ? close_object.GetComponent<CommonButton>() : null;

		// Tab changes go to on_change_tab, and the panel's default and OK buttons go to
		// on_press_default and on_press_ok.
		tab_list = new OptionTabList(on_change_tab);
		control_panel = new OptionControlPanel(on_press_default, on_press_ok);

		// Pages must be registered before items, because find_item indexes page_objects and the
		// dictionary throws for an unregistered type.
		register_page(OptionMenuType.SOUND, "Sound");
		register_page(OptionMenuType.CAMERA_1, "Camera1");
		register_page(OptionMenuType.CAMERA_2, "Camera2");
		register_page(OptionMenuType.VISIBLE_RESRICTION, "VisibleResriction");

		// 音量
		add_value(OptionMenuType.SOUND, "BgmPoint", 0, UiOptionMenuSound.MAX_POINT, () => sound_data.BgmPoint, (int _v) => sound_data.BgmPoint = _v);
		add_flag(OptionMenuType.SOUND, "BgmMute", () => sound_data.BgmMute, (bool _v) => sound_data.BgmMute = _v);
		add_value(OptionMenuType.SOUND, "SePoint", 0, UiOptionMenuSound.MAX_POINT, () => sound_data.SePoint, (int _v) => sound_data.SePoint = _v);
		add_flag(OptionMenuType.SOUND, "SeMute", () => sound_data.SeMute, (bool _v) => sound_data.SeMute = _v);
		// カメラ1
		add_flag(OptionMenuType.CAMERA_1, "VerticalNormal", () => camera_data.VerticalNormal, (bool _v) => camera_data.VerticalNormal = _v);
		add_flag(OptionMenuType.CAMERA_1, "HorizontalNormal", () => camera_data.HorizontalNormal, (bool _v) => camera_data.HorizontalNormal = _v);
		add_flag(OptionMenuType.CAMERA_1, "AutoOn", () => camera_data.AutoOn, (bool _v) => camera_data.AutoOn = _v);
		// カメラ2
		add_value(OptionMenuType.CAMERA_2, "Type", 0, MAX_CAMERA_TYPE, () => camera_data.Type, (int _v) => camera_data.Type = _v);
		// Sensitivity items range from 0 to MAX_SENSITIVE (4), the same bounds apply_camera clamps
		// to.
		add_value(OptionMenuType.CAMERA_2, "SensitiveV", 0, MAX_SENSITIVE, () => camera_data.SensitiveV, (int _v) => camera_data.SensitiveV = _v);
		add_value(OptionMenuType.CAMERA_2, "SensitiveH", 0, MAX_SENSITIVE, () => camera_data.SensitiveH, (int _v) => camera_data.SensitiveH = _v);
		// 表示制限
		add_value(OptionMenuType.VISIBLE_RESRICTION, "VisibleResrictionLv", 0, MAX_VISIBLE_RESRICTION_LV, () => visible_resriction_data.VisibleResrictionLv, (int _v) => visible_resriction_data.VisibleResrictionLv = _v);
		add_flag(OptionMenuType.VISIBLE_RESRICTION, "VisibleResrictionAuto", () => visible_resriction_data.VisibleResrictionAuto, (bool _v) => visible_resriction_data.VisibleResrictionAuto = _v);
		add_flag(OptionMenuType.VISIBLE_RESRICTION, "IsArmsVisible", () => visible_resriction_data.IsArmsVisible, (bool _v) => visible_resriction_data.IsArmsVisible = _v);

		// The menu starts hidden; OpenmMenu activates it after loading data.
		option_menu.SetActive(false);
		return true;
	}

	private void register_page(OptionMenuType _type, string _name)
	{
		page_objects[_type] = UIManager.FindChildObject(PATH_PAGE_ROOT + "/" + _name);
	}

	private GameObject find_item(OptionMenuType _type, string _name)
	{
		// A missing page or item gives null, and the item built from it does nothing.
		GameObject page = page_objects[_type];
		if (page == null)
		{
			return null;
		}
		Transform item = page.transform.Find(_name);
		return (item != null) ? item.gameObject : null;
	}

	private void add_value(OptionMenuType _type, string _name, int _min, int _max, Func<int> _getter, Action<int> _setter)
	{
		GameObject item = find_item(_type, _name);
		PlusMinusValueUI ui = (item != null) ? item.GetComponent<PlusMinusValueUI>() : null;
		// Every item shares on_change_value as its change callback.
		value_items.Add(new ValueItem(ui, _min, _max, _getter, _setter, on_change_value));
	}

	private void add_flag(OptionMenuType _type, string _name, Func<bool> _getter, Action<bool> _setter)
	{
		flag_items.Add(new FlagItem(find_item(_type, _name), _getter, _setter, on_change_value));
	}

	private void load_saved_data()
	{
		sound_data = Singleton<PlayerPrefsManager>.Instance.GetOptionSoundData();
		camera_data = Singleton<PlayerPrefsManager>.Instance.GetOptionCameraData();
		// 表示制限は OptionPrefs が持つ物がそのまま返るので、写しを編集する（捨てた変更が残らないように）
		UiOptionVisibleResrictionData saved_resriction = Singleton<PlayerPrefsManager>.Instance.GetOptionVisibleResrictionData();
		visible_resriction_data = UiOptionVisibleResrictionData.ConvertOptionVisibleResrictionData(saved_resriction.GetOptionDataList());
	}

	private void show_page(OptionMenuType _type)
	{
		// Only the chosen page is active, and null pages are skipped. All items are refreshed,
		// including those on hidden pages.
		foreach (var page in page_objects)
		{
			if (page.Value != null)
			{
				page.Value.SetActive(page.Key == _type);
			}
		}
		refresh_items();
		control_panel.SetText(_type);
	}

	private void refresh_items()
	{
		// Refreshing sets each widget from its getter and rebinds each flag button.
		foreach (ValueItem item in value_items)
		{
			item.Refresh();
		}
		foreach (FlagItem item in flag_items)
		{
			item.Refresh();
		}
	}

	/// <summary> 音量は変えたその場で聞けるように反映する </summary>
	private void apply_sound(UiOptionSoundData _data)
	{
		UiOptionMenuSound.bgm_volue_update(_data.BgmPoint, _data.BgmMute);
		UiOptionMenuSound.se_volue_update(_data.SePoint, _data.SeMute);
	}

	private static void apply_camera(PlayerCamera _camera, UiOptionCameraData _data)
	{
		if (_camera == null || _data == null)
		{
			return;
		}
		// Settings store "normal" flags while the camera stores "invert", hence the negation.
		_camera.IS_INVERT_Y_AXIS = !_data.VerticalNormal;
		_camera.IS_INVERT_X_AXIS = !_data.HorizontalNormal;
		_camera.SetAutoCamera(_data.AutoOn);
		_camera.SetCameraType(_data.Type);
		// Sensitivity is clamped before the enum cast. For example, a stored 7 becomes 4 and -1
		// becomes 0.
		_camera.SetRotSpeed(PlayerCamera.CameraDirection.Vertical, (PlayerCamera.RotateSpeed)Mathf.Clamp(_data.SensitiveV, 0, MAX_SENSITIVE));
		_camera.SetRotSpeed(PlayerCamera.CameraDirection.Horizontal, (PlayerCamera.RotateSpeed)Mathf.Clamp(_data.SensitiveH, 0, MAX_SENSITIVE));
	}

	private void apply_all()
	{
		apply_sound(sound_data);
		// FindObjectOfType returns null when no camera exists, and apply_camera then returns
		// without any change.
		apply_camera(FindObjectOfType<PlayerCamera>(), camera_data);
	}

	/// <summary> 変更を捨てて保存済みの値に戻す </summary>
	private void discard_change()
	{
		// Sound is re-applied because on_change_value previews it live. Camera values are applied
		// only by OK, so reloading them is enough. Items are not redrawn here; callers show a page
		// or close the menu.
		load_saved_data();
		apply_sound(sound_data);
		is_changed = false;
		control_panel.LockButtonOk();
	}

	private void close_menu()
	{
		option_menu.SetActive(false);
		isOpen = false;
		// This also releases the pop-window setting made in OpenmMenu.
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow(false);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	private void show_confirm(WordsAndText.MenuTextID _text_id, GeneralWindowButtonManager.OnGeneralWindowButton _callback_yes, GeneralWindowButtonManager.OnGeneralWindowButton _callback_no)
	{
		ParamMessageBox param = new ParamMessageBox();
		param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No), true, _callback_no, true);
		param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes), true, _callback_yes, false);
		param.SetParameters(MessageBoxType.Selections2, Singleton<TextDataManager>.Instance.GetMenuTextData(_text_id), true, ParamMessageBox.AlphaStrength.CLEAR, TextAnchor.MiddleCenter);
		SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);
	}

	#endregion

	#region callback

	private void on_change_value()
	{
		// This is called for every item, including camera and restriction ones. apply_sound then
		// just re-applies the current volumes.
		is_changed = true;
		apply_sound(sound_data);
		control_panel.ReleaseButtonOk();
	}

	private void on_press_ok()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		// All three objects are saved together, whichever page was edited.
		Singleton<PlayerPrefsManager>.Instance.SaveOptionData(new UiOptionMenuDataBase[] { sound_data, camera_data, visible_resriction_data });
		apply_all();
		is_changed = false;
	}

	/// <summary> 表示中ページだけを既定値に戻す（反映は OK で） </summary>
	private void on_press_default()
	{
		// An empty list makes each converter produce its default values.
		var empty = new List<OptionPrefs.OptionData>();
		switch (tab_list.GetTabType())
		{
			case OptionMenuType.SOUND:
				sound_data = UiOptionSoundData.ConvertOptionSoundData(empty);
				break;
			// Both camera pages share camera_data, so each copies only its own three fields. For
			// example, on CAMERA_2 with Type 1 and SensitiveV 4, this gives Type 0 and SensitiveV
			// 2 while the CAMERA_1 flags stay as they were.
			case OptionMenuType.CAMERA_1:
				UiOptionCameraData default_camera_1 = UiOptionCameraData.ConvertOptionCameraData(empty);
				camera_data.VerticalNormal = default_camera_1.VerticalNormal;
				camera_data.HorizontalNormal = default_camera_1.HorizontalNormal;
				camera_data.AutoOn = default_camera_1.AutoOn;
				break;
			case OptionMenuType.CAMERA_2:
				UiOptionCameraData default_camera_2 = UiOptionCameraData.ConvertOptionCameraData(empty);
				camera_data.Type = default_camera_2.Type;
				camera_data.SensitiveV = default_camera_2.SensitiveV;
				camera_data.SensitiveH = default_camera_2.SensitiveH;
				break;
			case OptionMenuType.VISIBLE_RESRICTION:
				visible_resriction_data = UiOptionVisibleResrictionData.ConvertOptionVisibleResrictionData(empty);
				break;
			default:
				break;
		}
		// Redraw first, then mark changed, so OK unlocks even if the values were already the
		// defaults.
		refresh_items();
		on_change_value();
	}

	private void on_change_tab(OptionMenuType _before, OptionMenuType _after)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		if (!is_changed)
		{
			show_page(_after);
			return;
		}
		// With pending edits, Yes discards them and shows the new page. No reselects _before and
		// keeps both the edits and the current page.
		show_confirm(WordsAndText.MenuTextID.ConfirmOptionChangeTab,
			() =>
			{
				discard_change();
				tab_list.SetSelectTab(_after);
				show_page(_after);
			},
			() =>
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
				tab_list.SetSelectTab(_before);
			});
	}

	private void on_press_close()
	{
		if (close_button != null)
		{
			// The response is re-bound first so the button works again after the confirm is
			// answered with No.
			close_button.SetResponse(new CommonButton.CommonCallback(on_press_close));
		}
		if (!is_changed)
		{
			close_menu();
			return;
		}
		// Yes discards edits and closes. No only plays a sound, leaving the menu open with its
		// edits.
		show_confirm(WordsAndText.MenuTextID.ConfirmOptionClose,
			() =>
			{
				discard_change();
				close_menu();
			},
			() =>
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
			});
	}

	#endregion
}
