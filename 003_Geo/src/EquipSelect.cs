/*
 * Links each equip slot button to its parts type, routes the category radio buttons' events to
 * those slot buttons, and opens a popup that lists the bag items able to fill the chosen slot.
 * InitalizeSetting must run before anything else, because it stores the popup, detail window and
 * skill list, builds both lookup dictionaries, wires the radio buttons and registers the popup
 * callbacks. Selecting a slot stores that slot's button and item; a thumbnail picked in the popup
 * then opens the change screen, but only while a slot button is stored. A decided change writes
 * the equip to GameManager, clears the stored button, hides the popup and refreshes the skill
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Logger = Geo.Logger;

/// <summary>
/// 装備選択管理クラス
/// </summary>
public class EquipSelect : MonoBehaviour, IEquipSelect
{
	/// <summary>
	/// Inspector entry pairing a parts type with its slot button; entries with a null Button are
	/// skipped, and for a repeated PartsType only the first entry is kept.
	/// </summary>
	[System.Serializable]
	public class EquipPartsButtonPair
	{
		public EquipPartsType PartsType;
		public EquipButton Button;
	}

	[SerializeField]
	private EquipPartsButtonPair[]		equip_parts_button_pair;
	/// <summary>
	/// Filled only in InitalizeSetting, always together with the name map below, so
	/// find_equip_button can turn a button name into a parts type and then into the button.
	/// </summary>
	private Dictionary<EquipPartsType, EquipButton>	dic_equip_button;
	private Dictionary<string, EquipPartsType> dic_button_name_parts_type;

	/// <summary>
	/// The index into this list is cast to EquipCategorySelect.SelectCategory only for the
	/// null-button log, so the Add order decides which name gets logged.
	/// </summary>
	private List<RadioBlinkAlphaButton>		radio_equip_buttons;

	[SerializeField]
	private RadioBlinkAlphaButton			arms_radio_button;
	[SerializeField]
	private RadioBlinkAlphaButton			bullets_radio_button;
	[SerializeField]
	private RadioBlinkAlphaButton			upgrades_radio_button;
	[SerializeField]
	private RadioBlinkAlphaButton			predator_units_radio_button;
	[SerializeField]
	private RadioBlinkAlphaButton			clothes_radio_button;
	[SerializeField]
	private RadioBlinkAlphaButton			accessories_radio_button;

	[SerializeField]
	private List<AttachLabel> labels = new List<AttachLabel>();
	
	private IEquipPopUp				equip_pop_up;
	private IEquipDetailWindow		detail_window;
	private IEquipSkillList			equip_skill_list;

	/// <summary>
	/// Non-null only between selecting a slot and a change or reset; callback_event_select ignores
	/// popup picks while it is null.
	/// </summary>
	private EquipButton				current_button;
	private EquipButtonData			select_data;
	/// <summary>
	/// Unique id of the item in the selected slot, used later to fetch that slot's current item for
	/// the change screen.
	/// </summary>
	private long					current_item_unique_id;

	/// <summary>
	/// 初期設定
	/// </summary>
	public void InitalizeSetting(  IEquipPopUp _equip_pop_up,
								   IEquipDetailWindow _detail_window,
								   IEquipSkillList _equip_skill_list )
	{
		equip_pop_up = _equip_pop_up;
		detail_window = _detail_window;
		equip_skill_list = _equip_skill_list;

		dic_equip_button = new Dictionary<EquipPartsType, EquipButton>();
		dic_button_name_parts_type = new Dictionary<string, EquipPartsType>();
		for( int i = 0; i < equip_parts_button_pair.Length; ++i )
		{
			if( equip_parts_button_pair[i].Button == null ) continue;
			// The duplicate check runs before both Adds, so a skipped pair leaves neither
			// dictionary changed. Button names must still be unique across kept pairs, since
			// Dictionary.Add throws on a repeated key.
			if( dic_equip_button.ContainsKey( equip_parts_button_pair[i].PartsType ) ) continue;
			dic_equip_button.Add( equip_parts_button_pair[i].PartsType, equip_parts_button_pair[i].Button );
			dic_button_name_parts_type.Add(equip_parts_button_pair[i].Button.name, equip_parts_button_pair[i].PartsType);
		}

		create_category_radio_equip_button();

		// ラベルを調整する
		for (var i = 0; i < labels.Count; ++i)
		{
			labels[i].LabelSetting();
		}

		// From here on, popup thumbnail taps, long presses and decided changes come back into this
		// class.
		equip_pop_up.SetEquipButtonCallback( callback_event_select, callback_event_long_press, callback_event_change );

	}	//	void InitalizeSetting()

	/// <summary>
	/// Returns null and logs at info level when UIManager finds no child at the path.
	/// </summary>
	private GameObject find_gameobject( string _pass )
	{
		GameObject		obj = UIManager.FindChildObject( _pass );
		if( null == obj )
		{
			Logger.Info( "指定されたパスのオブジェクトは見つかりません" );
		}

		return obj;
	}	//	GameObject find_gameobject()


	/// <summary>
	/// 装備カテゴリ毎のボタン作成
	/// </summary>
	private void create_category_radio_equip_button()
	{
		radio_equip_buttons = new List<RadioBlinkAlphaButton>();
		radio_equip_buttons.Add( arms_radio_button );
		radio_equip_buttons.Add( bullets_radio_button );
		radio_equip_buttons.Add( upgrades_radio_button );
		radio_equip_buttons.Add( predator_units_radio_button );
		radio_equip_buttons.Add( clothes_radio_button );
		radio_equip_buttons.Add( accessories_radio_button );

		for( int i = 0; i < radio_equip_buttons.Count; ++i )
		{
			var radio_button = radio_equip_buttons[i];
			if( null == radio_button )
			{
				Logger.InfoFormat( "{0}のボタンがnullです",((EquipCategorySelect.SelectCategory)i).ToString() );
				continue;
			}

			// Each handler resolves the string it receives through find_equip_button, which treats
			// it as an EquipButton's GameObject name.
			radio_button.SetCallbackEvent( CallbackButtonType.Select, on_select_button_event );
			radio_button.SetCallbackEvent( CallbackButtonType.Stop, on_stop_button_event );
			radio_button.SetCallbackEvent( CallbackButtonType.Play, on_play_button_event );
			radio_button.SetCallbackEvent( CallbackButtonType.LongPress, on_longpress_button_event );
		}
	}	//	void create_category_radio_equip_button()


	/// <summary>
	/// ボタン未選択状態へ設定
	/// </summary>
	public void SetButtonNonSelectState()
	{
		// Clearing the stored button makes later popup picks do nothing until a slot is selected
		// again.
		change_current_button( null );

		for_each_equip_radio_button( (_radio_button) =>
		{
			_radio_button.DeselectImmediateAll();
		} );
		
		// Re-enables radio input, undoing the SetEnableButton(false) done when the detail window
		// opens.
		button_enable( true );
	}	//	public void SetButtonNonSelectState()


	/// <summary>
	/// Resets the selection before deactivating, so the next Show starts with no slot chosen.
	/// </summary>
	public void InitHide()
	{
		SetButtonNonSelectState();
		this.gameObject.SetActive( false );
	}

	public void Show()
	{
		this.gameObject.SetActive( true );
	}


	/// <summary>
	/// Returns null with an error log if the name is unknown or its parts type has no button; every
	/// caller treats null as "do nothing".
	/// </summary>
	private EquipButton find_equip_button( string _button_name )
	{
		if(!dic_button_name_parts_type.ContainsKey(_button_name))
		{
			Logger.Error("指定されたパーツは見つかりません");
			return null;
		}

		var type = dic_button_name_parts_type[_button_name];
		if(!dic_equip_button.ContainsKey(type))
		{
			Logger.Error("指定されたパーツは見つかりません");
			return null;
		}

		return dic_equip_button[type];
	}	//	private EquipButton find_equip_button( string _button_name )


	/// <summary>
	/// ボタンInEvent通知
	/// </summary>
	/// <param name="_button_name"></param>
	private void on_play_button_event( string _button_name )
	{
		var button = find_equip_button( _button_name );
		if( null == button )
		{
			return;
		}

		button.OnPlay();
	}	//	private void on_play_button_event( string _button_name )


	/// <summary>
	/// ボタンOutEvent通知
	/// </summary>
	/// <param name="_button_name"></param>
	private void on_stop_button_event( string _button_name )
	{
		var button = find_equip_button( _button_name );
		if( null == button )
		{
			return;
		}

		button.OnStop();
	}	//	private void on_stop_button_event( string _button_name )


	/// <summary>
	/// ボタン長押し通知
	/// </summary>
	/// <param name="_button_name"></param>
	private void on_longpress_button_event( string _button_name )
	{
		var button = find_equip_button( _button_name );
		if( null == button )
		{
			return;
		}
		
		// A radio long press goes through the same handler as a popup long press, so both open the
		// detail window.
		callback_event_long_press( button );
	}	//	private void on_longpress_button_event( string _button_name )


	private void on_select_button_event( string _button_name )
	{
		var button = find_equip_button( _button_name );
		if( null == button )
		{
			return;
		}
		
		//	押下処理
		select_button_event( button );
	}	//	private void on_select_button_event( string _button_name )


	/// <summary>
	/// インベントリデータ取得
	/// </summary>
	private List<EquipButtonData> get_equip_button_data_list( EquipButtonData _button_data )
	{
		// Builds the popup list by filtering bag items against the slot's arms category, or else
		// against its avatar category.
		var bag_items = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData( InventoryType.Bag );

		var list = new List<EquipButtonData>();
		foreach( var inve in bag_items )
		{
			if( null == inve.masterData )
			{
				Logger.InfoFormat("指定されたマスターのデータが見つかりません");
				continue;
			}

			//武器「種類」比較
			if( _button_data.armsCategory != ArmsCategory.None ) //武器種類の指定あり
			{
				var arms_caetgory = inve.masterData.ArmsCategory;
				if( _button_data.armsCategory != arms_caetgory )
				{
					//	カテゴリが違うので無視
					continue;
				}

				//	プレデターユニット
				if( arms_caetgory == ArmsCategory.PredatorUnits )
				{
					// A `continue` inside this switch skips to the next bag item. None fits any
					// predator slot, Main fits only PredatorUnits, Sub fits only PredatorUnitsSub1
					// or PredatorUnitsSub2, and an unknown value is logged and skipped.
					switch( inve.masterData.PredatorUnitsSlotLimitType )
					{
						case PredatorUnitsSlotLimitType.None:
						{
							break;
						}

						case PredatorUnitsSlotLimitType.Main:
						{
							if( _button_data.partsType != EquipPartsType.PredatorUnits ) continue;
							break;
						}

						case PredatorUnitsSlotLimitType.Sub:
						{
							if( _button_data.partsType != EquipPartsType.PredatorUnitsSub1 && 
								_button_data.partsType != EquipPartsType.PredatorUnitsSub2)
							{
								continue;
							}
							break;
						}

						default:
						{
							Logger.Error("指定のプレデターユニットスロットは存在しません");
							continue;
						}
					}
				}
			}
			else if( _button_data.avatarCategory != AvatarType.None )
			{
				//アバター指定
				var avatar_type = inve.masterData.AvatarTypeID;
				// Avatar items must match the slot's avatar type, and their target gender must
				// match the player's sexType.
				if( _button_data.avatarCategory != avatar_type )
				{
					//	カテゴリが違うので無視
					continue;
				}

				//	性別が適用外なので無視
				if( !Geo.Common.GameParameter.Gender.IsMatch( inve.masterData.TargetGender, SingletonMonoBehaviour<GameManager>.Instance.sexType ) ) continue;
			}
			else
			{
				//	どちらも指定なしはありえないのでブレーク
				Logger.Error("武器・アバター共に指定なしなのでおかしいです");
				// The break ends the whole loop, not just this item. This branch depends only on
				// the slot data, so the first item with master data stops the scan and the list
				// stays empty.
				break;
			}
			
			// Entries from the bag are never marked slot-locked.
			list.Add( new EquipButtonData( inve, _button_data.partsType, false ) );
		}

		//	マスターIDでソートした方がログインボーナス等で別途獲得した道具が頭にまとめて現れるため、見栄え的に良い
		list.Sort( (_a,_b) => ( _a.masterId - _b.masterId ) );

		// The list has been sorted ascending by masterId, so master ids 300, 120, 205 come back as
		// 120, 205, 300.
		return list;
	}	//	private List<EquipButtonData> get_equip_button_data_list( EquipButtonData _button_data )


	/// <summary>
	/// ボタン選択イベント
	/// </summary>
	private void select_button_event( EquipButton _button )
	{
		var button_data = _button.buttonData;
		// Slots with no button data cannot be selected.
		if( null == button_data ) return;


		//ロック済みの場合には選択出来ないようにしておく
		if (button_data.isSlotLock)
		{
			//モーダルウィンドウの表示
			EquipMenuMessageBox.ShowEquipSlotLockMessage(button_data.partsType, SetButtonNonSelectState);
			// A locked slot shows a message instead of the popup, and closing it resets all
			// buttons through SetButtonNonSelectState.
			return;
		}

		//プレイヤーの装備中アイテムを探す処理
		var list = get_equip_button_data_list( button_data );
		if( null == list ) return;

		// The player's equipped unique id for this slot, used to find the highlighted entry.
		long equip_id = SingletonMonoBehaviour<GameManager>.Instance.charaParam.GetEquipUniqueID( button_data.partsType );

		EquipButton.ButtonType button_type;
		switch( button_data.partsType )
		{
		// Weapon and bullet slots use big thumbnails; every other slot uses small ones.
		case EquipPartsType.Blades:
		case EquipPartsType.Guns:
		case EquipPartsType.Shields:
		case EquipPartsType.BulletMain:
		case EquipPartsType.BulletSub:
			button_type = EquipButton.ButtonType.Big;
			break;

		default:
			button_type = EquipButton.ButtonType.Small;
			break;
		}

		// FindIndex gives -1 when the equipped item is not in the filtered list, and -1 is passed
		// to the popup unchanged.
		int current_index = list.FindIndex( (_data)=>{ return _data.uniqueId == equip_id; } );
		equip_pop_up.Show( button_data.partsType, list, current_index, button_type );

		// Kept so that callback_event_select can show the slot's current item next to the chosen
		// one.
		current_item_unique_id = button_data.uniqueId;

		//	選択ボタン設定
		change_current_button( _button );
		
		//	武器選択時は専用モーションへ遷移
		change_motion( button_data.armsCategory );

		//	決定SE再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}	//	private void select_button_event( EquipButton _button )

	/// <summary>
	/// モーション変更
	/// </summary>
	/// <param name="_category"></param>
	private void change_motion( ArmsCategory _category )
	{
		// Sets the mannequin's battle idle from the slot's arms category, and avatar slots pass
		// their own armsCategory too.
		SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetBattleIdle( _category );
	}

	/// <summary>
	/// ポップアップのメニューで装備のサムネイルがを選択時のコールバック
	/// </summary>
	private void callback_event_select( EquipButton _button )
	{
		// A tap that ends a drag scroll is not treated as a selection.
		if( equip_pop_up.isDrag )
		{
			//ドラッグスクロール中では何もしない
			return;
		}
		
		// Popup picks count only after select_button_event has stored a slot button.
		if( null != current_button )
		{
			select_data = _button.buttonData;
			
			//決定SE再生
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );

			// Fetches the item currently in the slot, using the id stored when the slot was
			// selected.
			InventoryItemParameter data_param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem( InventoryType.Bag, current_item_unique_id );

			//装備製品詳細画面表示
			Singleton<UIEquipChangeManager>.Instance.Show(	_equip_parts_type	: select_data.partsType,
															_current_data	: data_param,
															_select_data	: select_data.itemParameter,
															_callback_decide: callback_event_change,
															_callback_cancel: callback_event_cancel );

			//装備変更ステートに変更する
			Singleton<EquipSelectManager>.Instance.ChangeEquipState( UIEquipSelectMenu.EquipState.Change );

		}
	}	//	private void callback_event_select( EquipButton _button )

	/// <summary>
	/// 装備変更通知(ﾌﾛﾝﾄｵﾌﾞﾌﾞｯｸ2ﾊﾞｰｼﾞｮﾝ)
	/// </summary>
	/// <param name="_parts_type"></param>
	/// <param name="_unique_id"></param>
	/// <param name="_master_id"></param>
	private void callback_event_change( EquipPartsType _parts_type, long _unique_id, int _master_id )
	{
		//	プレイヤー情報の本体を差し替え
		SingletonMonoBehaviour<GameManager>.Instance.SetCurrentEquip( _parts_type, _unique_id, _master_id );

		//	選択アイテムクリア
		change_current_button( null );

		// Runs both as the popup's change callback and as the change screen's decide callback.
		// Writing to GameManager comes before the skill refresh because the skill list reads from
		// player data.
		equip_pop_up.HideImmediately();

		//	プレイヤー情報から装備スキルの情報を参照して表示情報を更新させる
		equip_skill_list.ChangeSkillList();

		//	装備選択状態へ戻る
		Singleton<EquipSelectManager>.Instance.ChangeEquipState( UIEquipSelectMenu.EquipState.Select );
	}	//	private void callback_event_change()


	/// <summary>
	/// キャンセル通知
	/// </summary>
	private void callback_event_cancel()
	{
		//	一つ前の状態へ
		Singleton<EquipSelectManager>.Instance.ChangePrevEquipState();
	}	//	private void callback_event_cancel()

	/// <summary>
	/// 装備製品詳細画面表示(長押ししたら装備製品詳細画面を表示)
	/// </summary>
	/// <param name="_button"></param>
	private void callback_event_long_press( EquipButton _button )
	{
		// A null button or button data ends the call before the detail window is touched.
		if( null == _button || _button.buttonData == null ) return;
		var button = _button;

		//製品詳細画面を表示してキャンセルコールバックを通知すること
		bool result = detail_window.Show( Singleton<EquipSelectManager>.Instance.ChangePrevEquipState, button.buttonData.itemParameter );
		// When the window opens, radio input is turned off and the state becomes Details;
		// cancelling goes back through ChangePrevEquipState. When it does not open, only the
		// pressed button's Button is stopped.
		if( result )
		{
			SetEnableButton( false );
			Singleton<EquipSelectManager>.Instance.ChangeEquipState( UIEquipSelectMenu.EquipState.Details );
		}
		else
		{
			button.Button.Stop();
		}
	}	//	private void callback_event_long_press( EquipButton button )




	/// <summary>
	/// 選択ボタンの変更処理
	/// </summary>
	private void change_current_button( EquipButton _button )
	{
		// This single assignment marks whether a slot is currently selected.
		current_button = _button;
	}	//	private void change_current_button( EquipButton _button )


	/// <summary>
	/// 入力を受け付けるかどうか
	/// </summary>
	private void button_enable( bool _enable )
	{
		for_each_equip_radio_button( (_radio_button) =>
			{
				_radio_button.SetEnable( _enable );
			} );
	}	//	private void button_enable( bool _enable )


	/// <summary>
	/// 装備カテゴリ毎に個別処理を行う
	/// </summary>
	private void for_each_equip_radio_button( System.Action<RadioBlinkAlphaButton> _action )
	{
		for( int i = 0; i < radio_equip_buttons.Count; ++i )
		{
			// Null radio buttons left unset in the inspector are skipped, so every loop over the
			// category buttons tolerates gaps.
			if( null == radio_equip_buttons[i] ) continue;
			_action.Invoke( radio_equip_buttons[i] );
		}
	}	//	private void for_each_equip_radio_button( Action<RadioBlinkAlphaButton> _action )

	/// <summary>
	/// 装置ボタン設定
	/// </summary>
	/// <param name="_parts_type">設定パーツ</param>
	public void SetEquipButton( EquipPartsType _parts_type )
	{
		// Builds the slot's data from the player's equip collection; a slot is locked when
		// IsOpenedEquipParts is false.
		EquipItemCollection item_collection = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection;
		bool is_slot_lock = ! item_collection.IsOpenedEquipParts( _parts_type );
		var inventory_item = item_collection[ _parts_type ].itemParameter;
		EquipButtonData button_data = new EquipButtonData( inventory_item, _parts_type, is_slot_lock );

		// Parts types with no paired button are ignored without a log.
		if( ! dic_equip_button.ContainsKey( _parts_type ) )
		{
			//設定しようとしている装備ボタンが無かった時にはスルーする
			return;
		}

		var button = dic_equip_button[ _parts_type ];
		if( null == button )
		{
			Logger.InfoFormat( "パーツ[{0}]は見つかりませんでした", _parts_type );
			return;
		}

		// Replaces the button's shown data with the rebuilt slot state.
		button.Change( button_data, true );
	} // public void SetEquipButton( EquipPartsType _parts_type )

	/// <summary>
	/// Returns true for any parts type other than Guns, Blades or Shields. For those three it
	/// equips the first bag Arms item of the matching category and returns false, even if no such
	/// item was found.
	/// </summary>
	private bool check_invalid_arms( EquipPartsType _parts_type )
	{
		InventoryItemParameter[] item_array = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData( InventoryType.Bag );
		switch( _parts_type )
		{
			case EquipPartsType.Guns:
			case EquipPartsType.Blades:
			case EquipPartsType.Shields:
			{
				break;
			}

			default:
			{
				//	確認対象外
				return true;
			}
		}

		//	対象の武器を見つけて強制着替え
		ArmsCategory equip_category = EquipDataUtility.ConvertArmsCategory( _parts_type );
		foreach( var inventory in item_array )
		{
			if( inventory.itemType != ItemType.Arms ) continue;
			var inventory_arms_cat = Singleton<ItemMasterDataManager>.Instance.ConvertArmsCategory( inventory.masterID );
			if( inventory_arms_cat != equip_category ) continue;

			SingletonMonoBehaviour<GameManager>.Instance.SetCurrentEquip( _parts_type, inventory.uniqueID, inventory.masterID );

			break;
		}

		return false;
	}	//	private bool check_invalid_arms( EquipPartsType _parts_type )


	/// <summary>
	/// ボタンが入力を受け付ける状態
	/// </summary>
	/// <param name="_enable"></param>
	public void SetEnableButton( bool _enable )
	{
		// Public wrapper over button_enable, which sets the same enable flag on every non-null
		// category radio button.
		button_enable( _enable );
	}	// SetEnableButton( bool )

}
