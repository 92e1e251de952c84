/*
 * Wraps a sort window's UI for weapons: seven attribute checkboxes and a priority radio group with
 * four options. The constructor labels every control from menu text and maps each radio button
 * name to its priority type. Initalize then shows or hides options by weapon category and sets the
 * starting checks and selection. Afterwards, the checkbox and radio callbacks keep the checked
 * attributes and the chosen priority in step with the UI. Callers read the result through
 * arrayShowCheckType and selectPriorityType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordsAndText;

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
	/// <summary>
	/// Indexed by CheckBoxType, true meaning checked.
	/// </summary>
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

		// The checkbox index is taken as the CheckBoxType value, so buttons must be ordered like
		// the enum; indices from Max upward get no label.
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
		// Radio buttons are expected to be named VisiblePriorityButton_0 to
		// VisiblePriorityButton_3, each suffix being the enum value; the dictionary maps a name
		// back to its type.
		for( int ii = 0; ii < (int)VisiblePriorityType.Max; ++ii ) {
			var result1	= radio_button.FindGameObject( NAME_RADIO_BUTTON + ii );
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

			dic_visible_type.Add( NAME_RADIO_BUTTON + ii, (VisiblePriorityType)ii );
		}

		// Rank is the default until a radio event changes it; besides this default, only
		// on_radio_button_event assigns selectPriorityType.
		selectPriorityType	= VisiblePriorityType. Rank;
	}

	/// <summary>
	/// 表示チェックボックス種別
	/// </summary>
	public CheckBoxType[] arrayShowCheckType
	{
		// Returns checked types in enum order as a new array on each read; when nothing is checked
		// it is empty.
		get {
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
		// Everything is shown first, then hidden per category. Guns hides Sunder, Shields hides
		// Sunder, Crush and Pierce, and All and Blades show all seven. An unknown category returns
		// here, leaving checks and priority untouched.
		check_box.SetVisibleButtonAll( true );
		/// 属性表示初期化
		switch( _show_check_type ) {
			case UIArmsSortWindow.ShowCheckBoxType. All : /*なんもしない*/	break;
			case UIArmsSortWindow.ShowCheckBoxType. Blades :				break;
			case UIArmsSortWindow.ShowCheckBoxType. Guns :
				check_box.SetVisibleButton( (int)CheckBoxType.Sunder, false );
				break;
			case UIArmsSortWindow.ShowCheckBoxType. Shields:
				check_box.SetVisibleButton( (int)CheckBoxType.Sunder, false );
				check_box.SetVisibleButton( (int)CheckBoxType.Crush, false );
				check_box.SetVisibleButton( (int)CheckBoxType.Pierce, false );
				break;
			default :														return;
		}

		radio_button.SetVisibleButtonAll( true );
		switch( _show_priority_type ) {
			case UIArmsSortWindow.ShowPriorityType.All :					break;
			case UIArmsSortWindow.ShowPriorityType.AttributeAndRank :		
				// Hides index 1 (Price) and index 3 (SuccessRate), leaving Attribute and Rank.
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
				check_box.SetVisibleCheck( (int)type, true );
				set_check_box_value( (int)type, true );
			}
		}
		/// 表示優先度
		radio_button.DeselectImmediateAll();
		// Selects the button whose name suffix is the enum value, for example Rank selects
		// VisiblePriorityButton_2.
		radio_button.SelectImmediate( NAME_RADIO_BUTTON + (int)_select_priority_type );
	}

	/// <summary>
	/// チェック値を入れる
	/// </summary>
	private void set_check_box_value( int _index, bool _value )
	{
		// Indices outside the seven types are ignored.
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
		// Unknown names change nothing and play no sound.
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
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}
}
