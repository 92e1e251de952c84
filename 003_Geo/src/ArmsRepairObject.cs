/*
 * Builds a full-screen menu from an instantiated prefab and four sub-windows, all loaded
 * asynchronously. Load starts a loading fade and arms a wait flag. UpdateLoad, polled by the
 * caller, starts the real loading only once the credit request has been received. Each
 * asynchronous request is tracked by an id in a list, and each completion removes its id. When the
 * list is empty, init parents the windows under the root and caches child UI elements, the
 * load-end callback runs once, and the loading screen fades out. Update and SetHasFcText depend on
 * the objects that init creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmsRepairObject {
	private const string PATH_GARAGE_PREFAB				= "Prefabs/ArmsRepairMenu";
	private const string PATH_ROOT						= "ArmsRepairMenu";
	private const string PATH_ITEM_SELECT				= "ItemList";
	private const string PATH_BACK_FADE					= "BackFade";
	private const string PATH_HAS_FC_LABEL 				= "HasFc/text_label";
	private const string PATH_HAS_FC_VALUE 				= "HasFc/text_value";

	private const int SHOW_SCROLLBAR_BUTTON_COUNT		= 5;
	
	private	GameObject									gobj_root;
	private CommonFullScreenWindow						full_screen_window;
	private ItemCategoryAndFilterWindow					category_filter_window;
	private ItemSelect									item_select;
	private ForgeWindow									forge_window;	
	private CaptionAndButtonWindow						window;
	private UIBackFadeFilter							back_fade;	
	private UnityEngine.UI.Text							text_fenfir_credit;	
	public CommonFullScreenWindow fullScreenWindow { get { return full_screen_window; } }	
	public ItemCategoryAndFilterWindow categoryFilterWindow { get { return category_filter_window; } }	
	public ItemSelect itemSelect { get { return item_select; } }	
	public ForgeWindow forgeWindow { get { return forge_window; } }	
	public CaptionAndButtonWindow captionWindow { get { return window; } }	
	public UIBackFadeFilter backFade { get { return back_fade; } }	

	private List<int>									list_load_object_ids;
	public bool isLoadEnd { get; private set; }
	private bool										is_loading		= false;
	private bool										is_load_fade_wait = false;
	/// <summary>
	/// True only when the id list exists and is empty. Before load() creates the list it is null,
	/// so this reads false.
	/// </summary>
	private bool is_load_end { get { return list_load_object_ids == null ? false : list_load_object_ids.Count == 0 ? true : false; } }
	public delegate void CallbackLoadEnd();	
	private CallbackLoadEnd								callback_load_end_event = null;

	public ArmsRepairObject() {
		isLoadEnd = false;
	}

	/// <summary>
	/// Ignored while already loaded or mid-load. The callback is stored for init to call later. No
	/// resource is requested here: UpdateLoad starts that once the fade wait is cleared.
	/// </summary>
	public void Load(CallbackLoadEnd _callback_event) {
		if(isLoadEnd == true || is_loading == true ) {
			return;
		}

		callback_load_end_event = _callback_event;

		SingletonMonoBehaviour<UILoadingManager>.Instance.ShowWithFade();
		
		is_loading = true;
		is_load_fade_wait = true;
	}
	
	/// <summary>
	/// Requests the prefab and four windows with ids 1 to 5. Each id is added to the list before
	/// its request is issued, so that request's callback has an entry to remove.
	/// </summary>
	private void load() {
		int	load_id	= 0;
		
		list_load_object_ids = new List<int>();
		
		list_load_object_ids.Add(++load_id);
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_GARAGE_PREFAB, load_id, load_object_callback, ResourceManager.ResourceLocation.Auto); 	
		
		full_screen_window = new CommonFullScreenWindow();
		list_load_object_ids.Add(++load_id);
		full_screen_window.CreateObjectAndInstantiateReq(add_load_state, load_id);

		category_filter_window = new ItemCategoryAndFilterWindow(ItemCategoryAndFilterType.AllArmsWithPredatorUnits, ItemCategoryAndFilterType.All, ItemCategoryAndFilterShowType.All);
		list_load_object_ids.Add(++load_id);
		category_filter_window.CreateObjectAndInstantiateReq(add_load_state, load_id);

		window = new CaptionAndButtonWindow();
		list_load_object_ids.Add(++load_id);
		window.CreateObjectAndInstantiateReq(add_load_state, load_id);

		list_load_object_ids.Add(++load_id);
		forge_window = new ForgeWindow();
		// This lambda forwards to add_load_state, the same handler the other windows receive
		// directly.
		forge_window.CreateObjectAndInstantiateReq( (_kickback) => { add_load_state(_kickback); } , load_id);
	}
    
	/// <summary>
	/// Runs after all five ids are removed. The full-screen window goes to sibling index 0 so it
	/// sits behind the prefab's contents. The later windows are appended at childCount, so the
	/// caption window ends up on top, the forge window below it, and the filter window below that.
	/// </summary>
	private void init() {
		isLoadEnd = true;
		is_loading = false;
		
		full_screen_window.SetParentAndSiblingIndex(gobj_root.transform, 0);

		GameObject gobj_select_root = FindChildObject(PATH_ITEM_SELECT);
		item_select = new ItemSelect(gobj_select_root, SHOW_SCROLLBAR_BUTTON_COUNT, ItemListType.Repair);

		category_filter_window.SetParentAndSiblingIndex(gobj_root.transform, gobj_root.transform.childCount);
		category_filter_window.HideImmediately();
	
		forge_window.SetParentAndSiblingIndex(gobj_root.transform, gobj_root.transform.childCount);
		// The forge window is given the caption window here, so the caption window must already
		// exist; load() creates both.
		forge_window.SetCaptionAndButtonWindow(window);
		forge_window.HideImmediately();
		
		window.SetParentAndSiblingIndex(gobj_root.transform, gobj_root.transform.childCount);
		window.HideImmediately();

		GameObject gobj_back_fade = FindChildObject(PATH_BACK_FADE); 
		back_fade = gobj_back_fade.GetComponent<UIBackFadeFilter>();
		
		GameObject gobj_has_fc_label = FindChildObject(PATH_HAS_FC_LABEL);
		UnityEngine.UI.Text label = gobj_has_fc_label.GetComponent<UnityEngine.UI.Text>();
		label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.HasMoney);
		
		GameObject gobj_has_fc_value = FindChildObject(PATH_HAS_FC_VALUE);
		text_fenfir_credit = gobj_has_fc_value.GetComponent<UnityEngine.UI.Text>();
		
		if(callback_load_end_event != null) {
			callback_load_end_event();	
			callback_load_end_event = null;
		}
	}
	
	/// <summary>
	/// A null resource returns without removing id 1. The list then never empties and init does not
	/// run.
	/// </summary>
	private void load_object_callback(ResourceHolder _load_object, int _kickback_id) {
		GameObject gobj = ResourceHolder.GetResource<GameObject>(_load_object);
		if(gobj == null ) {
			return;	
		}
		load_finish(gobj, _kickback_id);
	}

	/// <summary>
	/// Instantiates the prefab, registers it as the full-screen root, then centers and scales it
	/// before releasing its load id.
	/// </summary>
	private void load_finish(GameObject _prefab, int _kickback_id) {
		if(_prefab == null ) {
			return;	
		}
		
		gobj_root = (GameObject)GameObject.Instantiate( _prefab );
		gobj_root.name = PATH_ROOT;
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.FullScreenMenu, gobj_root);
		gobj_root.GetComponent<RectTransform>().anchoredPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);
		gobj_root.transform.localScale = new Vector2(UIManager.RelativeUIScale, UIManager.RelativeUIScale);
		
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
		
		add_load_state(_kickback_id);
	}

	/// <summary>
	/// Uses a path relative to the root. Returns null before the prefab is instantiated or when the
	/// path is not found.
	/// </summary>
	public GameObject FindChildObject(string _path) {
		if(gobj_root == null ) {
			return null;	
		}
		
		Transform trans = gobj_root.transform.Find(_path);
		if(trans == null ) {
			return null;	
		}
		
		return trans.gameObject;
	}
	
	/// <summary>
	/// Removing an id that is not in the list changes nothing. Only the removal that empties the
	/// list triggers init and the fade-out.
	/// </summary>
	private void add_load_state(int _load_kick_back_id) {
		if(list_load_object_ids == null ) {
			return;	
		}
		
		list_load_object_ids.Remove(_load_kick_back_id);

		if(is_load_end == true ) {
			init();
			SingletonMonoBehaviour<UILoadingManager>.Instance.HideWithFade();
		}
	}
	
	/// <summary>
	/// Polls each call until the credit request has arrived, then clears the wait flag so load()
	/// runs exactly once.
	/// </summary>
	public void UpdateLoad() {	
		if(isLoadEnd == true || is_loading == false || is_load_fade_wait == false ) {
			return;	
		}

		if(SingletonMonoBehaviour<CreditManager>.Instance.isTaldavexCreditRequestRecieved == false ) {
			return;	
		}
		is_load_fade_wait = false;
		load();
	}

	public void Update() {
		item_select.UpdateBlinkAlphaText();
		window.Update();
		forge_window.Update();
	}
	
	/// <summary>
	/// Resetting both flags lets Load start a new cycle. The sub-window fields keep their old
	/// references until load() replaces them.
	/// </summary>
	public void FinalizeObject() {
		GameObject.Destroy(gobj_root);
		isLoadEnd = false;
		is_loading = false;
	}
	
	/// <summary>
	/// Ignored until loading ends, because init assigns text_fenfir_credit.
	/// </summary>
	public void SetHasFcText(string _text) {
		if(isLoadEnd == false ) {
			return;
		}
		
		text_fenfir_credit.text = _text;
	}
}
