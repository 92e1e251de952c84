using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Geo.Common;
using WordsAndText;

/// <summary>
/// 素材一覧
/// </summary>
public class ForgeWindowItemAmount
{
	/// 素材一覧で一度に表示できる数
	private const int SHOW_SCROLL_ITEM_NUM = 4;


	private GameObject					root_object;
	private ItemReuseScroll				scroll;
	private ItemReuseScrollBar			scroll_bar;
	private Dictionary<string , ForgeWindowItemAmountItem>	dic_item		= new Dictionary<string, ForgeWindowItemAmountItem>();
	private List<InventoryItemParameter>					list_item_param = new List<InventoryItemParameter>();
	/// ===============================================================================================
	///
	/// パブリック
	/// 
	/// ===============================================================================================

	/// <summary>
	/// 素材一覧
	/// </summary>
	public ForgeWindowItemAmount( GameObject _root, ItemReuseScroll _scroll, ItemReuseScrollBar _scroll_bar )
	{
		root_object			= _root;
		scroll				= _scroll;
		scroll_bar			= _scroll_bar;

		// Maps each recycled row object by its name. The scroll callback finds the row to fill by
		// that name, so row names must be unique; a duplicate overwrites the earlier entry.
		foreach( var p in scroll.arrayItemObjects ) {
			ForgeWindowItemAmountItem	item	= p.GetComponent<ForgeWindowItemAmountItem>();
			dic_item[p.name]	= item;
		}
		scroll.RegisterEvent( new OnScrollUsedEvent( on_scroll_change_item ));
	}

	/// <summary>
	/// 表示切替
	/// </summary>
	public void SetActive( bool _is_active )
	{
		root_object.SetActive( _is_active );
	}

	/// <summary>
	/// 素材一覧にセットするデータ
	/// </summary>
	public void SetItemList( InventoryItemParameter[] _item_list )
	{
		list_item_param.Clear();
		// Null entries are skipped. The data index then counts only the non-null items, for
		// example [A, null, B] gives indices 0 and 1.
		for( int ii = 0; ii < _item_list.Length; ++ii ) {
			InventoryItemParameter	p	= _item_list[ ii ];
			if( p == null ) {
				continue;
			}
			list_item_param.Add( p );
		}

		// リストをセット
		scroll.SetDataSize( list_item_param.Count );
		// The size is set before Refresh so the rows are redrawn for the new count. Then the first
		// entry is selected, which also resets the selection when the list shrinks.
		scroll.Refresh();
		scroll.ForceDataSelect( 0 );

		// スクロールバー
		if( list_item_param.Count <= SHOW_SCROLL_ITEM_NUM ) {
			scroll_bar.SetVisible( false );
		}else{
			scroll_bar.SetVisible( true );
		}
	}

	// =============================================================

	/// <summary>
	/// 素材一覧のスクロールコールバック
	/// </summary>
	private void on_scroll_change_item( int _data_number, string _item_obj_name )
	{
		// The recycled scroll can ask for indices past the data, for example rows left over after
		// the list shrinks. Those rows are left as they were.
		if( list_item_param.Count <= _data_number ) {
			return;
		}

		ForgeWindowItemAmountItem	item;
		if( !dic_item.TryGetValue( _item_obj_name, out item ) ) {
			return;
		}

		InventoryItemParameter		param	= list_item_param[ _data_number ];
		item.ChangeIcon( param.iconParam );
		item.ChangeName( param.Name );
		item.ChangeValue( param.Amount.ToString() );
	}
}

/// <summary>
/// 素材一覧の単一アイテム
/// </summary>
public class ForgeWindowItemAmountItem : MonoBehaviour
{
	[SerializeField]
	private ItemIcon	itemIcon;
	[SerializeField]
	private Text		textName;
    [SerializeField]
    private Text        textValue;

	/// <summary>
	/// アイコンをセット
	/// </summary>
	public void ChangeIcon( ItemIconParam _param )
	{
		itemIcon.SetIcon( _param );
	}

