/*
 * Runs a popup with a caption, an optional plain or accounting label, up to two buttons and one
 * hosted child object. The prefab comes from AttachPrefab or the async
 * CreateObjectAndInstantiateReq, and init_ui caches its child components; everything else assumes
 * that has happened. Show stores a CaptionAndButtonWindowParameter and a one-shot select callback.
 * A button press or OnEscape runs its specific callback, locks all buttons, then fires that select
 * callback. Update, called by the owner, parks or destroys the hosted object once the popup is no
 * longer shown, as does the next Show.
 */
using System;

using UnityEngine.UI;
using UnityEngine;

public class CaptionAndButtonWindow
{
	private const string PATH_PREFAB = "Prefabs/CaptionAndButtonWindow";
	
	private const string PATH_CAPTION_TEXT ="Caption/text";
	
	private const string PATH_OBJ_NORMAL_LABEL = "Label";
	private const string PATH_LABEL_TEXT = "Label/text";
	
	private const string PATH_BUTTON_NAME = "Buttons/CaptionAndButtonWindow_";
	
	private const string PATH_SHOW_OBJECT = "ShowObject";

	private const string PATH_TEXT = "/text";//Buttons/CaptionAndButtonWindow_＊/text
	
	public enum ButtonType
	{
		Button_1,
		Button_2,
		Max
	}
	/// <summary>
	/// Two buttons; set_button lays out only parameter arrays of one or two entries.
	/// </summary>
	private const int MAX_BUTTON = (int)ButtonType.Max;

	//----------
	// 課金も通常も同じウィンドウを使う事になったので課金側を消さずに使うよう改修

	private const string PATH_OBJ_ACCOUNTING_LABEL = "KakinLabel";
	private const string PATH_TEXT_ACCOUNTING = "KakinLabel/textValue";
	private const string PATH_LABEL_ACCOUNTING = "KakinLabel/textLabel";

	public enum LabelType
	{
		Normal,
		Accounting,
	}


	//--------------------------------
	private GameObject game_object;

	//--------------------------------
	private PopUpWindow popup_window;

	//--------------------------------
	private bool is_loading;

	//--------------------------------
	private CallbackCreatedObject callback_created;
	public delegate void CallbackCreatedObject(int _kickback_id);

	//--------------------------------
	private RectTransform transofrm_show_target;

	//--------------------------------
	private Text text_caption;
	private Text text_label;
	private GameObject	gobj_normal_label;


	//--------------------------------
	private CaptionAndButtonWindowParameter show_parameter;

	// 課金装飾描画
	private GameObject	obj_accounting_label;
	private Text		text_accounting;

	//--------------------------------
	private Action select_button_callback;

	//--------------------------------
	private CommonButton.CommonCallback[] array_button_callback = new CommonButton.CommonCallback[(int)ButtonType.Max];
	private CommonButton[] array_button = new CommonButton[(int)ButtonType.Max];
	private Text[] array_text_button = new Text[(int)ButtonType.Max];

	/// <summary>
	/// A lone button is centred; a pair sits 250 units left and right on x.
	/// </summary>
	private readonly Vector2 pos_button_one		= new Vector2(   0f, 0f);
	private readonly Vector2 pos_button_left	= new Vector2(-250f, 0f);
	private readonly Vector2 pos_button_right	= new Vector2( 250f, 0f);

	//----------------------------------------------------------------
	public bool isShow
	{
		get
		{
			// Reads the PopUpWindow set up in init_ui, so the object must be created first.
			return popup_window.isShow;
		}
	}
	public bool isClosed
	{
		get
		{
			return popup_window.isClosed;
		}
	}

	//----------------------------------------------------------------
	private GameObject find_child_object(string _path)
	{
		Transform trans_target = game_object.transform.Find(_path);
		if(null == trans_target)
		{ return null; }

        return trans_target.gameObject;
	}

	//----------------------------------------------------------------
	public void AttachPrefab(GameObject _prefab)
	{
		init_ui(_prefab);
	}
	
	//----------------------------------------------------------------
	public void SetDeactiveButton(int _index)
	{
		// Out-of-range indexes are ignored.
		if(_index < 0 || _index >= array_button.Length)
		{ return; }

		array_button[_index].SetDeactive();
	}
	
	//----------------------------------------------------------------
    public void CreateObjectAndInstantiateReq(CallbackCreatedObject _callback_created, int _kickback_id)
    {
        // Same single-flight rule as ArmsSortWindow: a failed prefab load clears is_loading, so a
        // later request can load again.
        if (is_loading)
        { return; }

        is_loading = true;

        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
            PATH_PREFAB,
            _kickback_id,
            load_object_callback);

