/*
 * Builds and drives a detail panel for an arms item. It creates an item detail window from a
 * prefab, looks up named children under a given root, and wraps them as a recipe view, a target
 * list, success-rate text and credit-cost text. Initalize must run before the other methods,
 * because they use the objects it creates without checking for null. SetItemList and SetRecipe
 * then re-run the tab callback with the window's current tab, so the visible sections match the
 * new data. Many public methods only forward their arguments to the item detail window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmsGradeUpDetail : MonoBehaviour
{
	// 定数
	private const string PATH_BUTTON_TAB = "ArmsGradeUpDetailsTabButton";
	/// <summary>
	/// These paths are relative to the root passed to Initalize and are resolved by
	/// Transform.FindChild, where a slash steps into a nested child.
	/// </summary>
	private const string PATH_NEED_FC_ROOT = "NeedFc";			// 消費フェンリル
	private const string PATH_NEED_FC_TEXT = "NeedFc/text_value";
	private const string PATH_NEED_FC_LABEL = "NeedFc/text_label";

	private const string PATH_RECIPE = "Recipe";
	private const string PATH_TARGET_GRADE_UP = "TargetArmsGradeUpList";

	/// <summary>
	/// Appended to PATH_BUTTON_TAB to reach the tab button's children, for example
	/// "ArmsGradeUpDetailsTabButton/filter".
	/// </summary>
	private const string PATH_FILTER = "/filter";
	private const string PATH_TEXT = "/text";

	// 成功確率.
	private const string PATH_ROOT_SUCCESS_RATE = "SuccessRate";	// 成功確率ルート.
	private const string PATH_TEXT_SUCCESS_RATE = "SuccessRate/text_value";	// 成功確率.
	private const string PATH_LABEL_SUCCESS_RATE = "SuccessRate/text_label";	// 成功確率ラベル.

	/// <summary>
	/// Passed as the second argument of ItemSelect when Initalize builds target_list.
	/// </summary>
	private const int SHOW_SCROLLBAR_BUTTON_COUNT_TARGET_LIST = 5;

	//! 成功確率 非常に高い.
	private const int RATE_VERY_GOOD = 80;
	//! 成功確率 高い.
	private const int RATE_GOOD = 60;
	//! 成功確率 普通.
	private const int RATE_NORMAL = 40;
	//! 成功確率 低い.
	private const int RATE_BAD = 20;

	// 色.
	private static Color32 color_very_good = new Color32(5, 235, 120, 255);
	/// <summary>
	/// get_success_rate_color picks these colours by strict greater-than tests against the RATE_
	/// thresholds, so a rate of exactly 80 gets color_good and exactly 20 gets color_very_bad.
	/// </summary>
	private static Color32 color_good = new Color32(105, 235, 55, 255);
	private static Color32 color_normal = new Color32(225, 190, 40, 255);
	private static Color32 color_bad = new Color32(225, 120, 40, 255);
	private static Color32 color_very_bad = new Color32(225, 40, 40, 255);

	//! フェンリルクレジットのカラー(通常).
	private readonly Color color_right_yellow =
		new Color32(255, 245, 210, 255);

	//! フェンリルクレジットのカラー(不足).
	private readonly Color color_red =
		new Color32(240, 0, 0, 255);

	//! タブボタンの位置調整.
	private readonly Vector2 pos_button = new Vector2(-290.0f, -250.0f);

	//! タブボタンの大きさを調整.
	private readonly Vector2 tab_button_size = new Vector2(282.0f, 82.0f);
	

	/// <summary>
	/// Root of the credit-cost block, shown only for the Recipe and Dismantle detail types.
	/// </summary>
	private GameObject gobj_need_fc_root;
	/// <summary>
	/// Holds the value text found at PATH_NEED_FC_TEXT. The label text is set once in Initalize and
	/// not kept.
	/// </summary>
	private Text text_need_taldavex_credit;	// フェンリルクレジットのラベル

	/// <summary>
	/// Both success-rate fields stay null if their children are absent, and every use checks for
	/// that.
	/// </summary>
	private GameObject root_success_rate;	// 成功確率のルート.
	private Text text_success_rate;	// 成功確率.

	/// <summary>
	/// Also serves as the initialised flag, since Initalize returns at once when it is non-null.
	/// </summary>
	private CommonButton tab_button;
	private Text text_tab_button;

	// 作るレシピ.
	private RecipeObject recipe_object = null;

	// 強化先一覧.
	private GameObject gobj_target_grade_up = null;
	/// <summary>
	/// Built in Initalize over the TargetArmsGradeUpList child, and used by SetItemList and
	/// UpdateBlinkAlphaText.
	/// </summary>
	private ItemSelect target_list;

	// 分解リスト.
	[SerializeField]
	private DetailListDismantle dismantle_list;

	//! アイテム詳細のタイプ( 使われ方によって色々表示を変えたいとき用 ).
	private DetailType detail_type;

	// アイテムの詳細ウィンドウプレハブ.
	[SerializeField]
	private GameObject prefab_item_detail;
	/// <summary>
	/// Created once from prefab_item_detail. Most public setters forward to it, and its selectTab
	/// drives the section visibility.
	/// </summary>
	private ItemDetail item_detail;	// アイテムの詳細ウィンドウ.

	//! 詳細のタイプ.
	public enum DetailType{
		//! 指定なし.
		None = 0,
		//! 強化可能一覧.
		TargetList,
		//! レシピ一覧.
		Recipe,
		//! 分解結果.
		Dismantle,
	};

	//! レシピが足りているかどうか.
	public bool isRecipeLacking {
		// Throws if read before Initalize, because recipe_object is still null then.
		get {
			return this.recipe_object.isLacking;
		}
	}

	//! 色の種類.
	public enum ColorType {
		//! 薄い黄色.
		RightYellow = 0,
		//! 赤.
		Red,
	};

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_root_object">親となる物.</param>
	/// <param name="_detail_type">詳細タイプ.</param>
	public void Initalize(
		GameObject _root_object,
		ItemDetailShowType _detail_type
	)
	{
		// Makes Initalize run only once, so a later call with another root or show type is
		// ignored.
		if( this.tab_button != null ){
			return;
		}

		// アイテムの詳細ウィンドウ.
		if (this.item_detail == null) {
			// Instantiated without a parent. SetParentAndSiblingIndex places it in the hierarchy
			// later.
			GameObject instance_item_detail =
				Instantiate( this.prefab_item_detail ) as GameObject;

			this.item_detail = instance_item_detail.GetComponent<ItemDetail>();
			this.item_detail.InitalizeCreated( _detail_type );
		}
		// タブボタン.
		GameObject tab_object = this.find_child_object(_root_object, PATH_BUTTON_TAB);
		// The tab button and its filter and text children are required, because these lookups are
		// used without null checks. Both the button and the filter get the same 282×82 size.
		RectTransform rt_button_1 = tab_object.GetComponent<RectTransform>();
		rt_button_1.sizeDelta = this.tab_button_size;

		GameObject filter_object =
			this.find_child_object( _root_object, PATH_BUTTON_TAB + PATH_FILTER );
		RectTransform rt_filter = filter_object.GetComponent<RectTransform>();
		rt_filter.sizeDelta = this.tab_button_size;

		GameObject text_object =
			this.find_child_object(_root_object, PATH_BUTTON_TAB + PATH_TEXT);
		this.text_tab_button = text_object.GetComponent<Text>();

		this.tab_button =
			GameObjectExtention.GetComponentWithAdd<CommonButton>( tab_object );
		// キャプションに登録.
		this.item_detail.AddTabButton(
			this.tab_button,
			this.callback_tab_event
			);


		// レシピ
		GameObject obj_recipe = this.find_child_object( _root_object, PATH_RECIPE );
		// The Recipe child is wrapped in a RecipeObject. This object is always created, so later
		// code dereferences it freely.
		this.recipe_object = new RecipeObject( obj_recipe );

		// 必要フェンリルクレジット.
		this.gobj_need_fc_root = this.find_child_object( _root_object, PATH_NEED_FC_ROOT );

		GameObject gobj_fc = this.find_child_object( _root_object, PATH_NEED_FC_TEXT );
		this.text_need_taldavex_credit = gobj_fc.GetComponent<Text>();

		GameObject gobj_fc_label = this.find_child_object( _root_object, PATH_NEED_FC_LABEL );
		Text text_fc_label = gobj_fc_label.GetComponent<Text>();

		// メニュー一覧のテキスト情報を取得して、フェンリルクレジット.
		text_fc_label.text =
			TextDataManager.Instance.GetMenuTextData(
				WordsAndText.MenuTextID.MoneyCost
			);
		// 成功確率.
		this.root_success_rate =
			this.find_child_object( _root_object, PATH_ROOT_SUCCESS_RATE );

		GameObject child_success_rate_value =
			this.find_child_object( _root_object, PATH_TEXT_SUCCESS_RATE );
		// The success-rate value and label are optional. When absent, SetSuccessRate does nothing.
		if( null != child_success_rate_value ){
			this.text_success_rate = child_success_rate_value.GetComponent<Text>();
		}

		GameObject child_success_rate_label =
			this.find_child_object( _root_object, PATH_LABEL_SUCCESS_RATE );
		if( null != child_success_rate_label ){
			Text text_success_rate_label =
				child_success_rate_label.GetComponent<Text>();
			text_success_rate_label.text =
				TextDataManager.Instance.GetMenuTextData(
					WordsAndText.MenuTextID.SuccessRate
				);
		}

		// 強化先のリスト.
		this.gobj_target_grade_up =
			this.find_child_object( _root_object, PATH_TARGET_GRADE_UP );
		// Same lookup as the line above, so the local and the field refer to the same object.
		GameObject gobj_target_grade_up =
			this.find_child_object( _root_object, PATH_TARGET_GRADE_UP );

		this.target_list =
			new ItemSelect(
				gobj_target_grade_up,
				ArmsGradeUpDetail.SHOW_SCROLLBAR_BUTTON_COUNT_TARGET_LIST,
				ItemListType.ShopBuyMenu
				);

		// All sections start hidden. callback_tab_event chooses which to show once data arrives.
		if( null != this.recipe_object ){
			this.recipe_object.SetVisible( false );
		}
		if( null != this.gobj_target_grade_up ){
			this.gobj_target_grade_up.SetActive( false );
		}
		if( null != this.dismantle_list ){
			this.dismantle_list.SetVisible( false );
		}
		if( null != this.root_success_rate ){
			this.root_success_rate.SetActive( false );
		}
		if( null != this.gobj_need_fc_root ){
			this.gobj_need_fc_root.SetActive( false );
		}

		// The tab button is shown only for ForgeDefault. The listed types hide it, and any other
		// show type leaves its active state unchanged.
		switch( _detail_type ){
		case ItemDetailShowType.ForgeDefault:
			this.tab_button.gameObject.SetActive( true );
			break;
		case ItemDetailShowType.None:
		case ItemDetailShowType.ItemMenu:
		case ItemDetailShowType.EquipMenu:
		case ItemDetailShowType.EquipChange:
		case ItemDetailShowType.GarageMenu:
		case ItemDetailShowType.ShopMenuBuy:
		case ItemDetailShowType.ShopMenuSell:
			this.tab_button.gameObject.SetActive( false );
			break;
		}
	}

	//--------------------------------------------------

	/// <summary>
	/// オブジェクトを探します.
	/// </summary>
	/// <returns>見つけたゲームオブジェクト.</returns>
	/// <param name="_parent">親オブジェクト.</param>
	/// <param name="_path">検索したい絶対パス.</param>
	private GameObject find_child_object( GameObject _parent, string _path )
	{
		// Returns null for a null parent or when no child matches the path.
		if( null == _parent  ){
			return null;
		}
		Transform child = _parent.transform.FindChild( _path );
		if( null == child ){
			return null;
		}

		return
			child.gameObject;
	}

	/// <summary>
	/// タブボタンの名前を設定.
	/// </summary>
	/// <param name="_tab_button_name">タブボタンの名前.</param>
	public void SetTabButtonName( string _tab_button_name )
	{
		// Does nothing before Initalize, or when the tab text was not found.
		if( null == this.text_tab_button ){
			return;
		}

		this.text_tab_button.text = _tab_button_name;
	}
	/// <summary>
	/// アイテム配列のリスト設定.
	/// </summary>
	/// <param name="_array_param">アイテム配列リスト.</param>
	/// <param name="_move_top">スクロールバーの位置を一番上に移動させたいとき.</param>
	/// <param name="_enable_id_sort">id順に並びたいならtrue.</param>
	public void SetItemList(
		InventoryItemParameter[] _array_param,
		bool _move_top,
		bool _enable_id_sort
	)
	{
		// The list is filled first, and then visibility is recomputed for the current tab, so a
		// hidden list stays hidden when not selected.
		this.target_list.SetItemList( _array_param, _move_top, _enable_id_sort );
		this.callback_tab_event( this.item_detail.selectTab );

	}

	//! レシピの設定.
	public void SetRecipe( RecipeMaterial[] _array_material, int[] _has_amount )
	{
		// Material data goes to the recipe view, and then visibility is refreshed for the current
		// tab.
		this.recipe_object.SetRecipe( _array_material, _has_amount );
		this.callback_tab_event( this.item_detail.selectTab );

	}

	// 成功確率の設定.
	public void SetSuccessRate( float _success_rate )
	{
		// Returns early when the success-rate value text was not found, leaving the old text and
		// colour.
		if( null == this.text_success_rate ){
			return;
		}

		// The rate is floored to a whole percentage. For example, 0.755 gives 75, shown as 75
		// followed by the percent symbol and coloured color_good because 75 > 60.
		int int_rate = Mathf.FloorToInt( _success_rate * 100 );
		string str_text_rate =
			string.Format(
				"{0}{1}",
				int_rate,
				TextDataManager.Instance.GetSymbolText(
					WordsAndText.SymbolTextID.Percent
					)
				);
		Color color_rate = get_success_rate_color( int_rate );

		this.text_success_rate.text = str_text_rate;
		this.text_success_rate.color = color_rate;
	}

	// 確率に応じた表示色を返す.
	private static Color get_success_rate_color( int _rate )
	{
		// The tests go from the highest band down, so the first threshold exceeded wins. For
		// example, 81 gives very good, 45 gives normal, and 20 or below gives very bad.
		if( _rate > ArmsGradeUpDetail.RATE_VERY_GOOD ){
			return color_very_good;
		}
		if( _rate > ArmsGradeUpDetail.RATE_GOOD ){
			return color_good;
		}
		if( _rate > ArmsGradeUpDetail.RATE_NORMAL ){
			return color_normal;
		}
		if( _rate > ArmsGradeUpDetail.RATE_BAD ){
			return color_bad;
		}
		return color_very_bad;
	}

	//! フェンリルクレジットの表示.
	public void SetFenfirCredit( int _need_taldavex_credit, ArmsGradeUpDetail.ColorType _color_type )
	{

		// カンマ区切りでセットする.
		this.text_need_taldavex_credit.text = _need_taldavex_credit.ToString( "#,0" );

		Color set_color;

		// The text is formatted with "#,0", so 12345 becomes "12,345" using the culture's group
		// separator. An unknown ColorType returns after the text is set, which keeps the previous
		// colour.
		switch( _color_type ){
		case ArmsGradeUpDetail.ColorType.RightYellow:
			set_color = this.color_right_yellow;
			break;
		case ArmsGradeUpDetail.ColorType.Red:
			set_color = this.color_red;
			break;
		default:
			return;
		}

		this.text_need_taldavex_credit.color = set_color;
	}

	/// <summary>
	/// Forwards to the target list, so it needs Initalize to have run.
	/// </summary>
	public void UpdateBlinkAlphaText()
	{
		this.target_list.UpdateBlinkAlphaText();
	}

	//! 詳細の種類を指定.
	public void SetDetailType( DetailType _detail_type )
	{

		// Only stores the type. It takes effect on the next callback_tab_event, from a tab press,
		// SetItemList or SetRecipe.
		this.detail_type = _detail_type;
	}

	/// <summary>
	/// アームズ用タブのアクション.
	/// </summary>
	/// <param name="_detail_arms_type">種類.</param>
	private void callback_tab_event( ItemDetailTab.DetailArmsType _detail_arms_type )
	{
		// For the None tab, detail_type chooses the section. TargetList shows the list; Recipe
		// shows the recipe, success rate and cost; Dismantle shows the dismantle list and cost.
		// None hides everything.
		switch( _detail_arms_type ){
		case ItemDetailTab.DetailArmsType.None:
			switch( this.detail_type ){
			case ArmsGradeUpDetail.DetailType.None:
				this.recipe_object.SetVisible( false );
				// Unlike the optional sections, the recipe view and target list are used without
				// null checks.
				this.gobj_target_grade_up.SetActive( false );
				if( null != this.dismantle_list ){
					this.dismantle_list.SetVisible( false );
				}
				if( null != this.root_success_rate ){
					this.root_success_rate.SetActive( false );
				}
				if( null != this.gobj_need_fc_root ){
					this.gobj_need_fc_root.SetActive( false );
				}
				break;
			case ArmsGradeUpDetail.DetailType.TargetList:
				this.recipe_object.SetVisible( false );
				this.gobj_target_grade_up.SetActive( true );
				if( null != this.dismantle_list ){
					this.dismantle_list.SetVisible( false );
				}
				if( null != this.root_success_rate ){
					this.root_success_rate.SetActive( false );
				}
				if( null != this.gobj_need_fc_root ){
					this.gobj_need_fc_root.SetActive( false );
				}
				break;
			case ArmsGradeUpDetail.DetailType.Recipe:
				this.recipe_object.SetVisible( true );
				this.gobj_target_grade_up.SetActive( false );
				if( null != this.dismantle_list ){
					this.dismantle_list.SetVisible( false );
				}
				if( null != this.root_success_rate ){
					this.root_success_rate.SetActive( true );
				}
				if( null != this.gobj_need_fc_root ){
					this.gobj_need_fc_root.SetActive( true );
				}
				break;
			case ArmsGradeUpDetail.DetailType.Dismantle:
				this.recipe_object.SetVisible( false );
				this.gobj_target_grade_up.SetActive( false );
				if( null != this.dismantle_list ){
					this.dismantle_list.SetVisible( true );
				}
				if( null != this.root_success_rate ){
					this.root_success_rate.SetActive( false );
				}
				if( null != this.gobj_need_fc_root ){
					this.gobj_need_fc_root.SetActive( true );
				}
				break;
			}
			break;
		// The Status and Skill tabs hide every section of this panel.
		case ItemDetailTab.DetailArmsType.Status:
		case ItemDetailTab.DetailArmsType.Skill:
			this.recipe_object.SetVisible( false );
			this.gobj_target_grade_up.SetActive( false );
			if( null != this.dismantle_list ){
				this.dismantle_list.SetVisible( false );
			}
			if( null != this.root_success_rate ){
				this.root_success_rate.SetActive( false );
			}
			if( null != this.gobj_need_fc_root ){
				this.gobj_need_fc_root.SetActive( false );
			}
			break;
		}
	}
	/// <summary>
	/// 詳細を設定.
	/// </summary>
	public void SetDetail(
		InventoryItemParameter _param,
		InventoryItemParameter _compare_param = null
	)
	{

		// _compare_param defaults to null and is passed through unchanged to the item detail
		// window.
		this.item_detail.SetDetail( _param, _compare_param );
	}
	/// <summary>
	/// アイテム詳細の親を設定.
	/// </summary>
	public void SetParentAndSiblingIndex(
		Transform _target_parent,
		int _sibling_index
		)
	{
		// Moves the item detail window, which was instantiated without a parent, under the given
		// transform at the given sibling index.
		this.item_detail.SetParentAndSiblingIndex(
			_target_parent,
			_sibling_index
			);
	}
	/// <summary>
	/// ロックアクションのセット.
	/// </summary>
	public void SetCallbackLock( DetailCaption.CallbackLockEvent _callback )
	{
		this.item_detail.SetCallbackLock( _callback );
	}
	/// <summary>
	/// ロックの可視設定.
	/// </summary>
	public void SetVisibleLock( bool _visible )
	{
		this.item_detail.SetVisibleLock( _visible );
	}
	/// <summary>
	/// アームズアビリティの選択を押した時に実行する処理を設定.
	/// </summary>
	public void SetCallbackArmsSkill(
		 System.Action _selecta_action,
		 System.Action _close_action
		 )
	{
		// Both callbacks are handed to the item detail window, which decides when to run them.
		this.item_detail.SetCallbackArmsSkill(
			_selecta_action,
			_close_action
			);
	}
	/// <summary>
	/// アームズアビリティのエディットウィンドウの親を設定.
	/// </summary>
	public void SetArmsSkillWindowHierarchy( Transform _parent )
	{
		this.item_detail.SetArmsSkillWindowHierarchy( _parent );

	}
	/// <summary>
	/// ボタンの有効無効設定.
	/// </summary>
	public void SetButtonEnable( bool _enable )
	{
		this.item_detail.SetButtonEnable( _enable );
	}
	/// <summary>
	/// アームズスキルの上書きを伝える.
	/// </summary>
	public void OverwriteArmsSkill( EquipSkill[] _array_skill )
	{
		this.item_detail.OverwriteArmsSkill( _array_skill );
	}

	//! 分解結果のセット.
	public void SetDismantleResult( InventoryItemParameter[] _a_dismantle )
	{

	    // 分解結果のリストに渡す.
	    this.dismantle_list.SetResultItem( _a_dismantle );

	}

}