	/// <summary>
	/// 名前をセット
	/// </summary>
	public void ChangeName( string _name )
	{
		textName.text	= _name;
	}

	/// <summary>
	/// 所持数
	/// </summary>
    public void ChangeValue(string _value)
    {
        textValue.text = _value;
    }
}

///
/// この複合画面をコントロールするのに必要な値は全てここに詰める
///
public class ForgeWindowParameter
{
	/// <summary>
	/// This is a public field, unlike the other members. It is set through SetMoneyCaption or
	/// directly.
	/// </summary>
	public string		textMoneyCaption;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_show_type">表示タイプ</param>
	public ForgeWindowParameter( ForgeWindow.ShowType _show_type )
	{
		showType	= _show_type;
	}

	/// <summary>
	/// 単体の神機特性
	/// </summary>
	public EquipSkill singleArmsSkill { get; private set; }

	/// <summary>
	/// 複数の神機特性
	/// </summary>
	public EquipSkill[] arrayArmsSkill { get; private set; }

	/// <summary>
	/// 素材一覧
	/// </summary>
	public InventoryItemParameter[] arrayInventoryParam { get; private set; }

	/// <summary>
	/// 表示タイプ
	/// </summary>
	public ForgeWindow.ShowType showType { get; private set; }

	/// <summary>
	/// 素材アイコンの詳細情報
	/// </summary>
	public ItemButtonData itemData { get; private set; }

	/// <summary>
	/// 上テキスト
	/// </summary>
	public string textTop { get; private set; }

	/// <summary>
	/// 中央テキスト
	/// </summary>
	public string textCenter { get; private set; }

	/// <summary>
	/// 下テキスト
	/// </summary>
	public string textBottom { get; private set; }

	/// <summary>
	/// 最終確認ウィンドウのパラメーター
	/// </summary>
	public CaptionAndButtonWindowParameter captionWindowParameter { get; private set; }

	/// <summary>
	/// 現在の仮想通貨
	/// </summary>
	public int currentVirtualMoney{ get; private set; }

	/// <summary>
	/// 使用する仮想通貨
	/// </summary>
	public int costVirtualMoney{ get; private set; }

	/// <summary>
	/// 通常の成功率
	/// </summary>
	public float baseRate { get; private set; }

	/// <summary>
	/// 大成功の成功率
	/// </summary>
	public float submitRate { get; private set; }

