/*
 * Drives the arms creation full-screen menu through the scene objects held in an ArmsCreateMenuUI.
 * Initialize builds the frame, two item scroll lists, the caption, forge, category/filter and sort
 * windows, and the host then feeds lists, recipes and button callbacks through the public setters.
 * Category, filter and sort choices stay inside their windows, and callback_filter_change and
 * callback_sort_change carry no data, so the new subset or order comes from ExecuteFiltering and
 * ExecuteSort, which read those stored choices. One caption window is shared by the forge and sort
 * windows. One back fade filter is shared by the sort, category and arms skill popups.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MocaTable;


/// <summary>
/// A plain class with no Unity lifecycle of its own, so the owner must call the constructor, then
/// Initialize, then Update every frame, and DestroyUI to remove the scene objects.
/// </summary>
public class ArmsCreateMenu
{
	/// <summary>
	/// Number of rows visible at once, passed to both ItemSelect lists.
	/// </summary>
	private const int SHOW_SCROLL_BUTTON_COUNT = 4;		//一つの画面に表示するメニューの数
	
	/// <summary>
	/// Every widget reference comes from this container, so it must be non-null before Initialize
	/// runs.
	/// </summary>
	private readonly ArmsCreateMenuUI ui_container;
	
	//===========================================================
	// Windowクラス
	//===========================================================
	private CommonFullScreenWindow fullscreen_window = null;		//ウィンドウ枠
	private ItemSelect default_item_scroll_list = null;		//選択アイテムのスクロール
	/// <summary>
	/// Initialize hands this single caption window to both the forge and sort windows, so they
	/// share one instance.
	/// </summary>
	private CaptionAndButtonWindow caption_window = null;
	private ForgeWindow forge_window = null;
	private ArmsSortWindow sort_window = null;
	private ItemCategoryAndFilterWindow category_filter = null;		// 武器種選択
	/// <summary>
	/// Non-null only while a great-success cut-in exists; Update destroys it and resets the field
	/// to null once its animation ends.
	/// </summary>
	private CutInUIController cut_in_controller = null;				// カットイン
	
	/// <summary>
	/// Second list, built with the sub list type (ItemAmount by default) and hidden at start.
	/// </summary>
	private ItemSelect sub_item_scroll_list = null;		//選択アイテムのスクロール
	//===========================================================
	// コールバック
	//===========================================================
	private System.Action callback_filter_change = null;
	/// <summary>
	/// Fired each time the sort window closes, whether or not its settings changed.
	/// </summary>
	private System.Action callback_sort_change = null;
	/// <summary>
	/// One-shot callback for the running cut-in; cleared right after it is invoked.
	/// </summary>
	private System.Action callback_finish_cut_in = null;
	
	//生成したら一番初めに呼ぶ
	public ArmsCreateMenu( ArmsCreateMenuUI _ui_container, System.Action _callback_filter_change, System.Action _callback_sort_change)
	{
		// With a null container nothing is stored, and every field keeps its default.
		if(null == _ui_container)
		{
			return;
		}
		
		ui_container = _ui_container;
		callback_filter_change = _callback_filter_change;
		callback_sort_change = _callback_sort_change;
	}
	
	/// <summary>
	/// Builds all child windows. It must run once after the constructor and before Update or any
	/// setter, because those dereference the fields assigned here.
	/// </summary>
	public void Initialize( ArmsGradeUpDetail.DetailType _detail_type, ItemDetailShowType _detail_show_type, ItemListType _item_list_type, ItemListType _item_list_type_sub = ItemListType.ItemAmount)
	{
		GameObject root_ui = ui_container.gameObject;
		
		{
			// Registers the root with UIManager, centers it and applies the relative UI scale,
			// then lets UIManager reorder siblings.
			SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.FullScreenMenu, root_ui);
			RectTransform rect 	= root_ui.GetComponent<RectTransform>();
			rect.anchoredPosition = UIManager.AnchorPosition( AnchorHoriz.Center, AnchorVert.Center );
			rect.localScale		= new Vector2(UIManager.RelativeUIScale, UIManager.RelativeUIScale);
			SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
		}

		//window背景
		fullscreen_window = new CommonFullScreenWindow();
		fullscreen_window.AttachPrefab( ui_container.prefabFullScreenWindow );
		// Sibling index 0 puts the frame first under the root, so it is drawn behind the other
		// children.
		fullscreen_window.SetParentAndSiblingIndex( root_ui.transform, 0 );

		// The fade starts hidden, so the show/hide guards below begin from a known state.
		ui_container.fadeFilter.SetVisibleImmediate(false);

		// アイテムリストの作成
		default_item_scroll_list = new ItemSelect(ui_container.itemScroll, SHOW_SCROLL_BUTTON_COUNT, _item_list_type);
		sub_item_scroll_list     = new ItemSelect(ui_container.itemScrollSub, SHOW_SCROLL_BUTTON_COUNT, _item_list_type_sub);
		SetItemScrollSubActive(false);
		
		//詳細表示
		ui_container.detail.Initalize(ui_container.detail.gameObject, _detail_show_type);
		ui_container.detail.SetParentAndSiblingIndex(ui_container.detail.transform, 2);		// ローカルの傾きを反映するので、もう階層はあげちゃう
		ui_container.detail.SetDetailType(_detail_type);
		ui_container.detail.SetButtonEnable( true );
		//ローカルでアームズスキルウィンドウの設定
		ui_container.detail.SetArmsSkillWindowHierarchy(ui_container.layerArmsSkillWindow);
		// Opening and closing the arms skill window toggles the back fade through these two
		// handlers.
		ui_container.detail.SetCallbackArmsSkill(on_open_arms_skill_window, on_close_arms_skill_window);

		// スキルインストールセレクター
		ui_container.selectSkillInstall.Initalize();
		ui_container.selectSkillInstall.SetVisible(false);
		
		// キャプションウィンドウ
		caption_window = new CaptionAndButtonWindow();
		caption_window.AttachPrefab( ui_container.prefabCaptionWindow );
		caption_window.SetParentAndSiblingIndex( ui_container.layerCaption, 0 );
		caption_window.HideImmediately();
		
		// 錬金ウィンドウの初期化
		forge_window = new ForgeWindow();
		forge_window.AttachPrefab( ui_container.prefabForgeWindow );
		forge_window.SetParentAndSiblingIndex( ui_container.layerForge, 0 );

		// The forge and sort windows receive the same caption window instance.
		forge_window.SetCaptionAndButtonWindow( caption_window );
		forge_window.HideImmediately();

		// Starts on all arms with the All filter; show_sort_window and ExecuteFiltering later read
		// its selectCategory and selectFilter.
		category_filter = new ItemCategoryAndFilterWindow(ItemCategoryAndFilterType.AllArms, ItemCategoryAndFilterType.All, ItemCategoryAndFilterShowType.CategoryArms);
		category_filter.AttachPrefab(ui_container.prefabCategoryFilter);
		category_filter.SetParentAndSiblingIndex( ui_container.layerCategoryFilter, 0 );
		category_filter.HideImmediately();
		
		sort_window = new ArmsSortWindow();	// ソートウインドウ
		sort_window.AttachPrefab(ui_container.prefabSortWindow);
		sort_window.HideImmediately();
		sort_window.SetParentAndSiblingIndex(ui_container.layerSort, 0);
		
		sort_window.SetCaptionAndButtonWindow( caption_window );
		
		ui_container.targetArms.SetVisible(false);
		
		ui_container.attributeSelector.Initialize();
		ui_container.attributeSelector.SetVisibleWindow(false);

		ui_container.enhanceValueController.Initialize();
		ui_container.enhanceValueController.SetVisible(false);
		
		ui_container.textLavelFC.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.HasMoney);
		ui_container.textButtonSort.text = Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Sort );
		
		// Runs the category callback as if AllArms had just been chosen with a change. This wires
		// both category buttons, sets their labels and fires callback_filter_change once during
		// initialization.
		callback_category_filter_select(ItemCategoryAndFilterType.AllArms, true);
		ui_container.buttonSort.SetResponse(show_sort_window);
	}
	
	/// <summary>
	/// Per-frame tick that relies on Initialize having created both lists and the forge and caption
	/// windows.
	/// </summary>
	public void Update()
	{
		default_item_scroll_list.UpdateBlinkAlphaText();
		sub_item_scroll_list.UpdateBlinkAlphaText();
		
		forge_window.Update();
		caption_window.Update();
		
		//	カットインイベント
		if(null != cut_in_controller && !cut_in_controller.isAnimation)
		{
			if(null != callback_finish_cut_in)
			{
				callback_finish_cut_in();
				callback_finish_cut_in = null;
			}
			GameObject.Destroy(cut_in_controller.gameObject);
			cut_in_controller = null;
		}
	}
	// カテゴリとソートボタンをグレーにする
	public void SetButtonGrayOutCategoryAndSort()
	{
		ui_container.buttonCategoryLeft.SetDeactive();
		ui_container.buttonCategoryRight.SetDeactive();
		ui_container.buttonSort.SetDeactive();
	}
	// 終了ボタンをグレーにする
	public void SetButtonGrayOutExit()
	{
		fullscreen_window.SetExitButtonDeactive();
	}
	// タイトルテキスト設定
	public void SetTitleText(string _title_text, Color _color)
	{
		fullscreen_window.SetTitleText(_title_text, _color);
	}
	
	//現在のFCを表示
	public void SetCurrentFc( long _current_fc )
	{
		// Format "#,0" adds group separators and no decimals, e.g. 1234567 shows as 1,234,567
		// under a culture that uses commas.
		ui_container.textNumFC.text = _current_fc.ToString("#,0");
	}
	// 詳細ウィンドウのボタンテキスト
	public void SetDetailTabButtonText(string _button_text)
	{
		ui_container.detail.SetTabButtonName(_button_text);
	}
	// 終了ボタンコールバック設定
	public void SetCloseCallback(CommonButton.CommonCallback _callback)
	{
		fullscreen_window.SetExitButtonResponse(_callback);
	}
	// 終了ボタンテキスト変更
	public void SetCloseButtonText( string _text )
	{
		fullscreen_window.SetExitButtonText(_text);
	}
	
	/// <summary>
	/// Selects which of the two action buttons the setters below address.
	/// </summary>
	public enum ButtonType
	{
		Decide,
		Preview,
	}
	
	// コールバック設定
	public void SetButtonCallback( ButtonType _type, CommonButton.CallbackWithInteger _callback, int _key_id = 0 )
	{
		CommonButton target_button = get_button(_type);
		if(null != target_button)
		{
			target_button.SetResponse( _callback, _key_id );
		}
	}
	// 非アクティブにする
	public void SetButtonDeactive( ButtonType _type )
	{
		CommonButton target_button = get_button(_type);
		if(null != target_button)
		{
			target_button.SetDeactive();
		}
	}
	// 非アクティブ
	public void SetButtonNonResponce( ButtonType _type )
	{
		CommonButton target_button = get_button(_type);
		if(null != target_button)
		{
			target_button.SetNonResponse();
		}
	}
	// 指定したボタンを押せるようにする
	public void SetButtonActive( ButtonType _type, bool _is_active )
	{
		// The button colour is reset before its active state is changed.
		CommonButton target_button = get_button(_type);
		if(null != target_button)
		{
			target_button.SetDestinationColor();
			target_button.gameObject.SetActive(_is_active);
		}
	}
	
	/// <summary>
	/// Maps a ButtonType to its button. Any other value yields null, and the public setters then do
	/// nothing.
	/// </summary>
	private CommonButton get_button(ButtonType _type)
	{
		switch( _type)
		{
		case ButtonType.Decide:
			return ui_container.buttonDecide;
		case ButtonType.Preview:
			return ui_container.buttonPreview;
		default:
			return null;
		}
	}
	
	// 指定したボタンにテキストを通知する
	public void SetButtonText( ButtonType _type, string _text_message )
	{
		Text target_text = get_button_text(_type);
		if(null != target_text)
		{
			target_text.text = _text_message;
		}
	}
	
	/// <summary>
	/// Same mapping as get_button, but to the label Text; unknown values yield null and
	/// SetButtonText skips them.
	/// </summary>
	private Text get_button_text(ButtonType _type)
	{
		switch( _type)
		{
		case ButtonType.Decide:
			return ui_container.textButtonDecide;
		case ButtonType.Preview:
			return ui_container.textButtonPreview;
		default:
			return null;
		}
	}
	// クラフトのレシピを設定する
	public void SetCraftRecipe(RecipeMaterial[] _a_recipe_data, int[] _a_has_amount, float _success_rate, int _need_money)
	{
		ui_container.detail.SetRecipe(_a_recipe_data, _a_has_amount);
		ui_container.detail.SetSuccessRate(_success_rate);
		// Cost turns red when credit is short. With taldavexCredit 500 and _need_money 800 the
		// colour is Red; with credit of 800 or more it stays RightYellow.
		ArmsGradeUpDetail.ColorType color_type = ArmsGradeUpDetail.ColorType.RightYellow;
		if(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit < _need_money)
		{
			color_type = ArmsGradeUpDetail.ColorType.Red;
		}
		ui_container.detail.SetFenfirCredit(_need_money, color_type);
	}
	
	public void SetDismantleResult(InventoryItemParameter[] _a_dismantle, int _need_fc)
	{
		ui_container.detail.SetDismantleResult(_a_dismantle);
		ArmsGradeUpDetail.ColorType color_type = ArmsGradeUpDetail.ColorType.RightYellow;
		// Same rule as the recipe cost: red only when taldavexCredit is strictly below _need_fc.
		if(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit < _need_fc)
		{
			color_type = ArmsGradeUpDetail.ColorType.Red;
		}
		ui_container.detail.SetFenfirCredit(_need_fc, color_type);
		
	}
	//詳細をセット
	public void SetDetailItem(InventoryItemParameter _arms_parameter)
	{
		ui_container.detail.SetDetail( _arms_parameter, null );
	}
	
		// アイテム選択GUI
	public void SetItemScroll( InventoryItemParameter[] _item_list, bool _is_move_top = true, bool _is_enable_sort = false)
	{
		// _is_move_top and _is_enable_sort are passed straight to ItemSelect.SetItemList.
		default_item_scroll_list.SetItemList( _item_list, _is_move_top, _is_enable_sort );
	}
	public void SetCallbackSelectItemScroll( ItemSelect.CallbackEvent _callback )
	{
		default_item_scroll_list.SetSelectEvent( _callback );
	}
	
	/// <summary>
	/// Shows or hides only the main list; the sub list has its own toggle.
	/// </summary>
	public void SetItemScrollActive(bool _is_active)
	{
		default_item_scroll_list.SetVisible(_is_active);
	}
	
	//選択状態をリセット
	public void ResetSelectItemScroll()
	{
		default_item_scroll_list.Init();
	}
	
	//表示名、表示アイコンを変更します
	public void ChangeItemScrollType( ItemListType _type )
	{
		default_item_scroll_list.ChangeListType( _type );
	}
	
	// アイテム選択GUI
	public void SetItemScrollSub( InventoryItemParameter[] _item_list, bool _is_move_top, bool _is_enable_sort)
	{
		sub_item_scroll_list.SetItemList( _item_list, _is_move_top, _is_enable_sort );
	}
	public void SetCallbackSelectItemScrollSub( ItemSelect.CallbackEvent _callback )
	{
		sub_item_scroll_list.SetSelectEvent( _callback );
	}
	
	public void SetItemScrollSubActive(bool _is_active)
	{
		sub_item_scroll_list.SetVisible(_is_active);
	}
	
	//選択状態をリセット
	public void ResetSelectItemScrollSub()
	{
		sub_item_scroll_list.Init();
	}
	
	//表示名、表示アイコンを変更します
	public void ChangeSubItemScrollType( ItemListType _type )
	{
		sub_item_scroll_list.ChangeListType( _type );
	}
	
	

	// アームズスキルウィンドウ開いた(黒バック)
	private void on_open_arms_skill_window()
	{
		show_fade_filter();
	}
	
	// アームズスキルウィンドウ閉じた
	private void on_close_arms_skill_window()
	{
		hide_fade_filter();
	}

	// 武器種類フィルターとか表示非表示切り替え
	public void SetCategoryAndSortButtonActive(bool _is_active)
	{
		ui_container.categoryAndSortRoot.SetActive( _is_active );
	}
	
	/// <summary>
	/// Destroys the container's GameObject if it still exists. Unity's overloaded null check also
	/// treats an already destroyed object as null.
	/// </summary>
	public void DestroyUI()
	{
		if(null != ui_container && null != ui_container.gameObject)
		{
			GameObject.Destroy( ui_container.gameObject );
		}
	}
	
	// ------------------------------------------------
	// 絞り込み
	// ------------------------------------------------
	private void show_sort_window()
	{
		// ソートボタンコールバック再設定
		ui_container.buttonSort.SetResponse(show_sort_window);
		// Builds a fresh parameter on each open: the caption text, one close button wired to
		// on_close_sort_window, and which check boxes to show.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		ArmsSortWindowParameter param = new ArmsSortWindowParameter();
		CaptionAndButtonWindowParameter caption_param = new CaptionAndButtonWindowParameter();
		caption_param.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LabelFilterChange));
		caption_param.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), on_close_sort_window, true);
		
		// Check boxes follow the current category. Blades, Guns and Shields get their own sets,
		// and any other category falls back to All.
		switch(category_filter.selectCategory)
		{
		case ItemCategoryAndFilterType.Blades: param.SetShowCheckBoxType(UIArmsSortWindow.ShowCheckBoxType.Blades); break;
		case ItemCategoryAndFilterType.Guns:   param.SetShowCheckBoxType(UIArmsSortWindow.ShowCheckBoxType.Guns); break;
		case ItemCategoryAndFilterType.Shields:param.SetShowCheckBoxType(UIArmsSortWindow.ShowCheckBoxType.Shields); break;
		default:  param.SetShowCheckBoxType(UIArmsSortWindow.ShowCheckBoxType.All); break;
		}
		// 全てに固定(上下するため)
		param.SetShowPriorityType(UIArmsSortWindow.ShowPriorityType.All);
		
		param.SetCaptionAndButtonWindowParameter(caption_param);

		// The sort window and the back fade are shown together; on_close_sort_window hides the
		// fade again.
		sort_window.Show(param);
		show_fade_filter();
	}
	
	//　ソートウィンドウを閉じる
	private void on_close_sort_window()
	{
		// callback_sort_change runs on every close, and the new order is read through ExecuteSort.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		if(null != callback_sort_change)
		{
			callback_sort_change();
		}
		
		hide_fade_filter();
	}
	
	// 武器種類選択ウインドウ
	private void show_filter_form_category()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		show_fade_filter();
		// The category and filter windows both report back through
		// callback_category_filter_select.
		category_filter.ShowCategoryArmsWindow(callback_category_filter_select);
	}
	
	// フィルター選択
	private void show_filter_arms_type()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		show_fade_filter();
		category_filter.ShowFilterWindow(callback_category_filter_select);
	}
	
	// 武器種類/フィルター選択ウィンドウから戻ってきた
	private void callback_category_filter_select(ItemCategoryAndFilterType _type, bool _is_changed)
	{
		// Runs on every return, so the fade is hidden and the buttons are rewired even when
		// _is_changed is false.
		hide_fade_filter();
		ui_container.buttonCategoryLeft.SetResponse(show_filter_form_category);
		bool is_all_arms_category = (category_filter.categoryShowType == ItemCategoryAndFilterShowType.CategoryArms);
		bool is_non_filter = ItemCategoryAndFilterTypeUtility.IsNonFilterType(_type);
		// The right-hand filter button is disabled only when the category window is in arms mode
		// and the chosen type counts as no filter; otherwise it opens the filter window.
		if(is_all_arms_category && is_non_filter)
		{
			ui_container.buttonCategoryRight.SetDeactive();
		}
		else
		{
			ui_container.buttonCategoryRight.SetResponse(show_filter_arms_type);
		}
		
		// When nothing changed, the labels and the host callback are left untouched.
		if(!_is_changed)
		{
			return;
		}
		
		// In arms mode the left label names the chosen type, and the right label shows the Invalid
		// or All text depending on whether a filter applies. Otherwise only the right label takes
		// the chosen type's text.
		if(is_all_arms_category)
		{
			ui_container.textButtonCategoryLeft.text = ItemCategoryAndFilterWindow.GetTextFromItemCategoryAndFilterType(_type);
			if(is_non_filter)
			{
				ui_container.textButtonCategoryRight.text = ItemCategoryAndFilterWindow.GetTextFromItemCategoryAndFilterType(ItemCategoryAndFilterType.Invalid);
			}
			else
			{
				ui_container.textButtonCategoryRight.text = ItemCategoryAndFilterWindow.GetTextFromItemCategoryAndFilterType(ItemCategoryAndFilterType.All);
			}
		}
		else
		{
			ui_container.textButtonCategoryRight.text = ItemCategoryAndFilterWindow.GetTextFromItemCategoryAndFilterType(_type);
		}

		if(null != callback_filter_change)
		{
			callback_filter_change();
		}
	}
	
	// 後ろフェードを表示する
	private void show_fade_filter()
	{
		// This guard avoids calling SetVisible(true) again while the fade is already shown.
		if( ui_container.fadeFilter.isVisible )
		{
			return;
		}
		ui_container.fadeFilter.SetVisible(true);
	}
	
	// 後ろフェードを非表示にする
	private void hide_fade_filter()
	{
		if( !ui_container.fadeFilter.isVisible )
		{
			return;
		}
		ui_container.fadeFilter.SetVisible(false);
	}
	
	// 錬金ウィンドウボタン付きのウィンドウを表示
	public void ShowForgeWindow( ForgeWindowParameter _parameter)
	{
		// A null parameter is ignored, and the forge window stays as it is.
		if(_parameter == null)
		{
			return;
		}
		forge_window.Show(_parameter);
	}
	
	public void WindowDeactiveButton(int _index)
	{
		forge_window.WindowDeactiveButton(_index);
	}
	
	// 詳細ウィンドウの表示/非表示
	public void SetActiveDetail(bool _is_active)
	{
		// Toggles the whole detail panel object, including the arms skill setup made in
		// Initialize.
		ui_container.detail.gameObject.SetActive(_is_active);
	}
	
	// 錬金ウィンドウ再生中に合わせ進化カットイン再生
	public void ShowGreatSuccessCutIn(System.Action _finish_callback)
	{
		// Only one cut-in runs at a time. While one is running the call returns at once, and the
		// new _finish_callback is not kept.
		if(null != cut_in_controller)
		{
			// カットイン再生中
			return;
		}
		
		GameObject cut_in_prefab = MonoBehaviour.Instantiate(ui_container.prefabGreatSuccessCutIn) as GameObject;
		// SetParent keeps the world position by default, so local position and scale are reset to
		// place the cut-in at the layer origin at unit size.
		cut_in_prefab.transform.SetParent(ui_container.layerCutInAnimation);
		cut_in_prefab.transform.localPosition = Vector3.zero;
		cut_in_prefab.transform.localScale = Vector3.one;
		// Once stored, this controller is polled by Update each frame to detect the end of the
		// animation.
		cut_in_controller = cut_in_prefab.GetComponent<CutInUIController>();
		callback_finish_cut_in = _finish_callback;
	}
	
	// 後ろフェードを表示する
	public void SetVisibleBackFade(bool _is_active)
	{
		// No-op when the fade is already in the requested state.
		if(ui_container.fadeFilter.isVisible == _is_active)
		{
			return;
		}
		
		ui_container.fadeFilter.SetVisible(_is_active);
	}

	public InventoryItemParameter[] ExecuteFiltering(InventoryItemParameter[] _a_original)
	{
		// Null or empty input comes back as the same reference, without calling the filter window.
		if(_a_original == null || _a_original.Length == 0)
		{
			return _a_original;
		}
		// Applies the category and filter last stored in the category window.
		return ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(_a_original, category_filter.selectCategory, category_filter.selectFilter);
   }
	public InventoryItemParameter[] ExecuteSort(InventoryItemParameter[] _a_original)
	{
		if(_a_original == null || _a_original.Length == 0)
		{
			return _a_original;
		}
		// Uses the sort settings currently held by the sort window.
		return sort_window.Sort(_a_original);
	}
	
	// 現在選択されてるアームズスキル
	public int[] GetSelectedArmsSkillIndex()
	{
		// Reads the forge window's checked arms skill indexes at call time.
		return forge_window.arrayCheckArmsSkillIndex;
	}
	
	// ターゲットアームズ
	public void SetTargetArmsPickupView(string _text_label, InventoryItemParameter _item_param, CommonButton.CommonCallback _tap_callback)
	{
		ui_container.targetArms.SetLabel(_text_label);
		ui_container.targetArms.SetItem(_item_param);
		// Sets the label, item and tap callback together; visibility is handled separately by
		// TargetArmsPickupViewVisible.
		ui_container.targetArms.SetActiveButton(_tap_callback);
	}
	
	public void TargetArmsPickupViewVisible(bool _is_visible)
	{
		ui_container.targetArms.SetVisible(_is_visible);
	}
	
	// アームズ属性選択UI
	// アームズ属性選択UI表示
	public void ShowAttributeSelector(bool _is_visible)
	{
		ui_container.attributeSelector.SetVisibleWindow(_is_visible);
	}

	// ラベルestc.
	public void SetAttributeSelector(string[] _a_enable_button_text, System.Action<int> _select_callback, string _label)
	{
		ui_container.attributeSelector.SetLabel(_label);
		// The texts passed here decide which attribute buttons are active, and the chosen index
		// comes back through _select_callback.
		ui_container.attributeSelector.SetButtonActive(_a_enable_button_text);
		ui_container.attributeSelector.SetSelectCallback(_select_callback);
	}
	
	public void ResetAttributeSelector()
	{
		ui_container.attributeSelector.ResetButtonSelect();	}

	// アームズ属性　成長値UI表示
	public void SetAttributeEnhanceValueVisible(bool _is_visible)
	{
		ui_container.enhanceValueController.SetVisible(_is_visible);
	}

	// アームズ属性　成長値UIイベント受け取り
	public void SetEnhanceValueEventReceiver(IPlusMinusValueUser _plus_minus_user)
	{
		ui_container.enhanceValueController.SetEventReceiver(_plus_minus_user);
	}

	// アームズ属性　成長値UIデータ設定
	public void SettingAttributeEnhanceVelue(int _limit_num, ItemIconParam _icon_sample_material, string _sample_material_name, ItemIconParam _icon_special_material, string _name_special_material)
	{
		// 上限設定
		ui_container.enhanceValueController.SetEnhanceRange(_limit_num);

		// サンプル素材情報
		ui_container.enhanceValueController.SetNeedMaterialSample(_icon_sample_material, _sample_material_name);

		// 秘伝素材情報
		ui_container.enhanceValueController.SetSpecialMaterialParameter(_icon_special_material, _name_special_material);
	}

	// アームズ属性　成長値UIデータ設定
	public void SetAttributeCostParameter(AttributeEnhanceParameter _param)
	{
		ui_container.enhanceValueController.SetEnhanceParameter(_param);
	}
	
	// アームズ属性　成長値取得
	public int GetAttributeEnhanceValue()
	{
		// Reads the value currently held by the enhance controller, whose range is set in
		// SettingAttributeEnhanceVelue.
		return ui_container.enhanceValueController.currentValue;
	}

	// アームズスキルインストールウィンドウ表示
	public void SetVisibleSkillInstallWindow(bool _is_visible)
	{
		ui_container.selectSkillInstall.SetVisible(_is_visible);
	}
	// チェックをリセットする
	public void ResetCheckBoxSkillInstallWindow()
	{
		ui_container.selectSkillInstall.ResetCheck();
	}
	// 選択されたチェックボックスのスロット番号を一次配列を返す
	public int[] GetCheckSlotNumSkillInstallWindow()
	{
		// Returns the slot numbers of the checked boxes in the skill install window.
		return ui_container.selectSkillInstall.arraySelectedSlotNumber;
	}
	
	// アームズスキルインストールウィンドウのスキル一覧
	public void SetParamSkillInstallWindow(DetailSelectSkillInstall.SkillParameter _parameter, ArmsSkillCollection _compare)
	{
		ui_container.selectSkillInstall.SetArmsSkill(_parameter, _compare);
	}

	// アームズスキルインストールウィンドウのアームズアイコン
	public void SetArmsIconSkillInstallWindow(InventoryItemParameter _item_param)
	{
		ui_container.selectSkillInstall.SetTargetArms(_item_param);
	}
	
}