        callback_created = _callback_created;
    }
    
    //----------------------------------------------------------------
    private void load_object_callback(ResourceHolder _load_object, int _kickback_id)
    {
        GameObject pa_prefab = ResourceHolder.GetResource<GameObject>(_load_object);
        if(null == pa_prefab){ is_loading = false; return; }

		init_ui(pa_prefab);
		
		// Runs while is_loading is still set, after the UI is fully built.
		callback_created(_kickback_id);

        is_loading = false;
    }

	//----------------------------------------------------------------
	private void init_ui(GameObject _load_object)
	{
    	game_object = GameObject.Instantiate(_load_object) as GameObject;

		// Adds a PopUpWindow if the prefab lacks one.
		popup_window = game_object.GetComponentWithAdd<PopUpWindow>();

		// Every path below must exist in the prefab. For a missing child, find_child_object
		// returns null and the following GetComponent call would throw.
		GameObject obj_caption = find_child_object(PATH_CAPTION_TEXT);
		text_caption = obj_caption.GetComponent<Text>();
		gobj_normal_label = find_child_object(PATH_OBJ_NORMAL_LABEL);
		GameObject obj_label = find_child_object(PATH_LABEL_TEXT);
		text_label = obj_label.GetComponent<Text>();
		for(int i=0; i < MAX_BUTTON; ++i)
		{
		    // Button i sits at Buttons/CaptionAndButtonWindow_i and its text at that path plus
		    // /text, so index 0 is Button_1.
		    GameObject obj_task_button = find_child_object(PATH_BUTTON_NAME + i);
			array_button[i] = obj_task_button.GetComponent<CommonButton>();

			GameObject obj_text_button = find_child_object(PATH_BUTTON_NAME + i + PATH_TEXT);
			array_text_button[i] = obj_text_button.GetComponent<Text>();
		}

		GameObject obj_target = find_child_object(PATH_SHOW_OBJECT);
		transofrm_show_target = obj_target.GetComponent<RectTransform>();

		//----------------
		// 課金
		obj_accounting_label = find_child_object( PATH_OBJ_ACCOUNTING_LABEL );
		GameObject obj_accounting_text = find_child_object( PATH_TEXT_ACCOUNTING );
		text_accounting = obj_accounting_text.GetComponent<Text>();
		obj_accounting_text = find_child_object( PATH_LABEL_ACCOUNTING );
		Text label_accounting = obj_accounting_text.GetComponent<Text>();
		// The accounting label's heading is set once here; Show only changes its value text.
		label_accounting.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.BagAmount );

	}

	//----------------------------------------------------------------
	public void SetParentAndSiblingIndex(Transform _target_parent, int _sibling_index)
	{
		if(null == game_object)
		{ return; }

		game_object.transform.SetParent(_target_parent, false);
		
		game_object.transform.GetComponent<RectTransform>().anchoredPosition
			= UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);

		game_object.transform.SetSiblingIndex(_sibling_index);
	}

	//----------------------------------------------------------------
	/**
	 * @brief ウィンドウ表示
	 * @param[parameter] _parameter 表示する情報
	 * @param[parameter] _select_button_callback ボタン選択時のコールバック
	 */
	public void Show(CaptionAndButtonWindowParameter _parameter, Action _select_button_callback)
	{
		// A parameter still held is finalized first, so its hosted object is parked or destroyed
		// before the new one is placed.
		if(_parameter == null){ return; }
		
		if(show_parameter != null)
		{ finalize_object(); }

		select_button_callback = _select_button_callback;
		show_parameter = _parameter;

		popup_window.Show();

		set_button(_parameter.arrayButtonCallback);
		set_caption(_parameter.captionText);
		set_label(_parameter.labelText, _parameter.labelType);
		set_object(_parameter.showObject);
	}

	//----------------------------------------------------------------
	public void Hide()
	{
		popup_window.Hide();
	}

	//--------------------------------
	private void set_button(CaptionAndButtonWindowParameter.ButtonParameter[] _array_button_parameter)
	{
		// A null array leaves the buttons as the previous Show set them.
		if(_array_button_parameter == null) { return; }

		//座標
		switch(_array_button_parameter.Length)
		{
		// One entry is centred and two are split left and right. Zero or more than two hides both
		// buttons, clears their callbacks and returns before the loop.
		case 1:
			array_button[(int)ButtonType.Button_1]
				.gameObject.GetComponent<RectTransform>().anchoredPosition = pos_button_one;
			break;
			
		case MAX_BUTTON:
			array_button[(int)ButtonType.Button_1]
				.gameObject.GetComponent<RectTransform>().anchoredPosition = pos_button_left;
			array_button[(int)ButtonType.Button_2]
				.gameObject.GetComponent<RectTransform>().anchoredPosition = pos_button_right;
			break;
			
		default:
			array_button_callback[(int)ButtonType.Button_1] = null;

			array_button[(int)ButtonType.Button_1].SetDeactive();
			array_button[(int)ButtonType.Button_1].gameObject.SetActive(false);
			
			array_button_callback[(int)ButtonType.Button_2] = null;

			array_button[(int)ButtonType.Button_2].SetDeactive();
			array_button[(int)ButtonType.Button_2].gameObject.SetActive(false);

			return;
		}

		// Buttons past the array length are hidden with callbacks cleared. Each active one gets
		// its text and callback, and a response that reports its own index.
		for(int index = 0; index < (int)ButtonType.Max; ++index)
		{
			if(index >= _array_button_parameter.Length)
			{
				array_button[index].gameObject.SetActive(false);

				array_button_callback[index] = null;
			}
			else
			{
				array_button_callback[index] = _array_button_parameter[index].callbackEvent;

				array_button[index].gameObject.SetActive(true);

				array_button[index].SetDestinationColor();
				array_button[index].SetResponse(callback_button, index);

				array_text_button[index].text = _array_button_parameter[index].buttonText;
			}
		}
	}

	private void callback_button(int _button_number)
	{
		// Numbers other than the two button indexes are ignored.
		ButtonType type = (ButtonType)_button_number;

		switch(type)
		{
		case ButtonType.Button_1:
		case ButtonType.Button_2:
			if (array_button_callback[_button_number] != null)
			{
				array_button_callback[_button_number]();
			}
			
	    	// After the button's own callback, every button stops responding, so nothing fires
	    	// again until the next Show re-arms them.
	    	for(int index = 0; index < MAX_BUTTON; ++index)
	    	{ array_button[index].SetNonResponse(); }
			
			if(select_button_callback != null)
			{
				select_button_callback();
				// Cleared so the select callback fires at most once per Show, via a button or
				// OnEscape.
				select_button_callback = null;
			}
			
			break;
		}
	}

	//----------------------------------------------------------------
	public void HideImmediately()
	{
		popup_window.HideImmediately();
	}
	
	//----------------------------------------------------------------
	private void set_caption(string _caption)
	{
		text_caption.text = _caption;
	}

	//----------------------------------------------------------------
	private void set_label(string _label, LabelType _type)
	{
		// A null or empty label hides both label variants.
		if (string.IsNullOrEmpty(_label))
		{
			gobj_normal_label.SetActive(false);
			obj_accounting_label.SetActive(false);
		}
		else
		{
			switch (_type)
			{
			case LabelType.Normal:
				this.text_label.text = _label;
				this.gobj_normal_label.SetActive(true);
				this.obj_accounting_label.SetActive(false);
				break;
			case LabelType.Accounting:
				this.text_accounting.text = _label;
				this.gobj_normal_label.SetActive(false);
				this.obj_accounting_label.SetActive(true);
				break;
			}
		}
	}

	//----------------------------------------------------------------
	private void set_object(GameObject _game_object)
	{
		if(null == _game_object)
		{ return; }

		// Placed under the ShowObject anchor at local origin, keeping local layout, then
		// activated.
		_game_object.transform.SetParent(transofrm_show_target, false);
		_game_object.transform.localPosition = new Vector3(0f, 0f, 0f);
		_game_object.SetActive(true);
	}
	
	//----------------------------------------------------------------
	private void finalize_object()
	{
		// With a return target the object is parked and the parameter cleared; without one it is
		// destroyed and the parameter cleared as well.
		if(show_parameter == null){ return; }

		if(null == show_parameter.removeTransformTarget)
		{
			UnityEngine.Object.Destroy(show_parameter.showObject);
			show_parameter = null;
			return;
		}
		else
		{
			show_parameter.showObject.transform.SetParent(show_parameter.removeTransformTarget, false);
			show_parameter.showObject.SetActive(false);
		}

		show_parameter = null;
	}
	
	//----------------------------------------------------------------
	public void Update()
	{
		// The owner must call this regularly; while the popup is shown nothing happens, and
		// afterwards the held hosted object is released once.
		if(popup_window.isShow)
		{ return; }

		if(show_parameter != null)
		{ finalize_object(); }
	}

	//----------------------------------------------------------------
	public void OnEscape()
	{
		// Acts only when the parameter registered an escape button, then behaves like pressing it.
		if(show_parameter == null){ return; }
		if(show_parameter.escapeCallback == null){ return; }

		for (int index = 0; index < MAX_BUTTON; ++index)
		{ array_button[index].SetNonResponse(); }
		
		show_parameter.escapeCallback();

		if(select_button_callback != null)
		{
			select_button_callback();
			select_button_callback = null;
		}
	}
}