	/// <summary>
	/// 表示用の文字列にした基本成功率
	/// </summary>
	public string textBaseRate
	{
		get {
			// Rates are fractions. They are floored, not rounded, so 0.755 shows as "75" followed
			// by the Percent symbol.
			return string.Format( "{0}{1}"
							,Mathf.FloorToInt(baseRate * 100.0f)
							,Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Percent ) );

		}
	}

	/// <summary>
	/// 表示用の文字列にした大成功成功率
	/// </summary>
	public string textSubmitRate
	{
		get {
			return string.Format( "{0}{1}"
							,Mathf.FloorToInt(submitRate * 100.0f)
							,Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Percent ) );
			
		}
	}

	/// <summary>
	/// アップグレード効果のタイトル
	/// </summary>
	public string textAttribute { get; private set; }

	/// <summary>
	/// アップグレード前の値
	/// </summary>
	public int beforeValue { get; private set;}

	/// <summary>
	/// アップグレード後の値
	/// </summary>
	public int afterValue { get; private set; }

	/// <summary>
	/// ガンズの値かどうか
	/// </summary>
	public bool isGunsValue { get; private set; }

	/// <summary>
	/// 現在ついている神機特性
	/// </summary>
	public ArmsSkillCollection currentArmsSkill { get; private set; }

	/// <summary>
	/// 比較用の神機特性
	/// </summary>
	public ArmsSkillCollection comparisonArmsSkill { get; private set; }


	/// <summary>
	/// 素材アイコンのパラメーターを入れる
	/// </summary>
	public void SetItemParameter( InventoryItemParameter _parameter )
	{
		// The second argument is passed as 0 for every material icon.
		itemData	= new ItemButtonData( _parameter, 0 );
	}

	/// <summary>
	/// 上・中央・下のテキスト
	/// </summary>
	public void SetText( string _top, string _center, string _bottom )
	{
		textTop		= _top;
		textCenter	= _center;
		textBottom	= _bottom;
	}

	/// <summary>
	/// マネー枠のキャプションを変更する
	/// </summary>
	public void SetMoneyCaption( string _caption_text )
	{
		textMoneyCaption	= _caption_text;
	}

	/// <summary>
	/// 使用する神機特性
	/// </summary>
	public void SetArmsSkills( EquipSkill[] _array_skill_data )
	{
		arrayArmsSkill = _array_skill_data;
	}

	/// <summary>
	/// 神機特性
	/// </summary>
	public void SetSingleArmsSkill( EquipSkill _arms_skill )
	{
		singleArmsSkill	= _arms_skill;
	}

	/// <summary>
	/// 使用する素材
	/// </summary>
	public void SetInventoryParams( InventoryItemParameter[] _array_inventory_param )
	{
		arrayInventoryParam	= _array_inventory_param;
	}

	/// <summary>
	/// 最終確認ウィンドのパラメーター
	/// </summary>
	public void SetCaptionAndButtonWindowParameter( CaptionAndButtonWindowParameter _parameter )
	{
		captionWindowParameter	= _parameter;
	}

	/// <summary>
	/// 課金石使用
	/// </summary>
	public void SetVirtualMoneyUse(	int _current_virtual_money, int _cost_virtual_money
									,float _base_rate , float _submit_rate )
	{
		currentVirtualMoney	= _current_virtual_money;
		costVirtualMoney	= _cost_virtual_money;
		baseRate			= _base_rate;
		submitRate			= _submit_rate;
	}

	/// <summary>
	/// 属性強化
	/// </summary>
	public void SetAttributeEnhanceParam( string _attribute, int _before_value, int _after_value, bool _is_guns_value )
	{
		textAttribute	= _attribute;
		beforeValue		= _before_value;
		afterValue		= _after_value;
        isGunsValue     = _is_guns_value;
	}

	/// <summary>
	/// 神機特性アタッチ
	/// </summary>
	public void SetArmsSkill( ArmsSkillCollection _current, ArmsSkillCollection _comparison )
	{
		currentArmsSkill		= _current;
		comparisonArmsSkill		= _comparison;
	}
}

/// <summary>
/// ForgeWindow既存UIマウント用コンテナ
/// </summary>
public class ForgeWindowUIContainer : MonoBehaviour
{
	///
	/// 共通
	/// 

	[SerializeField]
	public AttachDetailArmsStatus							attachArmsStatus;
	[SerializeField]
	public AttachDetailArmsSkill							attachArmsSkill;
	/// 素材一覧
	[Header("素材一覧")]
	[SerializeField]
	public GameObject										rootItemAmount;
	[SerializeField]
	public ItemReuseScroll									scrollItemAmount;
	[SerializeField]
	public ItemReuseScrollBar								scrollBar;

    /// 課金石使う画面
	[Header("課金石使う画面")]
	[SerializeField]
	public ForgeWindowElementAccounting						elementAccounting;
	/// 大成功で獲得した神機特性
	[Header("大成功で獲得した神機特性表示")]
	[SerializeField]
	public ForgeWindowElementBonusArmsSkill					elementBonusArmsSkill;
	// 神機特性詳細
	[Header("神機詳細画面")]
	[SerializeField]
	public ForgeWindowElementDetailArmsSkill				elementDetailArmsSkill;
	/// 分解結果画面アイテム作成用
	[Header("分解結果画面")]
	[SerializeField]
	public ForgeWindowElementDismantle						elementDismantle;
	[SerializeField]
	[Header("属性強化確認画面")]
	public ForgeEnhanceConfirmWindow						enhanceConfirm;
	[Header("メッセージのみ表示する画面")]
	[SerializeField]
	public ForgeElementMessageOnly							messageOnly;
	[SerializeField]
	[Header("神機特性選択結果画面(スキルインストール)")]
	public ForgeElementSkillInstall							skillInstall;

	
}

