/*
 * Drives one mission-reward slot on the result screen. The constructor finds the slot's UI parts
 * under a root object by path, fills in the item name, count and icon, and shows the hidden face.
 * StartOpenItem squashes the slot to zero height. When that ends, Update swaps to the open face
 * through open_settings, grows it back and settles into the state reserved earlier. ChangeToSelect
 * shows the selected look at once. While selected, Update loops a fade on the get label.
 * SetButtonActive and CheckButtonName let the owner route button presses back by the root object's
 * name.
 */
using UnityEngine;
using Geo;
using WordsAndText;
using UnityEngine.UI;

public class ResultMissionRewardItem
{
	//------------------------------------------------------------------
	#region	Parameters.

	//! 選択されたときのアニメーションの時間
	const float animation_time_select_harf = 0.2f;
	//! テキストのフェードの時間
	const float animation_fade_time_max = 0.5f;
	//! alpha値
	const float fade_alpha_max = 1.0f;
	const float fade_alpha_min = 0.0f;

	//! アイテム部分のパス.
	const string path_open_root = "OpenBase";
	/// <summary>
	/// These paths are joined onto a root name and looked up relative to item_root. For example,
	/// path_open_root + path_base_name + path_text_name gives "OpenBase/BaseName/TextItem".
	/// </summary>
	const string path_base_name = "/BaseName";
	const string path_text_name = "/TextItem";
	const string path_base_num = "/BaseNum";
	const string path_text_num = "/TextNum";
	const string path_image_icon = "/Icon";
	const string path_text_get = "/TextGet";

	//! 不明アイテム部分
	const string path_close_root = "CloseBase";
	const string path_button_base = "/Base";
	const string path_text_button = "/TextQuestion";

	#endregion


	//------------------------------------------------------------------
	#region	Types.

	//! ボタンからのコールバック
	public delegate void DelBackMissionReward(string _item_obj_name);

	//! 管理ステートの種類
	enum ItemState
	{
		/// <summary>
		/// This is the initial state. Update does nothing here or in ShowItemNotSelect, so the slot
		/// stays static.
		/// </summary>
		HideItem,
		/// <summary>
		/// Waits for param_ui_close to finish; Update then switches faces and starts param_ui_open.
		/// </summary>
		ToSmall,
		ToBig,
		ShowItemOnSelct,
		ShowItemNotSelect,
	}

	#endregion


	//------------------------------------------------------------------
	#region	Variable.

	//! コールバック
	DelBackMissionReward callback = null;
	//! 管理ステート
	ItemState current_state = ItemState.HideItem;
	/// <summary>
	/// The state entered once the open animation ends. open_settings also reads it to pick the
	/// colour scheme, so it must be set before open_settings runs.
	/// </summary>
	ItemState reserve_state = ItemState.ShowItemNotSelect;

	//! ミッション部品アイテム
	GameObject item_root = null;
	UIAnimationController ui_animation_item = null;
	GameObject close_root = null;
	GameObject open_root = null;
	Text text_item_name = null;
	Text text_item_num = null;
	Image image_back_name = null;
	Image image_back_num = null;
	Text text_get = null;
	CanvasGroup get_group = null;
	ItemIcon item_icon = null;
	CommonButton button_close = null;

	//! 色
	Color color_text_selected = new Color(110.0f/255.0f, 50.0f/255.0f, 10.0f/255.0f, 1);
	Color color_text_not_selected = new Color(185.0f/255.0f, 185.0f/255.0f, 185.0f/255.0f, 1);
	Color color_base_selected = new Color(1.0f, 245.0f/255.0f, 185.0f/255.0f, 1);
	Color color_base_not_selected = new Color(50.0f/255.0f, 50.0f/255.0f, 50.0f/255.0f, 1);

    //! UIのアニメーション.
	ParamUIAnimation param_ui_close = new ParamUIAnimation();
	ParamUIAnimation param_ui_open = new ParamUIAnimation();
	/// <summary>
	/// Only Y is scaled, 1 to 0 when closing and 0 to 1 when opening, so the slot squashes
	/// vertically while keeping full width.
	/// </summary>
	Vector2 animation_scale_max = new Vector2(1.0f, 1.0f);
	Vector2 animation_scale_min = new Vector2(1.0f, 0.0f);

