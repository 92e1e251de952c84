/*
 * Shows a filter-and-sort panel for arms items inside a CaptionAndButtonWindow and applies the
 * panel's current choices to item arrays. The panel object comes either from AttachPrefab or from
 * the async CreateObjectAndInstantiateReq. Both paths build a UIArmsSortWindow with every check
 * type and price order. SetCaptionAndButtonWindow must be called before Show, which makes the
 * panel the caption window's hosted object and registers with WindowFocusManager. Sort reads
 * ui_sort's checked types and selected priority, so its result follows whatever the user last
 * chose.
 */
using UnityEngine;

using WordsAndText;

public class ArmsSortWindow : IWindow
{
	private const string PATH_PREFAB = "Prefabs/ArmsSortWindow";

	//--------------------------------
	private GameObject game_object;

	//--------------------------------
	private CaptionAndButtonWindow window;

	//--------------------------------
	private UIArmsSortWindow ui_sort;

	//--------------------------------
	private bool is_loading;

	//--------------------------------
	private CallbackCreatedObject callback_created;
	public delegate void CallbackCreatedObject(int _kickback_id);

	public ArmsSortWindow()
	{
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
		// Synchronous path: it builds ui_sort the same way init_load_finish does, but invokes no
		// callback and leaves is_loading alone.
		game_object = GameObject.Instantiate(_prefab) as GameObject;

		ui_sort = new UIArmsSortWindow(game_object);
		
		// Fills the checked-type list with the seven CheckBoxType values 0 to 6, so every
		// attribute the filter switch handles counts at first.
		UIArmsSortWindow.CheckBoxType[] work_type=new UIArmsSortWindow.CheckBoxType[7];
		for(int i=0;i<work_type.Length;i++){
			work_type[i]=(UIArmsSortWindow.CheckBoxType)i;
		}
		ui_sort.Initalize(UIArmsSortWindow.ShowCheckBoxType.All,
		                  work_type,
				UIArmsSortWindow.ShowPriorityType.All,
				UIArmsSortWindow.VisiblePriorityType.Price);
	}
	
	//----------------------------------------------------------------
    public void CreateObjectAndInstantiateReq(CallbackCreatedObject _callback_created, int _kickback_id)
    {
        // Only one load at a time: while is_loading is set, further requests return at once, and
        // their callback and kickback id are dropped.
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
        // If the resource is missing, is_loading is cleared, so a later request can load again.
        if (null == pa_prefab) { is_loading = false; return; }

		// is_loading stays set until init_load_finish returns, so IsEnableControll is false while
		// callback_created runs.
		init_load_finish(pa_prefab, _kickback_id);

        is_loading = false;
    }

    private void init_load_finish(GameObject _load_object, int _kickback_id)
    {
    	game_object = GameObject.Instantiate(_load_object) as GameObject;
		
		ui_sort = new UIArmsSortWindow(game_object);
		
		UIArmsSortWindow.CheckBoxType[] work_type=new UIArmsSortWindow.CheckBoxType[7];
		for(int i=0;i<work_type.Length;i++){
			work_type[i]=(UIArmsSortWindow.CheckBoxType)i;
		}
		ui_sort.Initalize(UIArmsSortWindow.ShowCheckBoxType.All,
		                 work_type,
		                 UIArmsSortWindow.ShowPriorityType.All,
		                 UIArmsSortWindow.VisiblePriorityType.Price);
		
		// callback_created must be non-null here.
		callback_created(_kickback_id);
	}
	
	//----------------------------------------------------------------
	public void SetParentAndSiblingIndex(Transform _target_parent, int _sibling_index)
	{
		// Does nothing until the panel exists; reparents keeping local layout, recentres the
		// anchor, then sets draw order among siblings.
		if(null == game_object)
		{ return; }
		
		game_object.transform.SetParent(_target_parent, false);
		
		game_object.transform.GetComponent<RectTransform>().anchoredPosition
			= UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);