/// <summary>
/// 色々ソート依頼するやつ
/// </summary>
public class UIArmsSortWindow
{
	/// <summary>
	/// チェック種別
	/// </summary>
	public enum CheckBoxType
	{
		Sunder	= 0,
		Crush,
		Pierce,
		Fire,
		Ice,
		Thunder,
		God,
		Max,
	}

	/// <summary>
	/// 表示チェックボックスタイプ
	/// </summary>
	public enum ShowCheckBoxType
	{
		All		= 0,
		Blades,
		Guns,
		Shields,
	}

	/// <summary>
	/// 表示ラジオボタンタイプ
	/// </summary>
	public enum ShowPriorityType
	{
		All	= 0,
		AttributeAndRank,
	}

	/// <summary>
	/// 優先表示タイプ
	/// </summary>
	public enum VisiblePriorityType
	{
		Attribute	= 0,
		Price,
		Rank,
		SuccessRate,

		Max,
	}

	//--------------------------------------------------------------
	/// パス定義
	private const string PATH_CHECK_BOX					= "Property";
	private const string PATH_RADIO_BUTTON				= "VisiblePriority";
	private const string PATH_PROPERTY_TEXT				= "Property/Label/text";
	private const string PATH_PRIORITY_TEXT				= "VisiblePriority/Label/text";
	private const string PATH_TEXT						= "text";
	private const string NAME_RADIO_BUTTON				= "VisiblePriorityButton_";

	private GameObject									gobj_root;
	private CheckBoxCommonButton						check_box;
	private RadioCommonButton							radio_button;
	/// ラジオボタン名と表示優先タイプ
	private Dictionary<string, VisiblePriorityType>		dic_visible_type;
	private bool[]										array_check_type	= new bool[(int)CheckBoxType.Max];



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UIArmsSortWindow( GameObject _gobj_root )
	{
		gobj_root		= _gobj_root;
		
		var pp_text		= find_child_object( PATH_PROPERTY_TEXT );
		var pp_text2	= pp_text.GetComponent<Text>();
		pp_text2.text	= Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Attribute );

