/*
 * A prefab component that shows the details of one inventory item. Creation is asynchronous:
 * CreateObjectAndInstantiateReq loads the prefab, instantiates it and passes the component to a
 * callback along with a caller id. The caller then calls InitalizeCreated to wrap the serialized
 * attachments in section objects, and Init for the tab, before SetDetail. SetDetail dispatches on
 * item type, and for arms on arms category, to a filler that fills the caption, header,
 * information, status and skill sections and sets which ones are visible. Weapons follow the
 * current tab through visible_tab_change. The loading state is static, so only one creation
 * request runs at a time.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Geo.Common;

public class ItemDetail : MonoBehaviour {
	private const string PATH_PREFAB = "Prefabs/ItemDetails";

	/// <summary>
	/// The id passes through the load unchanged, so the caller can tell which request a created
	/// object belongs to.
	/// </summary>
	public delegate void CallbackCreatedObject( ItemDetail _item_detail, int _kickback_id );

	[ SerializeField ]
	private VerticalLayoutGroup vertical_layout = null;

	[ SerializeField ]
	private AttachDetailCaption attach_caption = null;

	[ SerializeField ]
	private AttachDetailHeader attach_header = null;
	
	[ SerializeField ]
	private AttachDetailArmsStatus attach_arms_status = null;

	[ SerializeField ]
	private AttachDetailArmsSkill attach_arms_skill = null;
	
	[ SerializeField ]
	private AttachDetailInformation attach_information = null;

	[ SerializeField ]
	private AttachItemDetailTab attach_tab = null;

	/// <summary>
	/// Stored by SetDetail so that the fillers and ItemDetailArms can read the item and the item it
	/// is compared against.
	/// </summary>
	private InventoryItemParameter parameter = null;
	private InventoryItemParameter compare_parameter = null;

	private DetailCaption		caption = null;
	private DetailHeader		header = null;
	private DetailArmsStatus	arms_status = null;
	private DetailArmsSkill		arms_skill = null;
	private DetailInformation	information = null;
	private ItemDetailTab		tab = null;

	private ItemDetailArms		detail_arms = null;

	/// <summary>
	/// Fixed by InitalizeCreated and passed to every section wrapper.
	/// </summary>
	private ItemDetailShowType	show_type = ItemDetailShowType.None;

	/// <summary>
	/// Shared by all instances; set while a prefab load is pending.
	/// </summary>
	private static bool				is_loading = false;
	private static CallbackCreatedObject	callback_created = null;		//生成完了時に呼び出す関数.

	/// <summary>
	/// Valid only after InitalizeCreated has created the tab.
	/// </summary>
	public ItemDetailTab.DetailArmsType selectTab { get { return tab.detailArmsType; } }

	/// <summary>
	/// Used for the cost value when the projected slot cost exceeds the player's maximum.
	/// </summary>
	private static readonly Color COST_OVER_COLOR = new Color32( 255, 40, 40, 255 );
	
	public static void CreateObjectAndInstantiateReq( CallbackCreatedObject _callback_created, int _kickback_id )
	{
		// A second request during a pending load returns without loading, and its callback is
		// never stored or called.
		if( is_loading )
			return;
	
		is_loading = true;

		ResourceManager.Instance.LoadResourceAsync< GameObject >
			( PATH_PREFAB, _kickback_id, load_object_callback, ResourceManager.ResourceLocation.Auto );

		callback_created = _callback_created;

		return;
	}

	// オブジェクト読み込み完了時のコールバック.

	private static void load_object_callback( ResourceHolder _load_object, int _kickback_id )
	{
		// NGチェック.
		GameObject gobj = ResourceHolder.GetResource< GameObject >( _load_object );
		// If loading fails, is_loading is cleared so a later create request can load again.
		if( null == gobj )
		{
			is_loading = false;
			return;
		}

		// The created object is handed over before the flag clears.
		init_load_finish( gobj, _kickback_id );
		is_loading = false;
	}

	// 読み込み終了時の初回設定.
	// Instantiateした後、返す前の状態.

	private static void init_load_finish( GameObject _load_object, int _kickback_id )
	{
		// Instantiate.
		GameObject instantiate_object = (GameObject)GameObject.Instantiate( _load_object );

		// ItemDetail取得.
		ItemDetail item_detail = instantiate_object.GetComponent< ItemDetail >();

		// Uses the static callback from the latest accepted request. The component is not yet
		// initialized; the receiver must call InitalizeCreated.
		callback_created( item_detail, _kickback_id );
	}

	// Create後、呼び出し側からの初期化処理.
	public void InitalizeCreated( ItemDetailShowType _show_type )
	{
		// Must be set before the wrappers are built, because each one receives it.
		show_type = _show_type;

		initalize_created();
	}

	// Create後処理.
	private void initalize_created()
	{
		caption = new DetailCaption( attach_caption, show_type );
		header = new DetailHeader( attach_header, show_type );
		arms_status = new DetailArmsStatus( attach_arms_status, show_type );
		arms_skill = new DetailArmsSkill( attach_arms_skill, show_type );
		information = new DetailInformation( attach_information, show_type );
		// The tab is given visible_tab_change, so switching tabs redraws the sections.
		tab = new ItemDetailTab( attach_tab, show_type, visible_tab_change );

		detail_arms = new ItemDetailArms();

		// Only EquipChange tightens the spacing to 6; other types keep the prefab value.
		set_layout();
	}

	private void set_layout()
	{
		switch( show_type )
		{
		case ItemDetailShowType.EquipChange:

			// 隙間を調整.
			vertical_layout.spacing = 6;
			break;
		default : break;
		}
	}

	private TextDataManager text_data_manager { get { return TextDataManager.Instance; } }

	// 自身の親子設定.

	public void SetParentAndSiblingIndex( Transform _target_parent, int _sibling_index )
	{
		// 自身のRect.
		RectTransform rect_myself = gameObject.GetComponent< RectTransform >();

		// 親子設定.
		transform.SetParent( _target_parent, false );
		// Reparenting with worldPositionStays false keeps local values, and the anchored position
		// is then overwritten explicitly.
		transform.SetSiblingIndex( _sibling_index );

		// 親の位置に上書き.
		rect_myself.anchoredPosition = UIManager.AnchorPosition( AnchorHoriz.Center, AnchorVert.Center );

		// 各伸縮処理.
		RectTransform rect_parent = _target_parent.GetComponent< RectTransform >();
		// Only the height follows the parent and the width is kept. For example, a 400×300 detail
		// under a parent 900 high becomes 400×900.
		if( null != rect_parent )
		{
			// サイズ取得.
			Vector2 size = rect_myself.sizeDelta;

			// 高さを親に合わせる.
			size.y = rect_parent.sizeDelta.y;

			// 自分のサイズ変更.
			rect_myself.sizeDelta = size;
		}
	}

	// 最初の初期化.
	public void Init()
	{
		// Requires the tab created by InitalizeCreated.
		tab.Initalize();
	}

	private void callback_arms_skill_event()
	{
	}

	// InventoryItemParameter _pとPlayerItemParameterのどっちか.
	public void SetDetail( InventoryItemParameter _param, InventoryItemParameter _compare_param = null )
	{
		// A null parameter hides every section and the skill window, and keeps the previously
		// stored parameters.
		if( null == _param )
		{
			// 入力なしは消す.
			set_null_data();
			return;
		}

		// 変更前の情報を取っておく.
		parameter = _param;
		compare_parameter = _compare_param;

		// 情報は全表示など共通して持つかもしれないのでリセット.
		header.ClearHeader();

		// The header is cleared first so entries from the previous item do not remain.
		switch( parameter.itemType )
		{
			// アイテム.
			case GameParameter.ItemType.Expendables:		// スタックアイテム.
			case GameParameter.ItemType.Trap:	// 見積り可能アイテム.
			case GameParameter.ItemType.OrderTicket:			// キーアイテム.
			case GameParameter.ItemType.ForTurnMoney:				// 所持金増加アイテム.
			case GameParameter.ItemType.Tresures:			// お宝アイテム.
			case GameParameter.ItemType.Material:			// 素材.
			case GameParameter.ItemType.BOX:		// オラクルの欠片.
			case GameParameter.ItemType.EnchantScroll:		// 捕食ユニット.

				// All non-equipment types share one layout: caption, header and text, with no
				// status, skill or tab.
				set_item_data();
				break;

			case GameParameter.ItemType.Arms:				// ウェポン.
				// Weapons are split further by their arms category from the master data.
				set_detail_arms( Singleton< ItemMasterDataManager >.Instance.ConvertArmsCategory( _param.masterID ) );
				break;

			case GameParameter.ItemType.Avatar:			// アバター.
				set_avatar_data();
                break;
            // Types without a case keep whatever the previous item left visible; only the header
            // is cleared.
            default : break;
		}
	}

	// 武装数値表示.
	private void set_detail_arms( GameParameter.ArmsCategory _arms_category )
	{
		// Blades, Guns and Shields share the tabbed layout; Bullets, Upgrades and PredatorUnits
		// each have their own. Any other category draws nothing new.
		switch( _arms_category )
		{
			// 近接武器.
			case GameParameter.ArmsCategory.Blades:
			case GameParameter.ArmsCategory.Guns:
			case GameParameter.ArmsCategory.Shields:
				set_arms_data();
				break;
							
			case GameParameter.ArmsCategory.Bullets:
				set_bullet_data();
				break;
			case GameParameter.ArmsCategory.Upgrades:
				set_upgrade_data();
				break;
			case GameParameter.ArmsCategory.PredatorUnits:
				set_predator_units_data();
				break;
		}
	}

	private void set_null_data()
	{
		// The tab bar is hidden as well, unlike the None tab case in visible_tab_change.
		caption.SetVisible( false );
		header.SetVisible( false );
		arms_status.SetVisible( false );
		arms_skill.SetVisible( false );
		information.SetVisible( false );
		tab.SetVisible( false );

		arms_skill.HideImmediateSkillWindow();
	}

	private void set_item_data()
	{
		// 表面.
		caption.SetCaption( parameter.Name, parameter.iconParam, parameter );

		// ヘッダー.
		switch( show_type )
		{
		// The shop purchase view gets a shop header; every other view gets the standard item
		// header.
		case ItemDetailShowType.ShopMenuBuy:
			DetailHeader.SetHeaderShop( header, parameter );
			break;
		default :
			DetailHeader.SetHeaderItem( header, parameter );
			break;
		}

		// 説明文.
		information.SetText( parameter.Infomation, DetailInformation.PosType.Header );
		information.SetVisible( true );

		// 装備武器.
		arms_status.SetVisible( false );

		// 装備スキル.
		arms_skill.SetVisible( false );

		// タブ.
		tab.SetVisible( false );
	}

	// タブ切り替え時の表示切替処理.
	// タブ切り替え時のタブのボタンとは別.
	// タブの切り替え時は、厳密にはフォーカスなので表示に直結しないため.
	// DetailTabのタブ選択UIの方はタブ切替のタイミングで以下のメソッドを呼んで表示を切り替える必要がある.
	public void visible_tab_change( ItemDetailTab.DetailArmsType _type )
	{
		// In every case the tab bar stays visible and the caption is untouched. Status shows stats
		// and text, Skill shows skills only, and None hides the content sections.
		switch( _type )
		{
		case ItemDetailTab.DetailArmsType.Status:
			// 装備ステータスのみ表示.
			header.SetVisible( true );
			arms_status.SetVisible( true );
			arms_skill.SetVisible( false );
			information.SetVisible( true );
			tab.SetVisible( true );
			break;
		case ItemDetailTab.DetailArmsType.Skill:
			// 装備スキルのみ表示.
			header.SetVisible( true );
			arms_status.SetVisible( false );
			arms_skill.SetVisible( true );
			information.SetVisible( false );
			tab.SetVisible( true );
			break;

		case ItemDetailTab.DetailArmsType.None:
			// 全部非表示.
			header.SetVisible( false );
			arms_status.SetVisible( false );
			arms_skill.SetVisible( false );
			information.SetVisible( false );
			tab.SetVisible( true );
			break;
		}
	}

	// 近接武器表示処理.
	private void set_arms_data()
	{
		// ItemDetailArms fills every section from the stored parameters. Visibility then follows
		// the tab currently chosen, so the next weapon opens on the same tab.
		detail_arms.SetParametar( parameter, compare_parameter );
		detail_arms.SetCaption( caption );
		detail_arms.SetHeader( header );
		detail_arms.SetArmsStatus( arms_status );
		detail_arms.SetArmsSkill( arms_skill );
		detail_arms.SetInfomation( information );

		visible_tab_change( tab.detailArmsType );
	}

	private void set_bullet_data()
	{
		// 表面.
		caption.SetCaption( parameter.Name, parameter.iconParam, parameter );

		// ヘッダー.
		string colon = text_data_manager.GetSymbolText( WordsAndText.SymbolTextID.Colon );

		// Falls back to 0 when the master or projectile data is missing.
		int use_op = 0;
		if( parameter != null && parameter.masterData != null && parameter.masterData.EditProjectileMaster != null )
		{
			use_op = parameter.masterData.EditProjectileMaster.UseOP;
		}

		// The left entry reads the Guns label and colon with the arms form as its value; the right
		// entry shows the OP value.
		header.SetHeader
		(
			DetailHeader.Anchor.TopLeft,
			text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Guns ) + colon,
			text_data_manager.GetArmsFormCategoryText( parameter.masterData.ArmsFormCategory ),
			Color.white
		);
		header.SetHeader
		(
			DetailHeader.Anchor.TopRight,
			text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.OraclePoint ) + colon,
			use_op.ToString(),
			Color.white
		);

		// 武装ステータス.
		arms_status.SetArmsStatus( parameter, compare_parameter );

		// 説明文.
		arms_status.SetVisible( true );
		// The text is positioned for the status section, which is shown just above.
		information.SetText( parameter.Infomation, DetailInformation.PosType.ArmsStatus );
		information.SetVisible( true );

		// 武装スキル.
		arms_skill.SetVisible( false );

		// タブ.
		tab.SetVisible( false );
	}

	private void set_upgrade_data()
	{
		// 表面.
		caption.SetCaption( parameter.Name, parameter.iconParam, parameter );

		// ヘッダー.
		string colon = Singleton< TextDataManager >.Instance.GetSymbolText( WordsAndText.SymbolTextID.Colon );

		header.SetHeader
		(
			DetailHeader.Anchor.TopLeft,
			string.Empty,
			text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.Upgrades ),
			Color.white
		);

		string cost_str = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.NeedCost ) + colon;
		string cost_value_str = parameter.masterData.SlotCost.ToString();
		// The maximum depends on the player's current level, cast to short.
		int max_cost = Geo.Common.Player.StatusCalculator.CalcMaxUpgradesCost( ( short )PlayerStatusManager.Instance.currentLevel );
		int use_cost = parameter.masterData.SlotCost;

		// 比較対象が存在する.
		if( compare_parameter != null )
		{
			// 選択中と同じアイテムの時にコスト再計算.
			bool exist = GameManager.Instance.playerEquipItemCollection.IsSameItemExist( parameter.uniqueID );
			// With a compared item, and when this item is not already equipped, the projected cost
			// is the current equipped total minus the compared item's cost plus this item's cost.
			// For example, total 20, compared 5 and this 8 give 23, shown in red if the maximum is
			// 22. Otherwise the projected cost is just this item's own cost.
			if( ! exist )
			{
				int compaire_use_cost = compare_parameter.masterData.SlotCost;
				use_cost = GameManager.Instance.playerEquipItemCollection.CalcUseUpgradesSlotCost() - compaire_use_cost + parameter.masterData.SlotCost;
			}
		}
		// Only the colour reflects the projection; the value shown is always this item's own slot
		// cost.
		Color cost_value_color = ( use_cost > max_cost ) ? COST_OVER_COLOR : Color.white;

		header.SetHeader
		(
			DetailHeader.Anchor.TopRight,
			cost_str,
			cost_value_str,
			cost_value_color
		);
		// The rank is shown as its integer value in the rank's colour.
		header.SetHeader
		(
			DetailHeader.Anchor.BottomLeft,
			text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.ItemRank ) + text_data_manager.GetSymbolText( WordsAndText.SymbolTextID.Colon ),
			( ( int )parameter.itemRank ).ToString(),
			ItemRankColor.GetColor( parameter.itemRank )
		);

		// 説明文.
		information.SetText( parameter.Infomation, DetailInformation.PosType.ArmsStatus );
		information.SetVisible( true );

		// 武装スキル.	pp筆のスキルが表示される.
		arms_skill.SetArmsSkill( parameter );
		arms_skill.SetVisible( true );

		// タブ.
		tab.SetVisible( false );

		// from ver3.4 ステータスの数値は表示しない.
		// 他のタイプで非表示を宣言しておこうとした時に、攻撃力が見えたりを防ぐ.
		// この時のof値の計算が攻撃力を出しているのと同じメソッドで代用しているため、これまで表示されていた.
		// また、new値は共有のmergeの関係上どうしようもないためここでクリアしておく.
		arms_status.SetArmsStatus( null, null );
	}

	// PP筆.
	private void set_predator_units_data()
	{
		// 表面.
		caption.SetCaption( parameter.Name, parameter.iconParam, parameter );

		// ヘッダー.
		string colon = Singleton< TextDataManager >.Instance.GetSymbolText( WordsAndText.SymbolTextID.Colon );

		// スロット制限タイプの表示.
		GameParameter.PredatorUnitsSlotLimitType slot_limit_type = parameter.masterData.PredatorUnitsSlotLimitType;
		// A slot limit type without a case leaves the label empty.
		string type_str = string.Empty;
		switch( slot_limit_type )
		{
			case GameParameter.PredatorUnitsSlotLimitType.None:	type_str = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.PredatorUnitsLimitTypeNone );	break;
			case GameParameter.PredatorUnitsSlotLimitType.Main:	type_str = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.PredatorUnitsLimitTypeMain );	break;
			case GameParameter.PredatorUnitsSlotLimitType.Sub:	type_str = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.PredatorUnitsLimitTypeSub );	break;
		}
		header.SetHeader
		(
			DetailHeader.Anchor.TopLeft,
			string.Empty,
			type_str,
			Color.white
		);

		// コスト.
		string cost_str = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.NeedCost ) + colon;
		string cost_value_str = parameter.masterData.SlotCost.ToString();
		// Same projection as set_upgrade_data, but it uses the predator unit maximum and equipped
		// total.
		int max_cost = Geo.Common.Player.StatusCalculator.CalcMaxPredatorUnitsCost( ( short )PlayerStatusManager.Instance.currentLevel );
		int use_cost = parameter.masterData.SlotCost;

		// 比較対象が存在する.
		if( compare_parameter != null )
		{
			// 選択中と同じアイテムの時にコスト再計算.
			bool exist = GameManager.Instance.playerEquipItemCollection.IsSameItemExist( parameter.uniqueID );
			if( ! exist )
			{
				int compaire_use_cost = compare_parameter.masterData.SlotCost;
				use_cost = GameManager.Instance.playerEquipItemCollection.CalcUsePredatorUnitsSlotCost() - compaire_use_cost + parameter.masterData.SlotCost;
			}
		}
		Color cost_value_color = ( use_cost > max_cost ) ? COST_OVER_COLOR : Color.white;

		header.SetHeader
		(
			DetailHeader.Anchor.TopRight,
			cost_str,
			cost_value_str,
			cost_value_color
		);

		// アイテムランク.
		header.SetHeader( DetailHeader.Anchor.BottomLeft, DetailHeader.CreateItemRankParameter( parameter.itemRank ) );

		// 説明文.
		information.SetText( parameter.Infomation, DetailInformation.PosType.ArmsSkill );
		information.SetVisible( true );

		// 武装スキル.	pp筆のスキルが表示される.
		arms_skill.SetArmsSkill( parameter );
		arms_skill.SetVisible( true );

		// タブ.
		tab.SetVisible( false );

		// from ver3.4 ステータスの数値は表示しない.
		arms_status.SetArmsStatus( null, null );
	}

	// 衣装表示.
	private void set_avatar_data()
	{
		// 表面.
		caption.SetCaption( parameter.Name, parameter.iconParam, parameter );

		// ヘッダー.
		header.SetHeader( DetailHeader.Anchor.TopLeft, DetailHeader.CreateItemRankParameter( parameter.itemRank ) );
		// Avatars show rank and target gender in place of cost.
		header.SetHeader( DetailHeader.Anchor.TopRight, DetailHeader.CreateGenderParameter( parameter.masterData.TargetGender ) );

		// 説明文.
		information.SetText( parameter.Infomation, DetailInformation.PosType.ArmsSkill );
		information.SetVisible( true );

		// 装備武器.
		// 一応、詳細はあるがパラメータはないので見づらいため閉じておく.
		arms_status.SetVisible( false );

		// Avatars use the skill section even though the status section stays hidden.
		arms_skill.SetArmsSkill( parameter );
		arms_skill.SetVisible( true );

		// タブ.
		tab.SetVisible( false );
	}

	// カテゴリによって、visibleの設定を切り替える.
	// ロックボタン.
	public void SetCallbackLock( DetailCaption.CallbackLockEvent _callback )
	{
		// Lock callbacks and visibility pass straight to the caption, which must already exist.
		caption.SetCallbackLock( _callback );
	}

	public void SetVisibleLock( bool _visible )
	{
		caption.SetVisibleLock( _visible );
	}

	// 装備スキルウィンドウ.
	public void SetCallbackArmsSkill( System.Action _select_action, System.Action _close_action )
	{
		// Both actions are handled by the skill section.
		arms_skill.SetCallback( _select_action, _close_action );
	}
	public void SetArmsSkillWindowHierarchy( Transform _parent )
	{
		arms_skill.SetArmsSkillWindowHierarchy( _parent );
	}

	// ボタン押下時処理の有効化/無効化.
	public void SetButtonEnable( bool _enable )
	{
		// ロックボタン.
		caption.SetEnableLockButton( _enable );

		// ワザは状況により異なる.
		arms_skill.SetButtonEnable( _enable );

		// タブ切り替え.
		tab.SetButtonEnable( _enable );
	}

	// 継承スキル表示 on/off.
	public void SetInheritSkillVisible( bool _visible )
	{
		arms_skill.SetInheritSkillVisible( _visible );
	}

	// タブのボタンを追加.
	// red pointが必要なため.
	public void AddTabButton( CommonButton _button, ItemDetailTab.CallbackTabEvent _tab_event )
	{
		// An externally owned button is added to the tab bar together with an external handler for
		// tab events.
		tab.AddTabButton( _button );
		tab.SetExternalTabEvent( _tab_event );
	}

	// 装備スキル変更中に無理やり書き換える.
	public void OverwriteArmsSkill( EquipSkill[] _array_skill )
	{
		// Replaces the skills shown without changing the stored item parameters.
		arms_skill.OverwriteArmsSkill( _array_skill );
	}
}