		game_object.transform.SetSiblingIndex(_sibling_index);
	}

	//--------------------------------
	public void SetCaptionAndButtonWindow(CaptionAndButtonWindow _window)
	{
		window = _window;
	}

	//----------------------------------------------------------------
	public void Show(ArmsSortWindowParameter _parameter)
	{
		if(window == null){ return; }
		
		if(_parameter == null){ return; }
		
		// The panel becomes the caption window's hosted object, with its current parent as the
		// return target. When the caption window finalizes it, the panel is moved back and
		// deactivated rather than destroyed.
		_parameter.captionWindowParameter.SetGameObject(game_object, game_object.transform.parent);

		// Passes back ui_sort's own checked types and selected priority, so the user's last
		// choices survive reopening; only the visibility options come from the parameter.
		ui_sort.Initalize(
			_parameter.showCheckBoxType,
			ui_sort.arrayShowCheckType,
			_parameter.showPriorityType,
			ui_sort.selectPriorityType);
		
		window.Show(_parameter.captionWindowParameter, on_select_button);

		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}

	//----------------------------------------------------------------
	public void HideImmediately()
	{
		if(window != null)
		{ window.HideImmediately(); }

		// Assumes the panel object exists.
		game_object.SetActive(false);
	}
	
	//----------------------------------------------------------------
	public InventoryItemParameter[] Sort(InventoryItemParameter[] _array_param)
	{
		// Builds a new list, leaving the caller's array unreordered; an empty input gives an empty
		// array.
		System.Collections.Generic.List<InventoryItemParameter> list_param = new System.Collections.Generic.List<InventoryItemParameter>();
		
		foreach(InventoryItemParameter param in _array_param)
		{
			if(is_visible_parameter(param))
			{
				list_param.Add(param);
			}
		}
		
		priority_sort(ui_sort.selectPriorityType, ref list_param);
		
		return list_param.ToArray();
	}
	
	//----------------------------------------------------------------
	private bool is_visible_parameter(InventoryItemParameter _parameter)
	{
		// An item passes if any checked type has a positive total attribute; with nothing checked,
		// nothing passes. Example: only Fire checked, Fire 3 → visible, Fire 0 → hidden.
		if(_parameter == null) { return false; }

		ArmsAttribute attribute = _parameter.armsAttributeCollection.TotalAttribute;

		//--------------------------------
		//攻撃種類-----------------
		foreach(UIArmsSortWindow.CheckBoxType type in ui_sort.arrayShowCheckType)
		{
			int value = 0;
			switch(type)
			{
			case UIArmsSortWindow.CheckBoxType.Sunder:	value = attribute.Sunder;	break;
			case UIArmsSortWindow.CheckBoxType.Crush:	value = attribute.Crush;	break;
			case UIArmsSortWindow.CheckBoxType.Pierce:	value = attribute.Pierce;	break;
			case UIArmsSortWindow.CheckBoxType.Fire:	value = attribute.Fire;		break;
			case UIArmsSortWindow.CheckBoxType.Ice:		value = attribute.Ice;		break;
			case UIArmsSortWindow.CheckBoxType.Thunder:	value = attribute.Thunder;	break;
			case UIArmsSortWindow.CheckBoxType.God:		value =attribute.God;		break;
			default: continue;
			}
			if(value > 0)
			{
				return true;
			}
		}

		return false;
	}
	
	//----------------------------------------------------------------
	private void priority_sort(
		UIArmsSortWindow.VisiblePriorityType _sort_type,
		ref System.Collections.Generic.List<InventoryItemParameter> _list_param)
	{
		if(_list_param == null){ return ; }
		
		// Base order is ascending masterID, then uniqueID; a selected type the switch below does
		// not handle leaves this as the result.
		_list_param.Sort(delegate(InventoryItemParameter _a, InventoryItemParameter _b)
			{
				int compare = _a.masterID - _b.masterID;
				if(compare == 0)
				{
					compare = (int)(_a.uniqueID - _b.uniqueID);
				}
				return compare;
			});

		switch(_sort_type)
		{
		// Descending by the first checked type, in arrayShowCheckType order, on which the items
		// differ; full ties go to ascending masterID. Example with Fire then Ice checked: both
		// Fire 5, A Ice 2, B Ice 4 → compare 4-2=2, so B first.
		case UIArmsSortWindow.VisiblePriorityType.Attribute:
			_list_param.Sort(delegate(InventoryItemParameter _a, InventoryItemParameter _b)
				{
					ArmsAttribute attribute_a = _a.armsAttributeCollection.TotalAttribute;
					ArmsAttribute attribute_b = _b.armsAttributeCollection.TotalAttribute;
					
					//攻撃種類--------------
					int compare=0;
					foreach(UIArmsSortWindow.CheckBoxType type in ui_sort.arrayShowCheckType){
						switch(type){
						case UIArmsSortWindow.CheckBoxType.Sunder:	compare = attribute_b.Sunder - attribute_a.Sunder;	break;
						case UIArmsSortWindow.CheckBoxType.Crush:	compare = attribute_b.Crush - attribute_a.Crush;	break;
						case UIArmsSortWindow.CheckBoxType.Pierce:	compare = attribute_b.Pierce - attribute_a.Pierce;	break;
						case UIArmsSortWindow.CheckBoxType.Fire:		compare = attribute_b.Fire - attribute_a.Fire;		break;
						case UIArmsSortWindow.CheckBoxType.Ice:		compare = attribute_b.Ice - attribute_a.Ice;		break;
						case UIArmsSortWindow.CheckBoxType.Thunder:	compare = attribute_b.Thunder - attribute_a.Thunder;	break;
						case UIArmsSortWindow.CheckBoxType.God:		compare = attribute_b.God - attribute_a.God;			break;
						default: continue;
						}
						if (compare != 0){
							// This break leaves the foreach, not the switch.
							break;
						}
					}
					if (compare == 0)
					{
						compare = _a.masterID - _b.masterID;
					}
					return compare;
				});
			break;
		// Cheapest first by showTaldavexCredit, ties by masterID.
		case UIArmsSortWindow.VisiblePriorityType.Price:
			_list_param.Sort(delegate(InventoryItemParameter _a, InventoryItemParameter _b)
				{
					int compare=_a.showTaldavexCredit - _b.showTaldavexCredit;
					if(compare == 0)
					{
						compare = _a.masterID - _b.masterID;
					}
					return compare;
				});
			break;
		// Highest rank first.
		case UIArmsSortWindow.VisiblePriorityType.Rank:
			_list_param.Sort(delegate(InventoryItemParameter _a, InventoryItemParameter _b)
				{
					int compare = (int)_b.itemRank - (int)_a.itemRank;
					if(compare == 0)
					{
						compare = _a.masterID - _b.masterID;
					}
					return compare;
				});
			break;
		// Highest successRate first, ties by masterID.
		case UIArmsSortWindow.VisiblePriorityType.SuccessRate:
			_list_param.Sort(delegate(InventoryItemParameter _a, InventoryItemParameter _b)
				{
					int compare = _b.successRate.CompareTo(_a.successRate);
					if(compare == 0)
					{
						compare = _a.masterID - _b.masterID;
					}

					return compare;
				});
			break;
		}
	}
	
	//----------------------------------------------------------------
	private void on_select_button()
	{
		if(window != null)
		{ window.Hide(); }

		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	//--------------------------------
	public WindowPriority Priority { get { return WindowPriority.ArmsSortWindow; } }
	public bool IsEnableControll
	{
		get
		{
			// Needs the caption window set; true only while it is shown and no load is pending.
			return window.isShow && !is_loading;
		}
	}
	public void OnEscape()
	{
		// The caption window handles escape, including running on_select_button when an escape
		// callback exists.
		window.OnEscape();
	}
}