		var vp_text		= find_child_object( PATH_PRIORITY_TEXT );
		var vp_text2	= vp_text.GetComponent<Text>();
		vp_text2.text	= Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Priority );

		/// 属性セット
		var cb_root		= find_child_object( PATH_CHECK_BOX );
		check_box		= cb_root.GetComponent<CheckBoxCommonButton>();
		check_box.SetResponse( on_check_box_event );

		for( int ii = 0; ii < check_box.buttonLength; ++ii ) {
			GameObject	gobj	= check_box.FindChildObject( ii, PATH_TEXT );
			if( null == gobj ) {
				continue;
			}

			Text		text	= gobj.GetComponent<Text>();
			if( null == text ) {
				continue;
			}
			
			MenuTextID	id;

			// Checkbox index ii is treated as a CheckBoxType. The button order in the prefab must
			// follow Sunder..God, and any buttons past God keep their text unchanged.
			switch( (CheckBoxType)ii ) {
				case CheckBoxType. Sunder :		id = MenuTextID. Sunder;	break;
				case CheckBoxType. Crush :		id = MenuTextID. Crush;		break;
				case CheckBoxType. Pierce :		id = MenuTextID. Pierce;	break;
				case CheckBoxType. Fire :		id = MenuTextID. Fire;		break;
				case CheckBoxType. Ice :		id = MenuTextID. Ice;		break;
				case CheckBoxType. Thunder :	id = MenuTextID. Thunder;	break;
				case CheckBoxType. God :		id = MenuTextID. God;		break;
				default :						continue;
			}

			text.text	= Singleton<TextDataManager>.Instance.GetMenuTextData( id );
		}

		/// ラジオボタンセット
		var rb_result	= find_child_object( PATH_RADIO_BUTTON );
		radio_button	= rb_result.GetComponent<RadioCommonButton>();
		radio_button.SetResponce( on_radio_button_event );
		dic_visible_type	= new Dictionary<string, VisiblePriorityType>();
		for( int ii = 0; ii < (int)VisiblePriorityType.Max; ++ii ) {
			// Buttons must be named "VisiblePriorityButton_0" through "VisiblePriorityButton_3" in
			// VisiblePriorityType order. The enum value is parsed back from this name in
			// on_radio_button_event.
			var result1	= radio_button.FindGameObject( NAME_RADIO_BUTTON + ii );
			// If the button or its "text" child is missing, this line throws rather than skipping,
			// because Find and GetComponent are chained without null checks.
			var result2	= result1.transform.Find( PATH_TEXT ).GetComponent<Text>();
			if( null != result2 ) {
				MenuTextID	id;
				switch( (VisiblePriorityType)ii ) {
					case VisiblePriorityType. Attribute :		id = MenuTextID. Attribute;		break;
					case VisiblePriorityType. Price :			id = MenuTextID. Price;			break;
					case VisiblePriorityType. Rank :			id = MenuTextID. Rank;			break;
					case VisiblePriorityType. SuccessRate :		id = MenuTextID. SuccessRate;	break;
					default :									continue;
				}
				
				result2.text	= Singleton<TextDataManager>.Instance.GetMenuTextData( id );
			}

			// Every radio index is registered, even when its label lookup fails. The priority
			// mapping therefore depends only on the button name "VisiblePriorityButton_N", where N
			// is the enum value.
			dic_visible_type.Add( NAME_RADIO_BUTTON + ii, (VisiblePriorityType)ii );
		}

		// The default priority is Rank until a radio event or Initalize changes it.
		selectPriorityType	= VisiblePriorityType. Rank;
	}

	/// <summary>
	/// 表示チェックボックス種別
	/// </summary>
	public CheckBoxType[] arrayShowCheckType
	{
		get {
			// Builds a new array on every read, in CheckBoxType order. It is empty when nothing is
			// checked.
			var		list	= new List<CheckBoxType>();
			for( int ii = 0; ii < array_check_type.Length; ++ii ) {
				if( false == array_check_type[ ii ] ) {
					continue;
				}
				list.Add( (CheckBoxType)ii );
			}
			return list.ToArray();
		}
	}

	/// <summary>
	/// 表示優先タイプ
	/// </summary>
	public VisiblePriorityType selectPriorityType { get; private set; }

	/// <summary>
	/// ゲームオブジェクト取得
	/// </summary>
	private GameObject find_child_object( string _path_from_root )
	{
		var child	= gobj_root.transform.Find( _path_from_root );
		if( null == child ) {
			return null;
		}
		
		return child.gameObject;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initalize(	ShowCheckBoxType		_show_check_type
							,CheckBoxType[]			_check_type
							,ShowPriorityType		_show_priority_type
							,VisiblePriorityType	_select_priority_type )
	{
		check_box.SetVisibleButtonAll( true );
		/// 属性表示初期化
		switch( _show_check_type ) {
			case UIArmsSortWindow.ShowCheckBoxType. All : /*なんもしない*/	break;
			case UIArmsSortWindow.ShowCheckBoxType. Blades :				break;
			case UIArmsSortWindow.ShowCheckBoxType. Guns :
				// Guns hide Sunder. Shields also hide Crush and Pierce. Blades, like All, keep
				// every box. Indices are CheckBoxType values.
				check_box.SetVisibleButton( (int)CheckBoxType.Sunder, false );
				break;
			case UIArmsSortWindow.ShowCheckBoxType. Shields:
				check_box.SetVisibleButton( (int)CheckBoxType.Sunder, false );
				check_box.SetVisibleButton( (int)CheckBoxType.Crush, false );
				check_box.SetVisibleButton( (int)CheckBoxType.Pierce, false );
				break;
			// An unknown show type returns before the radio buttons and checks are reset, so the
			// previous state stays as it was.
			default :														return;
		}

		radio_button.SetVisibleButtonAll( true );
		switch( _show_priority_type ) {
			case UIArmsSortWindow.ShowPriorityType.All :					break;
			case UIArmsSortWindow.ShowPriorityType.AttributeAndRank :		
				// The indices 1 and 3 stand for Price and SuccessRate. Only Attribute and Rank
				// stay visible, which matches the name AttributeAndRank.
				radio_button.SetVisibleButton( NAME_RADIO_BUTTON + 1, false );
				radio_button.SetVisibleButton( NAME_RADIO_BUTTON + 3, false );
				break;
			default :														return;
		}

		/// 全チェック外す
		check_box.SetVisibleCheckAll( false );
		for( int ii = 0; ii < array_check_type.Length; ++ii ) {
			set_check_box_value( ii, false );
		}
		/// 初期状態のチェックマーク
		if( null != _check_type ) {
			foreach( var type in _check_type ) {
				// A duplicate type in _check_type has no extra effect. An index outside the array
				// is ignored by set_check_box_value, but it is still passed to the checkbox.
				check_box.SetVisibleCheck( (int)type, true );
				set_check_box_value( (int)type, true );
			}
		}
		/// 表示優先度
		radio_button.DeselectImmediateAll();
		radio_button.SelectImmediate( NAME_RADIO_BUTTON + (int)_select_priority_type );
	}

	/// <summary>
	/// チェック値を入れる
	/// </summary>
	private void set_check_box_value( int _index, bool _value )
	{
		// Guards against button indices beyond CheckBoxType.Max, because the checkbox may hold
		// more buttons than the enum.
		if( _index < 0 || _index >= array_check_type.Length ) {
			return;
		}

		array_check_type[ _index ]	= _value;
	}

	/// <summary>
	/// チェックボックスイベント
	/// </summary>
	private void on_check_box_event( int _button_index, bool _visible_check )
	{
		set_check_box_value( _button_index, _visible_check );
		play_se_select();
	}

	/// <summary>
	/// ラジオボタンイベント
	/// </summary>
	private void on_radio_button_event( string _button_name )
	{
		VisiblePriorityType	vis_type;
		if( !dic_visible_type.TryGetValue( _button_name, out vis_type ) ) {
			return;
		}
		selectPriorityType	= vis_type;
		play_se_select();
	}

	/// <summary>
	/// 選択SEを鳴らす
	/// </summary>
	private void play_se_select()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( 30004 );
	}
}

