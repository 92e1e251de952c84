/*
 * A pop-up that picks which item category a list shows. The constructor finds the caption text,
 * radio buttons, close button, background and equipment group under the given root, maps the
 * button names "ItemCategoryButton_0", "ItemCategoryButton_1" and so on to category values, and
 * labels each button. Show stores the current category as a baseline, preselects that category's
 * button and takes window focus. Picking a button, pressing close or pressing escape all lead to
 * hide. Hide fires the change callback only when the category differs from the baseline, then
 * fires the close callback and releases focus. ConvertCategoryType separately maps an item master
 * id to one of these categories.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registered with WindowFocusManager while open, which uses Priority and IsEnableControll to route
/// input and OnEscape to close.
/// </summary>
public class ItemCategory : IWindow {
	private PopUpWindow popup_window;

	/// <summary>
	/// Receives the newly chosen category and a flag; hide always passes true for the flag.
	/// </summary>
	public delegate void CallbackChangeEvent( ItemCategoryType _category_type, bool _move_top );
	public delegate void CallbackCloseEvent();

	private const string PATH_CAPTION = "Caption";

	private const string PATH_RADIO_BUTTON = "RadioButton";

	private const string PATH_TEXT = "text";

	/// <summary>
	/// Starts with a slash because it is appended directly to PATH_CAPTION, giving
	/// "Caption/ItemCategoryClose".
	/// </summary>
	private const string PATH_CLOSE = "/ItemCategoryClose";

	/// <summary>
	/// Prefix plus a category index forms each button name, used both as a dictionary key and to
	/// find the button under the radio group.
	/// </summary>
	private const string NAME_CATEGORY_BUTTON = "ItemCategoryButton_";

	private const string PATH_BG = "bg";

	/// <summary>
	/// The button group that Item mode hides and All mode shows.
	/// </summary>
	private const string PATH_EQUIP_ROOT = "RadioButton/Category_2";

	/// <summary>
	/// Height given to both the root and the background in All mode; Item mode uses BG_HEIGHT_ITEM
	/// instead.
	/// </summary>
	private const float BG_HEIGHT_ALL = 790.0f;

	private const float BG_HEIGHT_ITEM = 510.0f;

	public enum ShowCategoryType
	{
		All,
		Item,
	};
	
	private RectTransform transform_root = null;

	private RadioCommonButton radio_button = null;

	private CommonButton close_button = null;

	/// <summary>
	/// Category at the moment the pop-up opened; hide compares against it to decide whether
	/// anything changed.
	/// </summary>
	private ItemCategoryType prev_category_type = ItemCategoryType.All;

	private CallbackChangeEvent callback_change_event = null;
	private CallbackCloseEvent callback_close_event = null;

	/// <summary>
	/// With ItemCategoryType.Max equal to N, the keys are "ItemCategoryButton_0" through
	/// "ItemCategoryButton_" + (N-1), each mapped to the category cast from its index.
	/// </summary>
	private Dictionary< string, ItemCategoryType > dic_category = new Dictionary< string, ItemCategoryType >();

	private RectTransform transform_bg = null;

	private GameObject gobj_equip_root = null;

	public ItemCategory( GameObject _gobj_category_root )
	{
		// A null root stops construction here, before any child lookup or dictionary fill.
		if( null == _gobj_category_root )
			return;

		popup_window = _gobj_category_root.GetComponentWithAdd< PopUpWindow >();

		// 拡張時の位置計算に使用.
		transform_root = _gobj_category_root.GetComponent< RectTransform >();

		// テキスト初期化.
		GameObject text = find_child_object( PATH_CAPTION + "/" + PATH_TEXT );
		// The caption text must exist under the root, because its lookup result is used without a
		// null check.
		Text text_component = text.GetComponent< Text >();
		text_component.text = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.LabelCategoryChange );

		// 辞書のカテゴリ初期化.
		for( int i = 0; i < (int)ItemCategoryType.Max; i++ )
		{
			dic_category.Add( NAME_CATEGORY_BUTTON + i.ToString(), (ItemCategoryType)i );
		}

		// ラジオボタン取得.
		{
			GameObject gobj = find_child_object( PATH_RADIO_BUTTON );
			radio_button = gobj.GetComponent<RadioCommonButton>();
			radio_button.SetResponce( new RadioCommonButton.CallbackButtonEvent( callback_button_select ) );
		}

		// 閉じるボタン取得.
		{
			GameObject gobj = find_child_object( PATH_CAPTION + PATH_CLOSE );
			close_button = gobj.GetComponent< CommonButton >();
		}

		// 背景の取得.
		{
			GameObject gobj = find_child_object( PATH_BG );
			transform_bg = gobj.GetComponent< RectTransform >();

			// 高さをもつのをやめて、上部にだけ出現させる.
			transform_bg.pivot = new Vector2( 0.5f, 1.0f );
			// With the pivot at the top centre, a y offset of half the height keeps the top edge
			// where it was relative to the anchor. For example, a height of 600 gives y = 300.
			// Later height changes in show_settings then grow or shrink the background downward
			// only.
			transform_bg.anchoredPosition = new Vector2( 0.0f, transform_bg.sizeDelta.y * 0.5f );
		}

		// 装備ボタン.
		gobj_equip_root = find_child_object( PATH_EQUIP_ROOT );

		// ボタンに表記を付ける.
		init_button_setting();

		// Goes through the private setter; the public property is read-only outside the class.
		selectCategoryType = ItemCategoryType.All;
	}

	public ItemCategoryType selectCategoryType { get; private set; }
	/// <summary>
	/// Display name of the current selection, built by the same lookup that labels the buttons.
	/// </summary>
	public string selectCategoryName { get { return item_category_text( selectCategoryType ); } }

	private TextDataManager text_data_manager { get { return TextDataManager.Instance; } }

	private GameObject find_child_object( string _path_from_category_root )
	{
		// Paths are relative to the object that holds the PopUpWindow, which is the root passed to
		// the constructor. The method returns null when the path is not found.
		Transform transform = popup_window.gameObject.transform.Find( _path_from_category_root );
		if( null == transform )
			return null;

		return transform.gameObject;
	}

	public void Init()
	{
		// Puts the pop-up into its hidden starting state.
		popup_window.HideImmediately();
	}

	private void init_button_setting()
	{
		// カテゴリ名を見て、テキストを変更していく.
		for( int i = 0; i < (int)ItemCategoryType.Max; i++ )
		{
			// Uses the same names as the dictionary keys, so each label matches the category that
			// the button selects. A missing button or missing text child is skipped.
			GameObject button = radio_button.FindGameObject( NAME_CATEGORY_BUTTON + i );
			if( null == button )
				continue;
		
			Transform transform = button.transform.Find( PATH_TEXT );
			if( null == transform )
				continue;

			Text text = transform.GetComponent< Text >();
			text.text = item_category_text( (ItemCategoryType)i );
		}
	}

	private void callback_button_select( string _button_name )
	{
		// Presses that arrive while the pop-up is inactive in the hierarchy are ignored.
		if( false == popup_window.gameObject.activeInHierarchy )
			return;

		// Button names outside the dictionary do not change the selection.
		if( false == dic_category.ContainsKey( _button_name ) )
			return;
		
		selectCategoryType = dic_category[_button_name];

		// Selecting a category closes the pop-up at once; whether the change callback fires is
		// decided in hide.
		hide();
	}

	/// <summary>
	/// Either callback may be null; hide checks each before calling it.
	/// </summary>
	public void SetCallbackCategory( CallbackChangeEvent _callback_change, CallbackCloseEvent _callback_close )
	{
		this.callback_change_event = _callback_change;
		this.callback_close_event = _callback_close;
	}

	public void Show()
	{
		// Without an argument the full category list is shown.
		Show( ShowCategoryType.All );
	}

	private void show()
	{
		// Clears every button, then selects the first one whose category equals the current
		// selection. If no button matches, for example Invalid, none is selected.
		radio_button.DeselectImmediateAll();
		// The close button is bound to hide each time the pop-up opens.
		close_button.SetResponse( hide );

		// 選択後の表示が、その瞬間のカテゴリ.

		foreach( string key in dic_category.Keys)
		{
			if( dic_category[ key ] == selectCategoryType )
			{
				radio_button.SelectImmediate( key );
				break;
			}
		}

		// Must be taken before the user can pick, so that hide can compare against the category
		// shown at open time.
		prev_category_type = selectCategoryType;

		popup_window.Show();

		// Paired with CloseWindow at the end of hide.
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	public void Show( ShowCategoryType _type )
	{
		// Size and equipment visibility are applied before the pop-up appears.
		show_settings( _type );

		show();
	}

	// 見た目の変更.
	private void show_settings( ShowCategoryType _type )
	{
		// Only the height is replaced and the width is kept; the same size goes to both the root
		// and the background. For example, Item sets the height to 510 and hides the equipment
		// group, while an unlisted type returns without resizing.
		Vector2 size = transform_bg.sizeDelta;

		switch( _type )
		{
			case ShowCategoryType.All:
				size.y = BG_HEIGHT_ALL;
				gobj_equip_root.SetActive( true );
				break;
			case ShowCategoryType.Item:
				size.y = BG_HEIGHT_ITEM;
				gobj_equip_root.SetActive( false );
				break;
			default:
				return;
		}

		transform_root.sizeDelta = size;
		transform_bg.sizeDelta = size;
	}

	/// <summary>
	/// Changes the selection without firing any callback; the next show takes this value as its
	/// baseline.
	/// </summary>
	public void SetDefaultCategoryType( ItemCategoryType _type )
	{
		selectCategoryType = _type;
	}

	private void hide()
	{
		// Makes repeated calls from the close button, escape or a selection do nothing once the
		// pop-up is already hidden.
		if( false == popup_window.isShow )
		{
			return;
		}

		// For example, opened on Guns: picking Guns again fires no change callback, while picking
		// Blades calls it with (Blades, true).
		if( null != callback_change_event && prev_category_type != selectCategoryType )
		{
			// 呼び出し元のリクエスト更新を行う.
			// ほかのウィンドウをクリックされた時に呼び出せば、
			// View更新のリクエストビットを立てる時にまとめて次のフレームにしてくれる.

			callback_change_event( selectCategoryType, true );
		}

		close_button.SetResponse( hide );

		popup_window.Hide();

		// Runs on every close, whether or not the category changed.
		if( callback_close_event != null )
		{
			callback_close_event();
		}

		// The enter sound plays on every path that closes the pop-up.
		play_se_enter();

		// 背後の操作を開始させる.
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	// 各カテゴリのテキストを取得する.
	private string item_category_text( ItemCategoryType _category_type )
	{
		// Any type without a case, such as Invalid, yields an empty string.
		string ret = string.Empty;
		switch( _category_type )
		{
			case ItemCategoryType.All:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.All );
				break;
			case ItemCategoryType.Expendables:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Expendables );
				break;
			case ItemCategoryType.ForTurnMoney:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.ForTurnMoney );
				break;
			case ItemCategoryType.Tresures:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Tresures );
				break;
			case ItemCategoryType.Material:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Material );
				break;
			case ItemCategoryType.Blades:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Blades );
				break;
			case ItemCategoryType.Guns:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Guns );
				break;
			case ItemCategoryType.Shields:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Shields );
				break;
			case ItemCategoryType.Bullets:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Bullets );
				break;
			case ItemCategoryType.Upgrades:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Upgrades );
				break;
			case ItemCategoryType.Avatar:
				// The Avatar category is labelled with the Clothes text.
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Clothes );
				break;
			case ItemCategoryType.PredatorUnits:
				ret = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.PredatorUnits );
				break;
		}
		return ret;
	}

	/// <summary>
	/// Works in two steps: the master data gives the item type, and for Arms a second lookup gives
	/// the arms category. Trap, OrderTicket and EnchantScroll fold into Expendables, BOX folds into
	/// Tresures, and any other type returns Invalid.
	/// </summary>
	public static ItemCategoryType ConvertCategoryType( int _master_id )
	{
		Geo.Common.GameParameter.ItemType	item_type = Singleton<ItemMasterDataManager>.Instance.ConvertItemType( _master_id );

		ItemCategoryType category = ItemCategoryType.Invalid;

		switch( item_type )
		{
		case Geo.Common.GameParameter.ItemType.Expendables:
		case Geo.Common.GameParameter.ItemType.Trap:
		case Geo.Common.GameParameter.ItemType.OrderTicket:
		case Geo.Common.GameParameter.ItemType.EnchantScroll:
			category = ItemCategoryType.Expendables;
			break;

		case Geo.Common.GameParameter.ItemType.ForTurnMoney:
			category = ItemCategoryType.ForTurnMoney;
			break;

		case Geo.Common.GameParameter.ItemType.Tresures:
		case Geo.Common.GameParameter.ItemType.BOX:
			category = ItemCategoryType.Tresures;
			break;

		case Geo.Common.GameParameter.ItemType.Material:
			category = ItemCategoryType.Material;
			break;

		case Geo.Common.GameParameter.ItemType.Arms:
			category = convert_arms_category( Singleton<ItemMasterDataManager>.Instance.ConvertArmsCategory( _master_id ) );
			break;

		case Geo.Common.GameParameter.ItemType.Avatar:
			category = ItemCategoryType.Avatar;
			break;

		default :
			category = ItemCategoryType.Invalid;
			break;
		}

		return category;
	}

	/// <summary>
	/// Arms categories without a case stay Invalid.
	/// </summary>
	private static ItemCategoryType convert_arms_category( Geo.Common.GameParameter.ArmsCategory _category )
	{
		ItemCategoryType category = ItemCategoryType.Invalid;
		switch( _category )
		{
		case Geo.Common.GameParameter.ArmsCategory.Blades:
			category = ItemCategoryType.Blades;
			break;

		case Geo.Common.GameParameter.ArmsCategory.Guns:
			category = ItemCategoryType.Guns;
			break;

		case Geo.Common.GameParameter.ArmsCategory.Shields:
			category = ItemCategoryType.Shields;
			break;

		case Geo.Common.GameParameter.ArmsCategory.Bullets:
			category = ItemCategoryType.Bullets;
			break;

		case Geo.Common.GameParameter.ArmsCategory.Upgrades:
			category = ItemCategoryType.Upgrades;
			break;

		case Geo.Common.GameParameter.ArmsCategory.PredatorUnits:
			category = ItemCategoryType.PredatorUnits;
			break;

		default :
			break;
		}

		return category;
	}

	// Window interface <<

	public WindowPriority Priority {
		get { return WindowPriority.ItemCategory; }
	}

	public bool IsEnableControll {
		// Input is accepted only while the pop-up is shown.
		get { return popup_window.isShow; }
	}

	public void OnEscape()
	{
		// Escape takes the same path as the close button, including callbacks and the sound.
		hide();
	}

	// Window interface >>

	private void play_se_enter()
	{
		SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}
}
