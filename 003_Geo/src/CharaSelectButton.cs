/*
 * Wraps one character-select slot button found by UI path. It caches the button's filter image and
 * its level, name, lock and new-character children, and switches them between locked,
 * existing-character and new-character layouts. The slot's state comes from a
 * CharaSelectButtonData; SetButtonData or RefreshButtonData recompute it, and refresh_button then
 * picks the layout. SetEnable recolors the texts and fades the filter's alpha between 0 and 255
 * over 0.24 seconds, and runs that fade only when the selection actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaSelectButton
{
	public bool isLock
	{
		get;
		private set;
	}
	public bool isNewChara
	{
		get;
		private set;
	}
	public bool isShow
	{
		get;
		private set;
	}
	public GameObject gameObj
	{
		get;
		private set;
	}
	public int dataNumber
	{
		get
		{
			return this.button_data.dataNumber;
		}
	}
	public CharaParam charaParam
	{
		get
		{
			return this.button_data.charaParam;
		}
	}
	public CharaSelectEvent.SlotBtnState buttonState
	{
		get
		{
			return this.button_data.buttonState;
		}
	}
	private const string str_path_filter = "/filter";
	private const string str_path_lv = "/LV";
	private const string str_path_lv_num_text = "/lv_num";
	private const string str_path_lv_text = "/lv_text";
	private const string str_path_name = "/name_text";
	private const string str_path_lock = "/lock_image";
	private const string str_path_new_chara_text = "/new_chara_text";
	private const int INVALID_NUMBER = -1;
	private const float ANIMATION_TIME = 0.24f;
	private Color color_normal = new Color32(60, 60, 60, 255);
	private Color color_extend = new Color32(125, 20, 20, 255);
	private Color color_press = new Color32(110, 50, 10, 255);
	/// <summary>
	/// Both filter colors are the same yellow and differ only in alpha, so the highlight animation
	/// is a pure fade in or out.
	/// </summary>
	private Color color_filter_normal = new Color32(255, 255, 0, 0);
	private Color color_filter_press = new Color32(255, 255, 0, 255);
	private bool is_selected;
	private GameObject gobj_lv;
	private GameObject gobj_lock;
	private GameObject gobj_name;
	private GameObject gobj_new_chara;
	private Text text_name;
	private Text text_lv_num;
	private Text text_lv;
	private Text text_new_chara;
	private CharaSelectButtonData button_data;
	private UIAnimationController animation_ctrl;
	private ParamUIAnimation animation_param;
	private Image image_filter;
	/// <summary>
	/// Registers the button with UIManager and starts at data number -1, which ButtonState maps to
	/// NONE; the lock flag sets the initial layout.
	/// </summary>
	public CharaSelectButton(string _str_path, bool _is_enable, bool _is_lock)
	{
		this.gameObj = this.find_gameobject(_str_path);
		SingletonMonoBehaviour<UIManager>.Instance.AddButton(this.gameObj);
		GameObject gameObject = this.find_gameobject(_str_path + "/filter");
		this.animation_ctrl = gameObject.GetComponentWithAdd<UIAnimationController>();
		this.animation_param = new ParamUIAnimation();
		this.animation_param.SetAnimationTime(0.24f);
		this.image_filter = gameObject.GetComponent<Image>();
		this.gobj_lv = this.find_gameobject(_str_path + "/LV");
		GameObject lv_object = this.find_gameobject(_str_path + "/LV/lv_num");
		this.text_lv_num = lv_object.GetComponent<Text>();
		lv_object = this.find_gameobject(_str_path + "/LV/lv_text");
		this.text_lv = lv_object.GetComponent<Text>();
		this.text_lv.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.StatusLV);
		this.gobj_name = this.find_gameobject(_str_path + "/name_text");
		this.text_name = this.gobj_name.GetComponent<Text>();
		this.gobj_lock = this.find_gameobject(_str_path + "/lock_image");
		this.gobj_new_chara = this.find_gameobject(_str_path + "/new_chara_text");
		this.text_new_chara = this.gobj_new_chara.GetComponent<Text>();
		this.text_new_chara.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_NewChara);
		this.is_selected = false;
		this.button_data = new CharaSelectButtonData(-1);
		this.set_lock(_is_lock);
	}
	private GameObject find_gameobject(string _path)
	{
		GameObject gameObject = UIManager.FindChildObject(_path);
		return gameObject;
	}
	/// <summary>
	/// Snaps the filter animation to its end and forces the filter to transparent, so the button
	/// shows as unselected at once instead of fading.
	/// </summary>
	public void Desable()
	{
		this.SetEnable(false);
		this.animation_ctrl.SetToEnd();
		this.image_filter.color = this.color_filter_normal;
	}
	public void SetEnable(bool _enable)
	{
		// An inactive button keeps its colors and its selection flag unchanged.
		if (!this.gameObj.activeInHierarchy)
		{
			return;
		}
		// Colors and fade direction are set on every call, but the animation runs only when
		// is_selected changes; calling SetEnable(true) twice runs it once.
		if (_enable)
		{
			this.text_name.color = this.color_press;
			this.text_lv_num.color = this.color_press;
			this.text_lv.color = this.color_press;
			this.text_new_chara.color = this.color_press;
			this.animation_param.SetColorAnimation(this.color_filter_normal, this.color_filter_press, InterpolationType.Linear);
		}
		else
		{
			// A locked slot keeps the red extend color on its name while unselected.
			if (this.isLock)
			{
				this.text_name.color = this.color_extend;
			}
			else
			{
				this.text_name.color = this.color_normal;
			}
			this.text_lv_num.color = this.color_normal;
			this.text_lv.color = this.color_normal;
			this.text_new_chara.color = this.color_normal;
			this.animation_param.SetColorAnimation(this.color_filter_press, this.color_filter_normal, InterpolationType.Linear);
		}
		if (this.is_selected == _enable)
		{
			return;
		}
		this.is_selected = _enable;
		this.animation_ctrl.RunAnimation(this.animation_param);
	}
	public void Show()
	{
		// Show and Hide toggle the button's parent object, not the button itself.
		this.gameObj.transform.parent.gameObject.SetActive(true);
		this.isShow = true;
	}
	public void Hide()
	{
		this.gameObj.transform.parent.gameObject.SetActive(false);
		this.isShow = false;
	}
	public void set_lock(bool _lock)
	{
		if (_lock)
		{
			this.gobj_lock.SetActive(true);
			this.gobj_lv.SetActive(false);
			this.gobj_name.SetActive(true);
			this.gobj_new_chara.SetActive(false);
			string menuTextData = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.CharaSelect_ExtendChara);
			// The extend text is a format string filled with the virtual money that
			// CharaSelectManager reports as needed to extend slots.
			this.text_name.text = string.Format(menuTextData, SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.charaSlotExtendNeedVirtualMoney);
			this.text_name.color = this.color_extend;
		}
		else
		{
			this.gobj_lock.SetActive(false);
			this.gobj_lv.SetActive(true);
			this.gobj_name.SetActive(true);
			this.gobj_new_chara.SetActive(false);
			this.text_name.color = this.color_normal;
		}
		this.isLock = _lock;
	}
	/// <summary>
	/// Calling set_lock(false) and then set_new_chara(false) leaves the level and name visible and
	/// hides the lock and new-character text.
	/// </summary>
	public void set_chara(string _name, int _lv)
	{
		this.text_name.text = _name;
		this.text_lv_num.text = _lv.ToString();
		this.set_lock(false);
		this.set_new_chara(false);
	}
	public void set_new_chara(bool _new_chara)
	{
		if (_new_chara)
		{
			this.gobj_new_chara.SetActive(true);
			this.gobj_name.SetActive(false);
			this.gobj_lock.SetActive(false);
			this.gobj_lv.SetActive(false);
			this.text_name.color = this.color_normal;
		}
		else
		{
			this.gobj_new_chara.SetActive(false);
			this.gobj_name.SetActive(true);
			this.gobj_lock.SetActive(false);
			this.gobj_lv.SetActive(true);
		}
		this.isNewChara = _new_chara;
	}
	public void SetButtonData(int _data_number)
	{
		this.button_data.Refresh(_data_number);
		this.refresh_button();
	}
	public void RefreshButtonData()
	{
		this.button_data.Refresh();
		this.refresh_button();
	}
	private void refresh_button()
	{
		// NONE matches no case, so a button with data number -1 keeps whatever layout it already
		// shows.
		switch (this.button_data.buttonState)
		{
		case CharaSelectEvent.SlotBtnState.LOCK:
			this.set_lock(true);
			break;
		case CharaSelectEvent.SlotBtnState.CHARA_HAVE:
			// ButtonState returns CHARA_HAVE only when GetParam gave a non-null param for this
			// slot, so charaParam is not null here.
			this.set_chara(this.charaParam.Name, this.charaParam.GetStatus(CharaParam.Status.LV));
			break;
		case CharaSelectEvent.SlotBtnState.CHARA_NEW:
			this.set_new_chara(true);
			break;
		}
	}
}