/// <summary>
/// 取った装備を戻すか戻さないかをするボタン
/// </summary>
public class GarageChangeButton
{
	/// パス定義
	private const string	PATH_COLOR_FILTER	= "color_filter";
	private const string	PATH_TEXT			= "text";
	private const string	PATH_BG				= "bg";
	private const string	PATH_CHANGE_ICON	= "ChangeIcon";
	private const string	PATH_IMAGES			= "/image_";
	private const int		MAX_ARROW			= 2;

	/// 回転にかかる時間
	private const float		ROTATION_TIME		= 0.5f;

	private GameObject		game_object;
	private Text			text;
	private RectTransform	transform_arrow;
	private Image[]			array_image_arrow	= new Image[ MAX_ARROW ];
	private Image			image_back;

	/// カラー
	private readonly Color	color_takeoff_back	= new Color32( 105, 125,  20, 255 );
	private readonly Color	color_deposit_back	= new Color32( 170,  50,  20, 255 );
	private readonly Color	color_takeoff_arrow	= new Color32( 155, 165,  70, 255 );
	private readonly Color	color_deposit_arrow	= new Color32( 215, 110,  85, 255 );

	/// 回転にかかっている時間
	private float			current_rot_time;

	/// 回転リクエスト
	private bool			req_rotation;