	//! フェード用
	float current_fade_time = 0.0f;
	//! フェードの表示かどうか.
	bool is_fade_show = true;

	#endregion

	//------------------------------------------------------------------
	#region	public function

	ResultMissionRewardItem(){}

	//! コンストラクタ
	public ResultMissionRewardItem( GameObject _item_root, ResultParameter.ResultItemData _item_data, DelBackMissionReward _callback)
    {
		//! コールバック
		callback	= _callback;

		//! rootを取りだす.
		item_root = _item_root;
		// Adds the animation controller if the root lacks one, so both scale animations run on the
		// root itself.
		ui_animation_item = item_root.GetComponentWithAdd<UIAnimationController>();
		param_ui_close.SetAnimationTime(animation_time_select_harf);
		param_ui_open.SetAnimationTime(animation_time_select_harf);
		param_ui_close.SetScaleAnimation(animation_scale_max, animation_scale_min, InterpolationType.ATAN);
		param_ui_open.SetScaleAnimation(animation_scale_min, animation_scale_max, InterpolationType.ATAN);

		//! ボタンを取りだす.
		button_close = item_root.GetComponent<CommonButton>();

		close_root = get_gameobject_in_item(path_close_root);
		var text_close = get_gameobject_in_item(path_close_root + path_button_base + path_text_button).GetComponent<Text>();
		text_close.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.HideItemName);

