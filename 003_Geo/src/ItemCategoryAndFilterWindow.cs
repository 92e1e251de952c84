/*
 * Runs a popup where the player picks an item category or, one level down, a filter inside the
 * current category, plus static helpers that apply such a choice to an array of inventory items.
 * The prefab instance comes either from AttachPrefab or from CreateObjectAndInstantiateReq, whose
 * asynchronous load ends in init_load_finish and reports back through the stored callback. show
 * does nothing until one of those has run. Each Show* method picks a show type, and
 * show_radio_button then rebuilds the button-name-to-type dictionary with an All button at index
 * 0, lays the other buttons out in rows and stretches the backgrounds to fit. A click goes through
 * callback_select_event, which updates selectCategory or selectFilter, and close_event passes the
 * chosen type to the caller's callback and hides the window.
 * ConvertCategoryAndFilterParameterArray uses ConvertCategoryType and ConvertFilterType to keep
 * only the items that match a category and filter pair.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using WordsAndText;
using Geo.Common;
using MocaTable;

/// <summary>
/// selectCategory and selectFilter outlive each open, so the next open preselects whatever was
/// chosen last. The window adds itself to WindowFocusManager when shown and removes itself when
/// hidden, and that manager reads the IWindow members at the end of the class.
/// </summary>
public class ItemCategoryAndFilterWindow : IWindow
{
	/// <summary>
	/// Chooses the size and row width that set_button_pos uses. Default buttons are 284x76 with up
	/// to 4 per row, and Long buttons are 400x76 with up to 2 per row.
	/// </summary>
	private enum AddButtonType
	{
		Default,  //デフォルト
		Long,     //長いボタン

	}

	//描画pfab名
	private const string PATH_PREFAB = "Prefabs/ItemCategoryAndFilterWindow";

	//ラジオボタンpath
	private const string PATH_RADIO_BUTTON = "RadioButton";

	//ラジオボタン名の前部分
	private const string NAME_BUTTON = "ItemCategoryAndFilterButton_";

	//とじるボタンpath
	private const string PATH_CLOSE_BUTON = "Caption/ItemCategoryAndFiterClose";

	//背景BG
	private const string PATH_WINDOW_BG = "bg";
	/// <summary>
	/// This inner background is stretched by set_bg_size together with the outer window background,
	/// so both grow by the same amount for each extra row.
	/// </summary>
	private const string PATH_BUTTONS_BG = "RadioButton/Category_1/bg";

	//タイトルのテキスト
	private const string PATH_CAPTION_TEXT = "Caption/text";

	//最大ラジオボタン配置数
	private const int MAX_RADIO_BUTTON = 9;

	//横に並べる個数
	//通常
	private const int MAX_DEFAULT_BUTTON_HORIZONTAL = 4;
	//長いバージョン
	private const int MAX_LONG_BUTTON_HORIZONTAL = 2;

	//ボタンの位置関係など
	//ボタンの横の間隔
	private const float BUTTON_HORIZONTAL_SPACE = 12f;
	//1行の縦の幅
	private const float BUTTON_VERTICAL_SPACE = -120f;
	//1行追加で伸びるサイズ
	private const float ADD_WINDOW_SIZE = 124f;
	//縦ボタン1個の時の背景サイズ
	private const float DEFAULT_SIZE_WINDOW_BG = 500f;
	/// <summary>
	/// These are the heights for a single row of buttons. set_bg_size adds ADD_WINDOW_SIZE to both
	/// heights for each row beyond the first, so two rows give 624 and 254.
	/// </summary>
	private const float DEFAULT_SIZE_BUTTONS_BG = 130f;

	/// <summary>
	/// The zero vector, which places the All button at anchored (0,0) with the default size
	/// whatever AddButtonType the rest of the layout uses.
	/// </summary>
	private readonly Vector2 pos_default_button_center = new Vector2 ();
	/// <summary>
	/// Width plus BUTTON_HORIZONTAL_SPACE is the distance between column centres: 296 for default
	/// buttons, and 412 for long buttons from the size below.
	/// </summary>
	private readonly Vector2 default_button_size = new Vector2 (284f, 76f);
	private readonly Vector2 long_button_size = new Vector2 (400f, 76f);

	/// <summary>
	/// Only stores the starting selection and show type and creates the name dictionary. No UI
	/// exists until AttachPrefab or the load request has run.
	/// </summary>
	public ItemCategoryAndFilterWindow(ItemCategoryAndFilterType _default_category, ItemCategoryAndFilterType _default_filter, 
	                                         ItemCategoryAndFilterShowType _default_show_type)
	{
		item_category_button_name_dictionary = new Dictionary<string,ItemCategoryAndFilterType>();
		selectCategory = _default_category;
		selectFilter = _default_filter;
		categoryShowType = _default_show_type;
	}

	/// <summary>
	/// Read by ShowFilterWindow to decide which filter list to offer. It changes through a click on
	/// the category layer or through SetFilter.
	/// </summary>
	public ItemCategoryAndFilterType selectCategory {get; private set;}
	public ItemCategoryAndFilterType selectFilter {get; private set;}
	/// <summary>
	/// Overwritten by every Show* call. callback_select_event reads it to decide whether a click
	/// sets the category or the filter.
	/// </summary>
	public ItemCategoryAndFilterShowType categoryShowType {get; private set;}
	/// <summary>
	/// Reads popup_window, so it needs the prefab to have been attached or loaded first.
	/// </summary>
	public bool isShow
	{
		get
		{
			return popup_window.isShow;
		}
	}

	//描画オブジェクト取得
	private GameObject find_gameobject(string _path)
	{
		// Transform.Find takes a slash-separated path relative to the instance root and gives null
		// when nothing matches. The callers call GetComponent on the result at once, so every
		// PATH_ constant must exist in the prefab.
		Transform target_transform = game_object.transform.Find (_path);
		if (null == target_transform)
		{
			return null;
		}

		return target_transform.gameObject;
	}

	//描画オブジェクト結びつけ
	public void AttachPrefab(GameObject _prefab)
	{
		// This is the synchronous counterpart of the load request: it does the same lookups as
		// init_load_finish but calls no callback. Each call creates a new instance and replaces
		// all stored references.
		game_object = GameObject.Instantiate (_prefab) as GameObject;
		popup_window = game_object.GetComponentWithAdd<PopUpWindow> ();
		
		//背景BG
		GameObject window_bg = find_gameobject (PATH_WINDOW_BG);
		transform_window_bg = window_bg.GetComponent<RectTransform> ();
		
		GameObject buttons_bg = find_gameobject (PATH_BUTTONS_BG);
		transform_buttons_bg = buttons_bg.GetComponent<RectTransform> ();
		
		GameObject radio_button_object = find_gameobject (PATH_RADIO_BUTTON);
		radio_button = radio_button_object.GetComponentWithAdd<RadioCommonButton> ();
		// Looks for children named ItemCategoryAndFilterButton_0 through _8. A slot whose child is
		// missing stays null, and set_radio_button_parameter skips such slots.
		for (int i = 0; i < array_button.Length; ++i) {
			GameObject button_obj = radio_button.FindGameObject(NAME_BUTTON + i);
			if (null == button_obj)
			{
				continue;
			}

			array_button[i] = new ButtonObject(button_obj);
		}
		
		//とじるボタン
		GameObject close_button = find_gameobject (PATH_CLOSE_BUTON);
		button_close = close_button.GetComponentWithAdd<CommonButton> ();
		
		//タイトルテキスト
		GameObject caption_object = find_gameobject (PATH_CAPTION_TEXT);
		text_caption = caption_object.GetComponent<Text> ();
	}

	//描画GameObject生成
	public delegate void CallbackCreatedObject(int _kickback_id);
	/// <summary>
	/// A second request while one is loading is ignored, so only one instance is created per load.
	/// is_loading is cleared once the load ends, whether or not a resource arrived.
	/// </summary>
	public void CreateObjectAndInstantiateReq(CallbackCreatedObject _callback_created, int _kickback_id)
	{
		//二重ロード判定
		if (is_loading) {
			return;				
		}
		// Set before the request is made, so a second call arriving while this load is pending
		// returns at the check above.
		is_loading = true;

		//アイテムリストの読み込み
		Singleton<ResourceManager> .Instance.LoadResourceAsync <GameObject> (
			PATH_PREFAB, _kickback_id, load_object_callback, ResourceManager.ResourceLocation.Auto);

		//結果を受け取る
		this.callback_created = _callback_created;
	}
	/// <summary>
	/// The kickback id from the request is passed through unchanged, which lets the caller match
	/// the notification to its request. When no resource arrives, no instance is made and
	/// callback_created is not invoked.
	/// </summary>
	private void load_object_callback(ResourceHolder _load_object, int _kickback_id)
	{
		GameObject resource = ResourceHolder.GetResource<GameObject>(_load_object);
		if (null == resource) {
			this.is_loading = false;
			return;
				}
		
		// init_load_finish calls callback_created before is_loading is cleared on the next line,
		// so IsEnableControll still reports false while that callback runs.
		this.init_load_finish(resource, _kickback_id);
		this.is_loading = false;
	}
	private void init_load_finish(GameObject _load_object, int _kickback_id)
	{
		// Repeats the lookups of AttachPrefab on the loaded resource, then reports completion with
		// the kickback id.
		game_object = GameObject.Instantiate (_load_object) as GameObject;
		popup_window = game_object.GetComponentWithAdd<PopUpWindow> ();
		
		//背景BG
		GameObject window_bg = find_gameobject (PATH_WINDOW_BG);
		transform_window_bg = window_bg.GetComponent<RectTransform> ();

		GameObject buttons_bg = find_gameobject (PATH_BUTTONS_BG);
		transform_buttons_bg = buttons_bg.GetComponent<RectTransform> ();
		
		GameObject radio_button_object = find_gameobject (PATH_RADIO_BUTTON);
		radio_button = radio_button_object.GetComponentWithAdd<RadioCommonButton> ();
		for (int i = 0; i < array_button.Length; ++i) {
			GameObject button_obj = radio_button.FindGameObject(NAME_BUTTON + i);
			if (null == button_obj)
			{
				continue;
			}
			
			array_button[i] = new ButtonObject(button_obj);
		}
		
		//とじるボタン
		GameObject close_button = find_gameobject (PATH_CLOSE_BUTON);
		button_close = close_button.GetComponentWithAdd<CommonButton> ();
		
		//タイトルテキスト
		GameObject caption_object = find_gameobject (PATH_CAPTION_TEXT);
		text_caption = caption_object.GetComponent<Text> ();

		//callbackを使って完了通知
		this.callback_created (_kickback_id);
	}
	
	/// <summary>
	/// Does nothing before the instance exists, so it must follow AttachPrefab or the completion
	/// callback.
	/// </summary>
	public void SetParentAndSiblingIndex(Transform _target_parent, int _sibling_index)
	{
		if (null == game_object)
		{
			return;
	}
		
		// Passing false keeps the local layout values, so the window keeps its prefab size
		// relative to the new parent.
		game_object.transform.SetParent (_target_parent, false);
		
		RectTransform rect_transform = game_object.transform.GetComponent<RectTransform> ();
		// Puts the window at the centre anchor position that UIManager supplies for the new
		// parent.
		rect_transform.anchoredPosition = UIManager.AnchorPosition (
			AnchorHoriz.Center, AnchorVert.Center);
		
		// Sibling order decides draw order in Unity UI, and later siblings are drawn over earlier
		// ones.
		game_object.transform.SetSiblingIndex (_sibling_index);
	}

	//とじるイベント
	private void close_event(bool _is_changed)
	{
		// The callback receives select_type, which is either the last clicked type or the one
		// preselected on open, together with _is_changed, which is true only on the click path.
		// The callback stays assigned after the window closes.
		if (null != callback_select)
		{
			this.callback_select(select_type, _is_changed);
		}
		this.hide ();
	}
	
	//選択ボタン情報が変更されたイベント
	private void callback_select_event(string _button_name)
	{
		ItemCategoryAndFilterType category;
		// A name with no entry in the dictionary is ignored, and the window stays open.
		bool is_change_dic = this.item_category_button_name_dictionary.TryGetValue(_button_name, out category);
		if (false == is_change_dic)
		{
			return;
		}

		//カテゴリかフィルターを変更する
		if (categoryShowType == ItemCategoryAndFilterShowType.CategoryBuy ||
		    categoryShowType == ItemCategoryAndFilterShowType.CategoryAll ||
		    categoryShowType == ItemCategoryAndFilterShowType.CategoryArms || 
		    categoryShowType == ItemCategoryAndFilterShowType.CategoryArmsWithPredatorUnits) //1層目]なら、カテゴリ変更
		{
			// Example: opening with ShowCategoryArmsWindow and clicking Guns sets selectCategory
			// to Guns and selectFilter to All. A later ShowFilterWindow then offers the Guns
			// filter list.
			this.selectCategory = category;
			//カテゴリ変更はそのカテゴリの全部を出せるように、見る物をALLにしておく
			this.selectFilter = ItemCategoryAndFilterType.All;
		}
		else
		{
			// On a filter layer only the filter changes and the category is kept. The index-0
			// button there carries All, so clicking it clears the filter.
			this.selectFilter = category;
		}
		// close_event reads this value and hands it to the caller's callback.
		this.select_type = category; //最後に選択した奴を保持

		// The sound plays before close_event, so it starts before the caller's callback runs.
		this.play_se_enter ();
		//選択したカテゴリを選択して閉じる
		this.close_event(true);
	}

	/// <summary>
	/// When no instance exists this returns at once, the callback is not stored, and the caller is
	/// never notified.
	/// </summary>
	private void show(ItemCategoryAndFilterShowType _show_type, ItemCategoryAndFilterType _select_type,
	                  CallbackSelectButton _callback_select)
	{
		if (null == game_object)
		{
			return;
		}
		
		popup_window.Show ();
		
		// The handler is replaced on every open. It closes first and plays the sound afterwards,
		// so the caller's callback runs before the sound starts.
		button_close.SetResponse (()=>{
			this.close_event (false);
			this.play_se_enter ();
		});

		//default表示
		show_radio_button (_show_type, _select_type);
		
		// Radio clicks go to callback_select_event. The handler is set again on every open, after
		// the buttons have been laid out and preselected.
		radio_button.SetResponce (this.callback_select_event);
		
		//title
		string caption = string.Empty;
		// The category layers show a fixed label. Filter layers build a format string from a
		// symbol text and a filter label, then insert the display name of the category behind the
		// show type.
		switch (_show_type)
		{
		case ItemCategoryAndFilterShowType.CategoryBuy:
		case ItemCategoryAndFilterShowType.CategoryAll:
		case ItemCategoryAndFilterShowType.CategoryArms:
		case ItemCategoryAndFilterShowType.CategoryArmsWithPredatorUnits:
			caption = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelCategoryChange);
			break;
		default:
			caption = Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.SquareBracket);
			caption += Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelFilterChange);
			caption = string.Format(caption, GetTextFromItemCategoryAndFilterType(convert_category_from_show_category(_show_type)));
			break;
		}
		
		text_caption.text = caption;
		
		//callback
		this.callback_select = _callback_select;

		// Registers the window for input focus. Both hide and HideImmediately unregister it again.
		Singleton<WindowFocusManager>.Instance.OpenWindow (this);
	}


	//購入カテゴリで開く
	public void ShowCategoryBuyWindow(CallbackSelectButton _callback_select)
	{
		// Each category opener fixes the show type and preselects the stored selectCategory. The
		// three openers below differ only in the show type they set.
		this.categoryShowType = ItemCategoryAndFilterShowType.CategoryBuy;

		this.show (this.categoryShowType, this.selectCategory, _callback_select);
	}

	//すべてカテゴリで開く
	public void ShowCategoryAllWindow(CallbackSelectButton _callback_select)
	{
		this.categoryShowType = ItemCategoryAndFilterShowType.CategoryAll;
		
		this.show (this.categoryShowType, this.selectCategory, _callback_select);
	}

	//装備一覧
	public void ShowCategoryArmsWindow(CallbackSelectButton _callback_select)
	{
		this.categoryShowType = ItemCategoryAndFilterShowType.CategoryArms;
	
		this.show (this.categoryShowType, this.selectCategory, _callback_select);
	}
	/// <summary>
	/// Same as the arms list above, with the PredatorUnits button added and
	/// AllArmsWithPredatorUnits on the All button.
	/// </summary>
	public void ShowCategoryArmsWithPredatorUnitsWindow(CallbackSelectButton _callback_select)
	{
		this.categoryShowType = ItemCategoryAndFilterShowType.CategoryArmsWithPredatorUnits;

		this.show (this.categoryShowType, this.selectCategory, _callback_select);
	}
	
	//カテゴリに合わせたフィルターを表示
	public void ShowFilterWindow(CallbackSelectButton _callback_select)
	{
		//現在のカテゴリからフィルターを出せるように変更
		
		switch (this.selectCategory)
		{
		// Only these seven categories have a filter list, and each maps to the show type of the
		// same name.
		case ItemCategoryAndFilterType.Item: 
			this.categoryShowType = ItemCategoryAndFilterShowType.Item;
			break;
		case ItemCategoryAndFilterType.ItemBuy:
			this.categoryShowType = ItemCategoryAndFilterShowType.ItemBuy;
			break;
		case ItemCategoryAndFilterType.Blades:
			this.categoryShowType = ItemCategoryAndFilterShowType.Blades;
			break;
		case ItemCategoryAndFilterType.Guns: 
			this.categoryShowType = ItemCategoryAndFilterShowType.Guns;
			break;
		case ItemCategoryAndFilterType.Shields: 
			this.categoryShowType = ItemCategoryAndFilterShowType.Shields;
			break;
		case ItemCategoryAndFilterType.Bullets: 
			this.categoryShowType = ItemCategoryAndFilterShowType.Bullets;
			break;
		case ItemCategoryAndFilterType.Avatar: 
			this.categoryShowType = ItemCategoryAndFilterShowType.Avatar;
			break;
		// Any other category, such as All, Upgrades or PredatorUnits, returns here: the window
		// does not open, and _callback_select is neither stored nor called.
		default:
			//処理の必要がない
			return;
		}
		
		// Unlike the category openers, this one preselects the stored filter.
		this.show (this.categoryShowType, this.selectFilter, _callback_select);
	}
	
	//保持カテゴリとフィルタリングの再設定
	public void SetFilter(ItemCategoryAndFilterType _category, ItemCategoryAndFilterType _filter)
	{
		// Only stores the two values. An open window is not redrawn, and the new values take
		// effect on the next Show* call.
		this.selectCategory = _category;
		this.selectFilter = _filter;
	}

	//とじる
	private void hide()
	{
		// Goes through PopUpWindow's normal hide. Only close_event calls this, after the caller's
		// callback has run.
		popup_window.Hide ();

		Singleton<WindowFocusManager>.Instance.CloseWindow (this);
	}
	
	//とじる（即時）
	public void HideImmediately()
	{
		// Unlike close_event, this path does not invoke callback_select, so the caller gets no
		// notification.
		popup_window.HideImmediately ();

		Singleton<WindowFocusManager>.Instance.CloseWindow (this);
	}
	
	
	//とじるイベント設定
	public delegate void CallbackSelectButton(ItemCategoryAndFilterType _type, bool _is_changed);
	

	
	//ラジオボタンを表示するやつ
	private void show_radio_button(ItemCategoryAndFilterShowType _show_type, ItemCategoryAndFilterType _select_type)
	{
		// Cleared so that the indices of a previous layout cannot map names to old types. Index 0
		// is added again just below.
		this.item_category_button_name_dictionary.Clear ();
		
		//[ALL]ボタンは新しい形では必ず先頭に置く
		ItemCategoryAndFilterType all_type = ItemCategoryAndFilterType.All;
		// Picks which all-type the index-0 button carries. ConvertCategoryAndFilterParameterArray
		// limits AllArms and AllArmsWithPredatorUnits by arms category instead of passing every
		// item.
		switch (_show_type)
		{
		case ItemCategoryAndFilterShowType.CategoryArms: //装備一覧
			all_type = ItemCategoryAndFilterType.AllArms;
			break;
			
		case ItemCategoryAndFilterShowType.CategoryArmsWithPredatorUnits: //装備・プレデターユニット
			all_type = ItemCategoryAndFilterType.AllArmsWithPredatorUnits;
			break;
		}
		
		// The All button always uses slot 0 at the centre, so set_button_pos starts numbering the
		// other buttons at the dictionary count, which is 1.
		this.set_radio_button_parameter (
			0, 
			Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.All), 
			this.pos_default_button_center, this.default_button_size);
		//既存のデータに追加してRadioCommonButtonを作成する
		this.add_dictionary_item_category_button_name(0, all_type);

		// Each branch runs begin_add_button, add_button for each entry and end_add_button, which
		// together lay out, hide, preselect and resize.
		switch (_show_type)
		{
		case ItemCategoryAndFilterShowType.CategoryBuy:
			show_category_buy(_select_type);
			break;
		case ItemCategoryAndFilterShowType.CategoryAll:
			show_category_all(_select_type);
			break;
		case ItemCategoryAndFilterShowType.CategoryArms:
			show_category_arms(_select_type);
			break;
			
		case ItemCategoryAndFilterShowType.CategoryArmsWithPredatorUnits:
			show_category_arms_with_predator_units(_select_type);
			break;
			
		case ItemCategoryAndFilterShowType.Item:
			show_item(_select_type);
			break;
			
		case ItemCategoryAndFilterShowType.ItemBuy:
			show_item_buy(_select_type);
			break;
			
		case ItemCategoryAndFilterShowType.Blades:
			show_blades(_select_type);
			break;
			
		case ItemCategoryAndFilterShowType.Guns:
			show_guns(_select_type);
			break;
			
		case ItemCategoryAndFilterShowType.Shields:
			show_shields(_select_type);
			break;
			
		case ItemCategoryAndFilterShowType.Bullets:
			show_bullets(_select_type);
			break;
		case ItemCategoryAndFilterShowType.Avatar:
			show_avatar(_select_type);
			break;
		default:
			break;
		}
	}
	
	//各表示
	private void show_category_buy(ItemCategoryAndFilterType _select_type)
	{
		// Eight categories plus the All button fill all nine slots that MAX_RADIO_BUTTON allows.
		// Four per row gives two rows.
		this.begin_add_button (AddButtonType.Default);

		this.add_button (ItemCategoryAndFilterType.ItemBuy);
		this.add_button (ItemCategoryAndFilterType.Blades);
		this.add_button (ItemCategoryAndFilterType.Guns);
		this.add_button (ItemCategoryAndFilterType.Shields);
		this.add_button (ItemCategoryAndFilterType.Bullets);
		this.add_button (ItemCategoryAndFilterType.Upgrades);
		this.add_button (ItemCategoryAndFilterType.PredatorUnits);
		this.add_button (ItemCategoryAndFilterType.Avatar);
		
		this.end_add_button (_select_type);
	}
	/// <summary>
	/// Differs from the buy list only in its first entry, Item instead of ItemBuy.
	/// ConvertCategoryAndFilterParameterArray treats ItemBuy as Item.
	/// </summary>
	private void show_category_all(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Default);
		
		this.add_button (ItemCategoryAndFilterType.Item);
		this.add_button (ItemCategoryAndFilterType.Blades);
		this.add_button (ItemCategoryAndFilterType.Guns);
		this.add_button (ItemCategoryAndFilterType.Shields);
		this.add_button (ItemCategoryAndFilterType.Bullets);
		this.add_button (ItemCategoryAndFilterType.Upgrades);
		this.add_button (ItemCategoryAndFilterType.PredatorUnits);
		this.add_button (ItemCategoryAndFilterType.Avatar);
		
		this.end_add_button (_select_type);
	}
	/// <summary>
	/// Three buttons, which fit in one default row.
	/// </summary>
	private void show_category_arms(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Default);
		
		this.add_button (ItemCategoryAndFilterType.Blades);
		this.add_button (ItemCategoryAndFilterType.Guns);
		this.add_button (ItemCategoryAndFilterType.Shields);
		
		this.end_add_button (_select_type);
	}

	private void show_category_arms_with_predator_units(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Default);
		
		this.add_button (ItemCategoryAndFilterType.Blades);
		this.add_button (ItemCategoryAndFilterType.Guns);
		this.add_button (ItemCategoryAndFilterType.Shields);
		this.add_button (ItemCategoryAndFilterType.PredatorUnits);
		
		this.end_add_button (_select_type);
	}
	
	/// <summary>
	/// Two long buttons, which form a single row.
	/// </summary>
	private void show_item_buy(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Long);
		
		this.add_button (ItemCategoryAndFilterType.Expendables);
		this.add_button (ItemCategoryAndFilterType.Material);
		
		this.end_add_button (_select_type);
	}
	/// <summary>
	/// Four long buttons, which set_button_pos lays out as two rows of two.
	/// </summary>
	private void show_item(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Long);
		
		this.add_button (ItemCategoryAndFilterType.Expendables);
		this.add_button (ItemCategoryAndFilterType.Material);
		this.add_button (ItemCategoryAndFilterType.Tresures);
		this.add_button (ItemCategoryAndFilterType.ForTurnMoney);
		
		this.end_add_button (_select_type);
	}
	private void show_blades(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Long);
		
		this.add_button (ItemCategoryAndFilterType.ShortBlade);
		this.add_button (ItemCategoryAndFilterType.LongBlade);
		this.add_button (ItemCategoryAndFilterType.BusterBlade);
		this.add_button (ItemCategoryAndFilterType.BoostHammer);
		
		this.end_add_button (_select_type);
	}
	private void show_guns(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Long);
		
		this.add_button (ItemCategoryAndFilterType.Sniper);
		this.add_button (ItemCategoryAndFilterType.Assault);
		this.add_button (ItemCategoryAndFilterType.Blast);
		
		this.end_add_button (_select_type);
	}
	private void show_shields(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Long);
		
		this.add_button (ItemCategoryAndFilterType.Buckler);
		this.add_button (ItemCategoryAndFilterType.Shield);
		this.add_button (ItemCategoryAndFilterType.TowerShield);
		
		this.end_add_button (_select_type);
	}
	/// <summary>
	/// Bullets reuse the gun filter list. ConvertCategoryAndFilterParameterArray then keeps bullet
	/// items apart from guns by arms category.
	/// </summary>
	private void show_bullets(ItemCategoryAndFilterType _select_type)
	{
		//銃表示と同じ
		this.show_guns (_select_type);
	}
	/// <summary>
	/// Six long buttons, which make three rows, so the backgrounds grow by two extra rows.
	/// </summary>
	private void show_avatar(ItemCategoryAndFilterType _select_type)
	{
		this.begin_add_button (AddButtonType.Long);

		this.add_button (ItemCategoryAndFilterType.Cap);
		this.add_button (ItemCategoryAndFilterType.Tops);
		this.add_button (ItemCategoryAndFilterType.Bottoms);
		this.add_button (ItemCategoryAndFilterType.AccessoryFace);
		this.add_button (ItemCategoryAndFilterType.AccessoryBack);
		this.add_button (ItemCategoryAndFilterType.AccessoryHips);
		
		this.end_add_button (_select_type);
	}
	
	
	//ボタンのパラメータ設定
	private void set_radio_button_parameter(int _index, string _name, Vector2 _pos, Vector2 _size)
	{
		// Indices outside 0..8 are ignored, and so are null slots below.
		if (0 > _index ||
		    _index >= this.array_button.Length)
		{
			return;
		}
		
		ButtonObject target_obj = this.array_button[_index];
		
		if (null == target_obj)
		{
			return;
		}
		
		target_obj.SetParameter (_name, _pos, _size);
	}
	
	/// <summary>
	/// Index guard as above. The value goes straight to the slot's SetVisible.
	/// </summary>
	private void set_visible_button(int _index, bool _visible)
	{
		if (0 > _index ||
		    _index >= this.array_button.Length)
		{
			return;
		}
		
		this.array_button [_index].SetVisible (_visible);
	}
	/// <summary>
	/// Sets every slot from _start_index through the last one, 8.
	/// </summary>
	private void set_visible_button_array(int _start_index, bool _visible)
	{
		//設定が存在しないボタンは使わないように非表示
		for (int i = _start_index; i < array_button.Length; ++i)
		{
			this.set_visible_button (i, _visible);
		}
	}
	
	/// <summary>
	/// Layout state for one build: begin_add_button sets it, set_button_pos reads it and writes the
	/// row count, and end_add_button passes the row count to set_bg_size.
	/// </summary>
	private AddButtonType current_add_button_type;
	private int button_vertical_count;
	/// <summary>
	/// Must come before any add_button call, because it empties the list of queued categories.
	/// </summary>
	private void begin_add_button(AddButtonType _button_type)
	{
		this.current_add_button_type = _button_type;
		this.button_vertical_count = 0;
		this.add_button_categorys.Clear ();
	}
	
	/// <summary>
	/// The order matters. set_button_pos fills the dictionary and shows each button it places, the
	/// hide step needs the final dictionary count, and preselection needs the full dictionary.
	/// </summary>
	private void end_add_button(ItemCategoryAndFilterType _select_type)
	{
		//設定が存在しないボタンは使わないように非表示
		this.set_button_pos ();
		// The count is the All button plus the placed buttons. For guns it is 1+3=4, so slots 4 to
		// 8 are hidden, including any still visible from an earlier, larger layout.
		var dic_count = this.item_category_button_name_dictionary.Count;
		this.set_visible_button_array (dic_count, false);

		//選択状態にする
		this.select_immediately (_select_type);

		//縦に増えた分だけ背景のオブジェクトをのばす
		this.set_bg_size (this.button_vertical_count);
	}
	
	/// <summary>
	/// Holds the types queued between begin_add_button and end_add_button. Their order decides
	/// where each button is placed.
	/// </summary>
	private List<ItemCategoryAndFilterType> add_button_categorys = new List<ItemCategoryAndFilterType>();
	private void add_button(ItemCategoryAndFilterType _add_type)
	{
		this.add_button_categorys.Add (_add_type);
	}
	
	/// <summary>
	/// Keys are the button prefix plus the slot index, the same names the radio control uses. When
	/// a key already exists, its entry is kept unchanged.
	/// </summary>
	private void add_dictionary_item_category_button_name(int _index, ItemCategoryAndFilterType _type)
	{
		if (item_category_button_name_dictionary.ContainsKey(NAME_BUTTON + _index))
		{
			return;
		}
		
		item_category_button_name_dictionary.Add(NAME_BUTTON + _index, _type);
	}
	
	/// <summary>
	/// The position of the type among the dictionary values is used as the button index, because
	/// show_radio_button clears the dictionary and then adds keys 0, 1, 2 and so on in order. When
	/// no button carries the type, nothing is selected and select_type keeps its earlier value.
	/// </summary>
	private void select_immediately(ItemCategoryAndFilterType _select_type)
	{
		List<ItemCategoryAndFilterType> list = new List<ItemCategoryAndFilterType>(this.item_category_button_name_dictionary.Values);
		int count = 0;
		foreach (ItemCategoryAndFilterType category in list)
		{
			if (category == _select_type)
			{
				this.radio_button.SelectImmediate(NAME_BUTTON + count);
				this.select_type = _select_type;
				break;
			}
			count++;
		}
	}
	
	//ボタン位置決定
	private void set_button_pos()
	{
		Vector2 size;
		Vector2 center;
		int i = 0;
		float horiz;
		// Starts at the current dictionary count, which is 1 after the All button, so queued
		// buttons fill slots 1 and up.
		int add_button_count = this.item_category_button_name_dictionary.Count;
		int horiz_count;
		
		switch (this.current_add_button_type)
		{
		case AddButtonType.Default:
			size = this.default_button_size;
			// The row width is the smaller of the queued count and the type's maximum. At least
			// one add_button call is needed, because this value is used as a divisor below.
			horiz_count = (this.add_button_categorys.Count < MAX_DEFAULT_BUTTON_HORIZONTAL ? 
				add_button_categorys.Count : MAX_DEFAULT_BUTTON_HORIZONTAL);
			break;
		case AddButtonType.Long:
			size = this.long_button_size;
			horiz_count = (this.add_button_categorys.Count < MAX_LONG_BUTTON_HORIZONTAL ? 
				add_button_categorys.Count : MAX_LONG_BUTTON_HORIZONTAL);
			break;
			
		default:
			return;
		}
		
		//表示したい個数から、ボタンを表示
		this.button_vertical_count = 
			(this.add_button_categorys.Count - 1) / horiz_count + 1;
		
		// The row count above is the queued count divided by the row width, rounded up: 8 default
		// buttons give 2 rows, 6 long buttons give 3, and 3 default buttons give 1.
		for (i = 0; i < this.add_button_categorys.Count; ++i)
		{
			// Columns are centred around x=0. With 4 per row, horiz runs -1.5, -0.5, 0.5, 1.5,
			// which gives x of -444, -148, 148 and 444 for default buttons. With 2 long buttons
			// per row, x is -206 and 206.
			ItemCategoryAndFilterType type = add_button_categorys[i];
			
			//横の位置
			horiz = i % horiz_count - (horiz_count - 1) / 2.0f;
			
			//位置
			center.x = (size.x + BUTTON_HORIZONTAL_SPACE) * horiz;
			// Integer division gives the row number, and the negative spacing moves each row 120
			// down. The fifth default button (i=4) lands at y=-120.
			center.y = (i / horiz_count) * BUTTON_VERTICAL_SPACE;
			
			//既にある場合はDictionaryを追加しない
			this.add_dictionary_item_category_button_name(add_button_count, type);
			//ButtonObjectに値をセット
			this.set_radio_button_parameter(add_button_count ,GetTextFromItemCategoryAndFilterType(type), center, size);

			// Keeps the slot index and the dictionary key in step for the next queued type.
			++add_button_count;
		}
	}
	
	/// <summary>
	/// Example: 1 row gives window height 500 and buttons height 130, while 3 rows add 248 to give
	/// 748 and 378. The widths from the prefab stay as they are.
	/// </summary>
	private void set_bg_size(int _show_button_vertical_count)
	{
		Vector2 bg_size = transform_window_bg.sizeDelta;
		Vector2 buttons_bg_size = transform_buttons_bg.sizeDelta;

		//増分値
		float add_button_size = ADD_WINDOW_SIZE * (_show_button_vertical_count - 1);
		
		//現在のサイズを設定
		bg_size.y = DEFAULT_SIZE_WINDOW_BG + add_button_size;
		buttons_bg_size.y = DEFAULT_SIZE_BUTTONS_BG + add_button_size;
		
		transform_window_bg.sizeDelta = bg_size;
		transform_buttons_bg.sizeDelta = buttons_bg_size;
	}
	
	/// <summary>
	/// A null input gives null rather than an empty array. ItemBuy is treated as Item. The
	/// all-types pass items by arms category, and any other category checks either the category,
	/// when the filter is All, or the filter type.
	/// </summary>
	public static InventoryItemParameter[] ConvertCategoryAndFilterParameterArray(
		InventoryItemParameter[] _array_target_parameter, 
		ItemCategoryAndFilterType _category_type,
		ItemCategoryAndFilterType _filter_type)
	{
		List<InventoryItemParameter> list = new List<InventoryItemParameter> ();
		
		//元データがナル
		if (null == _array_target_parameter)
		{
			return null;
		}
		
		//購入はフィルターの時はスキップ
		if (_category_type == ItemCategoryAndFilterType.ItemBuy)
		{
			//ついでにカテゴリを普通のアイテムに入れ替える
			_category_type = ItemCategoryAndFilterType.Item;
		}
		
		//配列からassign
		for (int i = 0; i < _array_target_parameter.Length; ++i)
		{
			InventoryItemParameter target_parameter = _array_target_parameter[i];
			ItemCategoryAndFilterType target_category = ItemCategoryAndFilterType.Invalid;
			
			//全部表示する設定の場合はそのまま入れ込む
			switch (_category_type)
			{
			// The filter is ignored, and every item passes unchanged.
			case ItemCategoryAndFilterType.All:
				list.Add(target_parameter);
				continue;
			// Only blades, guns and shields pass here, judged by masterData.ArmsCategory. The
			// filter is not consulted.
			case ItemCategoryAndFilterType.AllArms:
				switch (target_parameter.masterData.ArmsCategory) 
				{
				case GameParameter.ArmsCategory.Blades:
				case GameParameter.ArmsCategory.Guns:
				case GameParameter.ArmsCategory.Shields:
					list.Add(target_parameter);
					break;
				}
				continue;
			case ItemCategoryAndFilterType.AllArmsWithPredatorUnits:
				switch (target_parameter.masterData.ArmsCategory) 
				{
				case GameParameter.ArmsCategory.Blades:
				case GameParameter.ArmsCategory.Guns:
				case GameParameter.ArmsCategory.Shields:
				case GameParameter.ArmsCategory.PredatorUnits:
					list.Add(target_parameter);
					break;
				}
				continue;
			default:
				break;
			}
			
			//---以下は普通の処理 OK
			//カテゴリとフィルター判別
			if (ItemCategoryAndFilterType.All == _filter_type) //先にカテゴリを確認
			{
				// With no filter, the item passes when its category from ConvertCategoryType
				// equals the requested one. Example: a sword passes the Blades category.
				target_category = ItemCategoryAndFilterWindow.ConvertCategoryType(target_parameter);
				
				if (_category_type != target_category)
				{
					//判別がカテゴリが異なる
					continue;
				}
			}
			else //カテゴリと違う場合はフィルタリングを行う
			{
				// With a filter, only the filter type is compared here. The category comes into
				// play only through the Guns and Bullets check below.
				target_category = ItemCategoryAndFilterWindow.ConvertFilterType(target_parameter);
				
				if (_filter_type != target_category)
				{
					//フィルターの値が異なる
					continue;
				}
				
				//銃フィルターの時は、別存在とみなすため、BULLETはじくフィルター
				GameParameter.ArmsCategory arms_category = Singleton<ItemMasterDataManager>.Instance.ConvertArmsCategory(target_parameter.masterID);
				// Gun and bullet forms share filter values, so the master data's arms category
				// separates them. Example: category Bullets with filter Sniper drops sniper guns
				// and keeps bullet items whose form is Sniper.
				bool judge_arms = true; //どっか当たりがあるならOK
				switch (_category_type)
				{
				case ItemCategoryAndFilterType.Guns: 
					judge_arms = (arms_category == GameParameter.ArmsCategory.Guns);
					break;
				case ItemCategoryAndFilterType.Bullets: 
					judge_arms = (arms_category == GameParameter.ArmsCategory.Bullets);
					break;
				default:
					break;
				}

				if (false == judge_arms)
				{
					continue;
				}
			}
			
			//OKならリストに追加
			list.Add(target_parameter);
		}
		
		// Returns a new array in input order. The input array is left as it is.
		return list.ToArray();
	}

	//決定SE
	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	/// <summary>
	/// Null gives Invalid. Plain item kinds all fall under Item, arms are split by
	/// masterData.ArmsCategory, and Avatar maps directly. Other item types give Invalid.
	/// </summary>
	public static ItemCategoryAndFilterType ConvertCategoryType(InventoryItemParameter _parameter)
	{
		if (null == _parameter)
		{
			return ItemCategoryAndFilterType.Invalid;
		}
		GameParameter.ItemType item_type = _parameter.itemType;
		ItemCategoryAndFilterType return_value = ItemCategoryAndFilterType.Invalid;
		switch (item_type)
		{
		case GameParameter.ItemType.Expendables:
		case GameParameter.ItemType.Trap:
		case GameParameter.ItemType.Material:
		case GameParameter.ItemType.ForTurnMoney:
		case GameParameter.ItemType.Tresures:
		case GameParameter.ItemType.BOX:
		case GameParameter.ItemType.OrderTicket:
		case GameParameter.ItemType.EnchantScroll:
			return_value = ItemCategoryAndFilterType.Item;
			break;
		case GameParameter.ItemType.Arms:
			return_value = convert_arms_category(_parameter.masterData.ArmsCategory);
			break;
		case GameParameter.ItemType.Avatar:
			return_value = ItemCategoryAndFilterType.Avatar;
			break;
		default:
			return_value = ItemCategoryAndFilterType.Invalid;
			break;
		}
		return return_value;
	}

	/// <summary>
	/// An arms category not listed here maps to All rather than Invalid.
	/// </summary>
	private static ItemCategoryAndFilterType convert_arms_category(GameParameter.ArmsCategory _category)
	{
		ItemCategoryAndFilterType return_value = ItemCategoryAndFilterType.All;
		switch (_category)
		{
		case GameParameter.ArmsCategory.Blades:
			return_value = ItemCategoryAndFilterType.Blades;
			break;
		case GameParameter.ArmsCategory.Guns:
			return_value = ItemCategoryAndFilterType.Guns;
			break;
		case GameParameter.ArmsCategory.Shields:
			return_value = ItemCategoryAndFilterType.Shields;
			break;
		case GameParameter.ArmsCategory.Bullets:
			return_value = ItemCategoryAndFilterType.Bullets;
			break;
		case GameParameter.ArmsCategory.Upgrades:
			return_value = ItemCategoryAndFilterType.Upgrades;
			break;
		case GameParameter.ArmsCategory.PredatorUnits:
			return_value = ItemCategoryAndFilterType.PredatorUnits;
			break;
		default:
			break;
		}
		
		return return_value;
	}

	/// <summary>
	/// Null and unlisted item types both give All. Arms and avatars are resolved through
	/// ItemMasterDataManager using masterID, while the plain item kinds are grouped into four
	/// filters.
	/// </summary>
	public static ItemCategoryAndFilterType ConvertFilterType(InventoryItemParameter _parameter)
	{
		if (null == _parameter)
		{
			return ItemCategoryAndFilterType.All;
		}
		GameParameter.ItemType item_type = _parameter.itemType;
		ItemCategoryAndFilterType return_value = ItemCategoryAndFilterType.Invalid;
		switch (item_type)
		{
		case GameParameter.ItemType.Expendables:
		case GameParameter.ItemType.Trap:
		case GameParameter.ItemType.OrderTicket:
		case GameParameter.ItemType.EnchantScroll:
			return_value = ItemCategoryAndFilterType.Expendables;
			break;
		case GameParameter.ItemType.ForTurnMoney:
			return_value = ItemCategoryAndFilterType.ForTurnMoney;
			break;
		case GameParameter.ItemType.Tresures:
		case GameParameter.ItemType.BOX:
			return_value = ItemCategoryAndFilterType.Tresures;
			break;
		case GameParameter.ItemType.Material:
			return_value = ItemCategoryAndFilterType.Material;
			break;
		case GameParameter.ItemType.Arms:
			return_value = convert_arms_filter (Singleton<ItemMasterDataManager>.Instance.ConvertArmsFormCategory(_parameter.masterID));
			break;
		case GameParameter.ItemType.Avatar:
			return_value = convert_avatar_filter (Singleton<ItemMasterDataManager>.Instance.ConvertAvatarCategory (_parameter.masterID));
			break;
		default:
			return_value = ItemCategoryAndFilterType.All;
			break;
		}
		return return_value;
	}

	/// <summary>
	/// A form not listed here gives Invalid, which no filter button carries.
	/// </summary>
	private static ItemCategoryAndFilterType convert_arms_filter(GameParameter.ArmsFormCategory _category)
	{
		ItemCategoryAndFilterType return_value = ItemCategoryAndFilterType.Invalid;
		switch (_category)
		{
		case GameParameter.ArmsFormCategory.ShortBlade:
			return_value = ItemCategoryAndFilterType.ShortBlade;
			break;
		case GameParameter.ArmsFormCategory.LongBlade:
			return_value = ItemCategoryAndFilterType.LongBlade;
			break;
		case GameParameter.ArmsFormCategory.BusterBlade:
			return_value = ItemCategoryAndFilterType.BusterBlade;
			break;
		case GameParameter.ArmsFormCategory.BoostHammer:
			return_value = ItemCategoryAndFilterType.BoostHammer;
			break;
		case GameParameter.ArmsFormCategory.ChargeSpear:
			return_value = ItemCategoryAndFilterType.ChargeSpear;
			break;
		case GameParameter.ArmsFormCategory.VariantScythe:
			return_value = ItemCategoryAndFilterType.VariantScythe;
			break;
		case GameParameter.ArmsFormCategory.Sniper:
			return_value = ItemCategoryAndFilterType.Sniper;
			break;
		case GameParameter.ArmsFormCategory.Assault:
			return_value = ItemCategoryAndFilterType.Assault;
			break;
		case GameParameter.ArmsFormCategory.Blast:
			return_value = ItemCategoryAndFilterType.Blast;
			break;
		case GameParameter.ArmsFormCategory.Shotgun:
			return_value = ItemCategoryAndFilterType.Shotgun;
			break;
		case GameParameter.ArmsFormCategory.BucklerShield:
			return_value = ItemCategoryAndFilterType.Buckler;
			break;
		case GameParameter.ArmsFormCategory.Shield:
			return_value = ItemCategoryAndFilterType.Shield;
			break;
		case GameParameter.ArmsFormCategory.TowerShield:
			return_value = ItemCategoryAndFilterType.TowerShield;
			break;
		default:
			break;
		}
		
		return return_value;
	}
	
	/// <summary>
	/// The numbered accessory slots map in order to head, face, back and hips. Any other avatar
	/// type gives Invalid.
	/// </summary>
	private static ItemCategoryAndFilterType convert_avatar_filter(GameParameter.AvatarType _avatar_type)
	{
		ItemCategoryAndFilterType return_value = ItemCategoryAndFilterType.Invalid;
		switch (_avatar_type)
		{
		case GameParameter.AvatarType.Head:
			return_value = ItemCategoryAndFilterType.Cap;
			break;
		case GameParameter.AvatarType.Tops:
			return_value = ItemCategoryAndFilterType.Tops;
			break;
		case GameParameter.AvatarType.Bottoms:
			return_value = ItemCategoryAndFilterType.Bottoms;
			break;
		case GameParameter.AvatarType.Accessory1:
			return_value = ItemCategoryAndFilterType.AccessoryHead;
			break;
		case GameParameter.AvatarType.Accessory2:
			return_value = ItemCategoryAndFilterType.AccessoryFace;
			break;
		case GameParameter.AvatarType.Accessory3:
			return_value = ItemCategoryAndFilterType.AccessoryBack;
			break;
		case GameParameter.AvatarType.Accessory4:
			return_value = ItemCategoryAndFilterType.AccessoryHips;
			break;
		default:
			break;
		}
		
		return return_value;
	}

	/// <summary>
	/// Gives the display label for a type. Every type that IsAllType accepts shares the All label,
	/// Invalid shows the NonCategory text, and a type with no case gives an empty string.
	/// </summary>
	public static string GetTextFromItemCategoryAndFilterType(ItemCategoryAndFilterType _type)
	{
		if (ItemCategoryAndFilterTypeUtility.IsAllType(_type))
		{
			return Singleton<TextDataManager>.Instance.GetMenuTextData (WordsAndText.MenuTextID.All);
		}
		
		WordsAndText.MenuTextID id = MenuTextID.Item;
		switch (_type)
		{
		case ItemCategoryAndFilterType.Item:
		case ItemCategoryAndFilterType.ItemBuy:
			id = MenuTextID.Item;
			break;

		case ItemCategoryAndFilterType.Blades:
			id = MenuTextID.Blades;
			break;

		case ItemCategoryAndFilterType.Guns:
			id = MenuTextID.Guns;
			break;

		case ItemCategoryAndFilterType.Shields:
			id = MenuTextID.Shields;
			break;

		case ItemCategoryAndFilterType.Bullets:
			id = MenuTextID.Bullets;
			break;

		case ItemCategoryAndFilterType.Upgrades:
			id = MenuTextID.Upgrades;
			break;

		case ItemCategoryAndFilterType.PredatorUnits:
			id = MenuTextID.PredatorUnits;
			break;

		case ItemCategoryAndFilterType.Avatar:
			id = MenuTextID.Clothes;
			break;

		case ItemCategoryAndFilterType.Expendables:
			id = MenuTextID.Expendables;
			break;

		case ItemCategoryAndFilterType.Material:
			id = MenuTextID.Material;
			break;

		case ItemCategoryAndFilterType.ForTurnMoney:
			id = MenuTextID.ForTurnMoney;
			break;

		case ItemCategoryAndFilterType.Tresures:
			id = MenuTextID.Tresures;
			break;
		case ItemCategoryAndFilterType.ShortBlade:
			id = MenuTextID.ShortBlade;
			break;
		case ItemCategoryAndFilterType.LongBlade:
			id = MenuTextID.LongBlade;
			break;
		case ItemCategoryAndFilterType.BusterBlade:
			id = MenuTextID.BusterBlade;
			break;
		case ItemCategoryAndFilterType.BoostHammer:
			id = MenuTextID.BoostHammer;
			break;
		case ItemCategoryAndFilterType.ChargeSpear:
			id = MenuTextID.ChargeSpear;
			break;
		case ItemCategoryAndFilterType.VariantScythe:
			id = MenuTextID.VariantScythe;
			break;
		case ItemCategoryAndFilterType.Sniper:
			id = MenuTextID.Sniper;
			break;
		case ItemCategoryAndFilterType.Blast:
			id = MenuTextID.Blast;
			break;
		case ItemCategoryAndFilterType.Assault:
			id = MenuTextID.Assault;
			break;
		case ItemCategoryAndFilterType.Shotgun:
			id = MenuTextID.Shotgun;
			break;
		case ItemCategoryAndFilterType.Buckler:
			id = MenuTextID.BucklerShield;
			break;
		case ItemCategoryAndFilterType.Shield:
			id = MenuTextID.Shield;
			break;
		case ItemCategoryAndFilterType.TowerShield:
			id = MenuTextID.TowerShield;
			break;
		case ItemCategoryAndFilterType.Cap:
			id = MenuTextID.Cap;
			break;
		case ItemCategoryAndFilterType.Tops:
			id = MenuTextID.Tops;
			break;
		case ItemCategoryAndFilterType.Bottoms:
			id = MenuTextID.Bottoms;
			break;
		case ItemCategoryAndFilterType.AccessoryHead:
			id = MenuTextID.AccessoryHead;
			break;
		case ItemCategoryAndFilterType.AccessoryFace:
			id = MenuTextID.AccessoryFace;
			break;
		case ItemCategoryAndFilterType.AccessoryBack:
			id = MenuTextID.AccessoryBack;
			break;
		case ItemCategoryAndFilterType.AccessoryHips:
			id = MenuTextID.AccessoryHips;
			break;
		case ItemCategoryAndFilterType.Invalid:
			id = MenuTextID.NonCategory;
			break;
		default:
			return string.Empty;
		}
		
		return Singleton<TextDataManager>.Instance.GetMenuTextData (id);
	}

	/// <summary>
	/// Used only to build the filter caption in show. The category show types are not listed, so
	/// they give Invalid.
	/// </summary>
	private ItemCategoryAndFilterType convert_category_from_show_category(
		ItemCategoryAndFilterShowType _show_type)
	{
		ItemCategoryAndFilterType category_type = ItemCategoryAndFilterType.Invalid;
		switch (_show_type)
		{
		case ItemCategoryAndFilterShowType.All:
			category_type = ItemCategoryAndFilterType.All;
			break;
		
		case ItemCategoryAndFilterShowType.Item:
		case ItemCategoryAndFilterShowType.ItemBuy:
			category_type = ItemCategoryAndFilterType.Item;
			break;

		case ItemCategoryAndFilterShowType.Blades:
			category_type = ItemCategoryAndFilterType.Blades;
			break;

		case ItemCategoryAndFilterShowType.Guns:
			category_type = ItemCategoryAndFilterType.Guns;
			break;
			
		case ItemCategoryAndFilterShowType.Shields:
			category_type = ItemCategoryAndFilterType.Shields;
			break;

		case ItemCategoryAndFilterShowType.Bullets:
			category_type = ItemCategoryAndFilterType.Bullets;
			break;

		case ItemCategoryAndFilterShowType.Upgrades:
			category_type = ItemCategoryAndFilterType.Upgrades;
			break;

		case ItemCategoryAndFilterShowType.Avatar:
			category_type = ItemCategoryAndFilterType.Avatar;
			break;
		default:
			break;
		}

		return category_type;
	}



	#region IWindow members

	/// <summary>
	/// WindowFocusManager reads this fixed priority for the window.
	/// </summary>
	public WindowPriority Priority
	{
		get
		{ 
			return WindowPriority.ItemCategoryAndFilter; 
		}
	}

	/// <summary>
	/// Input is accepted only while the popup is shown and no load is pending.
	/// </summary>
	public bool IsEnableControll
	{
		get
		{ 
			return this.popup_window.isShow && 
				false == this.is_loading;
		}
	}
	
	/// <summary>
	/// Reports no change and closes. Unlike the close button, it plays no sound.
	/// </summary>
	public void OnEscape()
	{
		//とじたら保留する
		this.close_event (false);
	}

	#endregion


	//一時保持用：　prefabコンポーネント
	private GameObject game_object; //親オブジェクト
	/// <summary>
	/// Set when the prefab is attached or loaded. isShow, hide and HideImmediately all use it
	/// directly.
	/// </summary>
	private PopUpWindow popup_window;
	//画面
	//・ラジオボタン
	private RadioCommonButton radio_button;

	//・とじるボタン
	private CommonButton button_close;


	
	//描画待ち中判別
	//callback
	private CallbackCreatedObject callback_created;

	//生成判別
	private bool is_loading;


	//ラジオボタンの処理
	//選択ボタン情報が変更されたイベント発行
	private CallbackSelectButton callback_select;
	//最後に選択したボタンのジャンル
	private ItemCategoryAndFilterType select_type;


	//選択状態保持Dictionary
	private Dictionary<string, ItemCategoryAndFilterType> item_category_button_name_dictionary;

	/// <summary>
	/// Both are resized by set_bg_size on each layout.
	/// </summary>
	private RectTransform transform_window_bg;
	private RectTransform transform_buttons_bg;
	//タイトルのテキスト
	private Text text_caption;

	//最大9個のラジオボタン情報から参照し、なければ新規作成し、汎用で使える用にする
	private ButtonObject[] array_button = new ButtonObject[MAX_RADIO_BUTTON];

	/// <summary>
	/// Wraps one radio button slot: its root RectTransform, a child named filter and a child named
	/// text. The child names must exist, because the constructor calls GetComponent on them
	/// directly.
	/// </summary>
	private class ButtonObject
	{
		private const string PATH_FILTER = "filter";
		private const string PATH_TEXT = "text";

		/// <summary>
		/// The filter is made 2 units shorter than the button, so a 76-high button gets a 74-high
		/// filter.
		/// </summary>
		private const float FILTER_SIZE_ADJUST_SIZE = -2f;

		private RectTransform transform; //ボタン全体
		private RectTransform filter_tranform; //ボタンフィルター
		private Text text;

		public ButtonObject(GameObject _game_object)
		{
			this.transform = _game_object.GetComponent<RectTransform>();
			GameObject obj = find_game_object(PATH_FILTER);
			this.filter_tranform = obj.GetComponent<RectTransform>();
			GameObject txt_obj = find_game_object(PATH_TEXT);
			this.text = txt_obj.GetComponent<Text>();
		}
		private GameObject find_game_object(string _path)
		{
			Transform target_transform = this.transform.Find (_path);
			if (null == target_transform)
			{
				return null;
			}
			
			return target_transform.gameObject;
		}


		/// <summary>
		/// Positions, sizes, labels and shows the slot. Every placed button therefore becomes
		/// visible, and end_add_button hides the unused ones afterwards.
		/// </summary>
		public void SetParameter(string _text, Vector2 _pos, Vector2 _size)
		{
			this.transform.anchoredPosition = _pos;
			this.transform.sizeDelta = _size;
			//ラジオボタンのほうが大きいので
			_size.y += FILTER_SIZE_ADJUST_SIZE;
			this.filter_tranform.sizeDelta = _size;
			this.text.text = _text;
			this.SetVisible(true);
		}
		public void SetVisible(bool _visible)
		{
			this.transform.gameObject.SetActive(_visible);
		}
		
	}
}