	/// コンストラクタ
	public GarageChangeButton( GameObject _gobj_button )
	{
		// A null button returns early and leaves every field unset. Change and UpdateRotationArrow
		// will then fail on a null field once they are used.
		if( null == _gobj_button ) {
			return;
		}
		game_object			= _gobj_button;

		/// テキスト
		var text_result	= find_child_object( PATH_TEXT );
		text			= text_result.GetComponent<Text>();

		/// アイコンバックグラウンド
		var bg_result	= find_child_object( PATH_COLOR_FILTER );
		image_back		= bg_result.GetComponent<Image>();

		var ci_result	= find_child_object( PATH_CHANGE_ICON );
		transform_arrow	= ci_result.GetComponent<RectTransform>();

		for( int ii = 0; ii < MAX_ARROW; ++ii ) {
			// Children are looked up as "ChangeIcon/image_0" and "ChangeIcon/image_1". MAX_ARROW
			// must match the number of arrow images under ChangeIcon.
			var result		= find_child_object( PATH_CHANGE_ICON + PATH_IMAGES + ii );
			array_image_arrow[ ii ] = result.GetComponent<Image>();
		}

		req_rotation	= false;
	}

	/// ボタンからのパスでオブジェクトを探す
	private GameObject find_child_object( string _path_from_button )
	{
		var child	= game_object.transform.Find( _path_from_button );
		if( null == child ) {
			return null;
		}
		
		return child.gameObject;
	}

	/// <summary>
	/// 回転アップデート
	/// </summary>
	public void UpdateRotationArrow()
	{
		if( false == req_rotation ) {
			return;
		}
		// Time is only counted while a rotation is requested. RotationArrowReq resets it to zero,
		// so a request made mid-turn restarts the half turn from 0 degrees.
		current_rot_time += Time.deltaTime;

		// Eases from 0 to -180 degrees over ROTATION_TIME (0.5 s). At the end the angle snaps to 0
		// rather than staying at -180. A half turn of a two-headed arrow looks the same, so the
		// snap back is invisible, and the next request starts again from 0.
		float return_angle  = Interpolator.Interpolation( 0.0f, -180.0f, current_rot_time, ROTATION_TIME, InterpolationType.EASE );
        if (current_rot_time >= ROTATION_TIME)
        {
			return_angle		= 0.0f;
			req_rotation		= false;
        }
	    // Sets the world rotation, not localRotation. If a parent of the arrow is rotated, the
	    // arrow will not follow that parent's angle.
	    transform_arrow.rotation	= Quaternion.Euler( new Vector3( 0.0f, 0.0f, return_angle ) );
	}

	/// <summary>
	/// ボタンを変更する
	/// </summary>
	public void Change( GarageType _garage_type )
	{
		string		text_str;
		Color		color_a, color_b;
		switch( _garage_type ) {
			case GarageType.PickUp :
				text_str	= Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.PickUp );
				color_a		= color_takeoff_arrow;
				color_b		= color_takeoff_back;
				break;
			case GarageType.Deposit :
				text_str	= Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Deposit );
				color_a		= color_deposit_arrow;
				color_b		= color_deposit_back;
				break;
			// An unknown garage type leaves the text and colours exactly as they were.
			default :
				return;
		}

		text.text		= text_str;
		image_back.color= color_b;
		foreach( var image in array_image_arrow ) {
			image.color		= color_a;
		}
	}

	/// <summary>
	/// 矢印を回転させる
	/// </summary>
	public void RotationArrowReq()
	{
		// Only raises a flag. The arrow turns only if UpdateRotationArrow is called every frame by
		// the owner.
		req_rotation		= true;
		current_rot_time	= 0.0f;
	}
}