		open_root = get_gameobject_in_item(path_open_root);
		image_back_name = get_gameobject_in_item(path_open_root + path_base_name).GetComponent<Image>();
		text_item_name = get_gameobject_in_item(path_open_root + path_base_name + path_text_name).GetComponent<Text>();
		image_back_num = get_gameobject_in_item(path_open_root + path_base_num).GetComponent<Image>();
		text_item_num = get_gameobject_in_item(path_open_root + path_base_num + path_text_num).GetComponent<Text>();
		var obj_text_get =  get_gameobject_in_item(path_open_root + path_image_icon + path_text_get);
		text_get = obj_text_get.GetComponent<Text>();
		text_get.text = Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.MissionRewardGetIcon);
		get_group = obj_text_get.GetComponent<CanvasGroup>();
		// The get label starts fully transparent; only the selected state fades it in.
		get_group.alpha = 0.0f;

		GameObject image_icon = get_gameobject_in_item(path_open_root + path_image_icon);
		if(null != image_icon) {
			item_icon = new ItemIcon(image_icon);
		}

		//! 描画の設定
		SetItemDetail( _item_data.itemID , _item_data.itemNum );
		// The slot starts on the hidden face; the open face appears only through open_settings.
		close_root.SetActive(true);
		open_root.SetActive(false);
		get_group.alpha = 0.0f;
    }

	//! Itemの下にあるオブジェクトを取りだす.
	GameObject get_gameobject_in_item( string _path )
	{
		// Looks up by path relative to item_root, so the prefab must contain every path built from
		// the constants above.
		Transform trans = item_root.transform.FindChild(_path);
		if(null == trans) {
			Geo.Logger.Error("Error: プレハブに番地が無い可能性があります. " + _path );
		}

		return trans.gameObject;
	}

	//! update関数.
	public void Update()
	{
		switch( current_state ) {
		//! 中央でちっちゃくなるところ.
		case ItemState.ToSmall:
			// is_end becomes true once the close animation completes; until then this state only
			// waits each frame.
			if( true == ui_animation_item.is_end ) {

				//! 新しい方を開く.
				open_settings();
				//! 中で大きくなるやつを始める.
				ui_animation_item.RunAnimation(param_ui_open);
				current_state = ItemState.ToBig;
			}
			break;
			//! 中心から大きくなるところ.
		case ItemState.ToBig:
			if( true == ui_animation_item.is_end ) {
				// Settles into whichever state was reserved: the fade loop for the selected item,
				// or the static ShowItemNotSelect.
				current_state = reserve_state;
			}
			break;
			//! 選んだところのフェードイン&フェードアウトのループ.
		case ItemState.ShowItemOnSelct:
			// Alternates a fade-in and a fade-out of the get label, each taking
			// animation_fade_time_max. At 60 fps that is about 30 frames per pass, so one full
			// blink takes about 1 second.
			if( false != is_fade_show ) {
				//! show.
				get_group.alpha = Interpolator.Interpolation(fade_alpha_min, fade_alpha_max, current_fade_time, animation_fade_time_max, InterpolationType.ATAN);
			}
			else {
				//! hide.
				get_group.alpha = Interpolator.Interpolation(fade_alpha_max, fade_alpha_min, current_fade_time, animation_fade_time_max, InterpolationType.ATAN);
			}

			//! 時間測って切り替え.
			current_fade_time += Time.deltaTime;
			// Once the elapsed time passes 0.5, the direction flips and the timer restarts, so
			// alpha ping-pongs between 0 and 1.
			if( current_fade_time > animation_fade_time_max ) {
				is_fade_show = !is_fade_show;
				current_fade_time = 0.0f;
			}
			break;
		}
	}


	//! 選択処理.
	public void ChangeToSelect()
	{
		// Set before open_settings because that method picks colours from reserve_state. This path
		// skips both scale animations.
		reserve_state = ItemState.ShowItemOnSelct;
		open_settings();
		current_state = reserve_state;
	}

	//! ボタンからのコールバック.
	void callback_from_button()
	{
		if(null != callback) {
			// Passes the root object's name so the owner can find the pressed item with
			// CheckButtonName.
			callback(this.item_root.name);
		}
	}

	//! アニメーションを始める場合.
	public void StartOpenItem( bool _b_select )
	{
		// reserve_state is only read after Update sees this animation end, so it can be set after
		// the call.
		ui_animation_item.RunAnimation(param_ui_close);
		current_state = ItemState.ToSmall;
		if(true == _b_select) {
			reserve_state = ItemState.ShowItemOnSelct;
		}
		else {
			reserve_state = ItemState.ShowItemNotSelect;
		}				
	}

	//! 表示設定.
	void open_settings()
	{
		//! open枠、画像表示.
		open_root.SetActive(true);
		close_root.SetActive(false);

		// States other than the two handled here leave the colours and the get label as they were.
		switch( reserve_state ) {
		case ItemState.ShowItemOnSelct:
			//! 描画の色変更.
			text_item_name.color = color_text_selected;
			text_item_num.color = color_text_selected;
			image_back_name.color = color_base_selected;
			image_back_num.color = color_base_selected;
			text_get.gameObject.SetActive(true);
			// Restarting the timer with is_fade_show true makes the loop begin at alpha 0 and
			// rise.
			current_fade_time = 0.0f;
			is_fade_show = true;
			break;
		case ItemState.ShowItemNotSelect:
			//! 描画の色変更.
			text_item_name.color = color_text_not_selected;
			text_item_num.color = color_text_not_selected;
			image_back_name.color = color_base_not_selected;
			image_back_num.color = color_base_not_selected;
			// Unselected items hide the get label entirely, and Update never fades it.
			text_get.gameObject.SetActive(false);
			break;
		}
	}

	//! ボタン処理.
	public void SetButtonActive( bool _b_active )
	{
		if( true == _b_active ) {
			// Registers callback_from_button as the press handler; SetNonResponse stops the button
			// from reacting.
			button_close.SetResponse(callback_from_button);
		} else {
			button_close.SetNonResponse();
		}
	}

	//! 名前のチェック.
	public bool CheckButtonName( string _name )
	{
		// An exact name match; if two items share a root name, both report true.
		return this.item_root.name == _name;
	}

	//! アイテム詳細設定.
	public void SetItemDetail( int _item_id, int _count )
	{
		ItemMasterData item_master = Singleton<ItemMasterDataManager>.Instance.Find(_item_id);
		// With no master entry, the name shows a fallback (id 42 gives "NoMaster(id:42)") and the
		// icon is left unchanged.
		text_item_name.text = (item_master != null) ? Singleton<TextDataManager>.Instance.GetItemNameText(item_master) : "NoMaster(id:" + _item_id + ")";
		text_item_num.text = _count.ToString(); 

		if(null != item_icon) {
			if(null != item_master) {
				ItemIconParam param = Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam(item_master);
				item_icon.SetIcon(param);
			}
		}
	}

	#endregion

}
