/*
 * Drives the item menu's button row: Category, Sort, Extend, Destroy and Detail buttons found
 * under ItemMenuManager's object tree, each wired to one shared callback that receives the
 * button's MenuType index. Clicks go from callback_button_event to excute_button_event, which
 * opens the category view, the bag extension or a confirmation box and moves ItemMenuManager into
 * MessageWindow; the confirm callbacks then send dispose or use requests through
 * InventoryCommManager and restore the previous state. SetButtonParameter must be given the
 * selected inventory item to set the Detail label and to enable or deactivate Detail and Destroy,
 * and it keeps that item in show_parameter so later refreshes can apply it again. The manager
 * singletons are fetched at each call, not stored.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;

/// <summary>
/// アイテム選択画面用ボタン一覧
/// </summary>
public class ItemSelectMenu
{
    //----------------------------------------------------------------
    /// <summary> 遷移ボタンのアクセスパス </summary>
	private const string PATH_CHANGE_MENU	= "ChangeMenu";
	private const string PATH_CATEGORY_BUTTON="/ItemCategoryButton";
	private const string PATH_SORT_BUTTON	="/ItemSortButton";
	private const string PATH_EXTEND_BUTTON	="ItemExtendButton";

    /// <summary> 詳細ボタンのアクセスパス </summary>
	private const string PATH_DETAIL_MENU = "ItemDetailMenu";
	private const string PATH_DESTROY_BUTTON="/ItemDestroyButton";
	private const string PATH_DETAIL_BUTTON	="/ItemDetailButton";
	private const string PATH_TEXT			="text";
    private const string PATH_PRICE_TEXT    = "TextNum";

    //----------------------------------------------------------------
    /// <summary> 選択できるメニューのタイプ </summary>
	private enum MenuType
	{
		/// <summary>
		/// Member order is both the index into array_button and the integer the shared click
		/// callback receives, so reordering changes which button each slot and each click refers
		/// to.
		/// </summary>
		Category,
		Sort,
		Extend,
		Destroy,
		Detail,
	}

    //----------------------------------------------------------------
    /// <summary> どのアイテムが選択されているか持っておく </summary>
	private InventoryItemParameter show_parameter = null;

    //----------------------------------------------------------------
    /// <summary> ボタン受付用 </summary>
	private CommonButton[] array_button = new CommonButton[System.Enum.GetNames(typeof(MenuType)).Length];

    //----------------------------------------------------------------
    private Text text_category;
    private Text text_detail;

    /// <summary>
    /// Wraps the OrbTextUI on the Extend button; stays null when that button or component is not
    /// found.
    /// </summary>
    private OrbText orb_text;
    /// <summary>
    /// Set from the TextNum child of the Extend button; stays null when the Extend button is
    /// absent.
    /// </summary>
    public Text text_extend_price;

    //----------------------------------------------------------------
    /// <summary>
    /// コンストラクタ。
    /// ボタンとテキストの参照を取得して初期化。
    /// </summary>
	public ItemSelectMenu()
	{
		// Must run first, since every reference taken below reads array_button, which SetupButton
		// fills by MenuType index.
		SetupButton();

		// オーブ調整
        CommonButton button_extend = array_button[(int)MenuType.Extend];
		// SetupButton leaves unfound slots null, so the Extend button is checked before its
		// components are read.
		if (null != button_extend)
		{
			OrbTextUI orb = button_extend.gameObject.GetComponent<OrbTextUI>();
			if (null != orb)
			{
				orb_text = new OrbText(orb);
			}
		}

		// テキスト参照
		Transform transform_text = array_button[(int)MenuType.Category].transform.Find(PATH_TEXT);
		if ( null != transform_text )
		{
			text_category = transform_text.GetComponent<Text>();
		}

		transform_text = array_button[(int)MenuType.Detail].transform.Find(PATH_TEXT);
		if ( null != transform_text )
		{
			text_detail = transform_text.GetComponent<Text>();
		}
        // The price label is searched only under an existing Extend button; otherwise
        // transform_text becomes null and text_extend_price is not set.
        transform_text = (null != button_extend) ? button_extend.transform.Find(PATH_PRICE_TEXT) : null;
		if ( null != transform_text )
		{
            text_extend_price = transform_text.GetComponent<Text>();
        }

		// Sort is hidden right after it is wired, and this class never activates it again.
		array_button[(int)MenuType.Sort].gameObject.SetActive(false);

		// 拡張されてるので元の位置に戻す。
		array_button[(int)MenuType.Category].GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}

    /// <summary>
    /// TextDataManagerのインスタンスを取得する
    /// </summary>
    /// <value>The text data manager.</value>
    private TextDataManager text_data_manager		{ get { return Singleton<TextDataManager>.Instance; } }

    //----------------------------------------------------------------
    /// <summary>
    /// ボタンによって、コンポーネントが見つかるパスが違うのでそこを返す
    /// </summary>
    /// <returns></returns>
	private string GetButtonComponentPath( MenuType _type )
	{
		string result = string.Empty;

		// Category, for example, yields "ChangeMenu/ItemCategoryButton", while Extend has no
		// parent prefix and is searched as "ItemExtendButton"; a value outside MenuType gets the
		// empty string.
		switch ( _type )
		{
		case MenuType.Category:	return PATH_CHANGE_MENU+PATH_CATEGORY_BUTTON;
		case MenuType.Sort:		return PATH_CHANGE_MENU+PATH_SORT_BUTTON;
		case MenuType.Extend:	return PATH_EXTEND_BUTTON;
		case MenuType.Destroy:	return PATH_DETAIL_MENU+PATH_DESTROY_BUTTON;
		case MenuType.Detail:	return PATH_DETAIL_MENU+PATH_DETAIL_BUTTON;

		default: break;
		}

        return result;
	}

    //----------------------------------------------------------------
    /// <summary>
    /// アイテム選択画面のボタン位置取ってきて参照を持っておく
    /// </summary>
	private void SetupButton()
	{
        // The loop index is both the MenuType and the number each button hands back on click, so
        // slot i always holds the button for (MenuType)i.
        int array_num = array_button.Length;
        for(int i = 0 ; i < array_num; ++ i)
         {
            string path = GetButtonComponentPath( (MenuType)i );

            GameObject button_obj = SingletonMonoBehaviour<ItemMenuManager>.Instance.FindChildObject( path );
            
            // 探してもないボタンはある。例えば素材アイテムは詳細ボタンもない
            if( button_obj == null )
            {
                 // Skipped slots stay null, which callback_button_event and the Extend helpers
                 // check for.
                 continue;
            }

			CommonButton common = button_obj.GetComponent<CommonButton>();
			// One callback serves all five buttons and tells them apart by the integer i
			// registered here.
			common.SetResponse( new CommonButton.CallbackWithInteger(callback_button_event), i );

			array_button[i] = common;

			// テキストの参照を持っておく
			GameObject text_obj = SingletonMonoBehaviour<ItemMenuManager>.Instance.FindChildObject( path + "/" + PATH_TEXT );
            Text tx                 = text_obj.GetComponent<Text>();
            // Category and Detail get an empty label here; SetCategoryName and SetButtonParameter
            // fill them in later.
            tx.text                 = button_text( (MenuType)i );
         }
	}


    //----------------------------------------------------------------
	private void excute_button_event( MenuType _type, ItemButtonData _select_button_data )
	{
		// Runs the clicked button's action with the selection read at click time, then registers
		// that button's callback again at the end.
		switch( _type )
		{
		// 「カテゴリ選択」呼び出し
		case MenuType.Category:
			// Category returns here, so its button skips the re-registration at the bottom of the
			// method.
			SingletonMonoBehaviour<ItemMenuManager>.Instance.CategoryShow();
			play_se_select();
			return;

		// 「ソート方法選択」呼び出し
		case MenuType.Sort:
			play_se_select();
			break;

		// 「拡張パーツリストを参照」呼び出し
		case MenuType.Extend:
			SingletonMonoBehaviour<ItemMenuManager>.Instance.RequestStartExtendBag();
			play_se_select();
			break;

		case MenuType.Destroy:
            // The confirmation opens only when something is selected and ItemMenuManager allows
            // entering MessageWindow; otherwise the click only re-registers the button.
            if( _select_button_data != null &&
                SingletonMonoBehaviour<ItemMenuManager>.Instance.CanChangeState( ItemMenuManager.ItemState.MessageWindow ) )
            {
    			// callback_destroy runs on confirm and ChangePrevItemState is handed over as the
    			// other action; the state switch to MessageWindow follows after the box is shown.
    			SingletonMonoBehaviour<ItemMenuMessageBox>.Instance.ShowDestroyMessage(
    				_select_button_data.Name,
    				_select_button_data.Parameter.Amount,
    				this.callback_destroy,
    				SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState );
    			SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangeItemState( ItemMenuManager.ItemState.MessageWindow );
    			play_se_decide();
            }
            break;

		case MenuType.Detail:
			if( _select_button_data != null )
			{
				// The decide sound plays for any selection, even when the type falls to the
				// default case or the state change is refused.
				play_se_decide();


				// Items open a use confirmation that leads to callback_item_use, equipment goes to
				// equip_change, and other rough types do nothing.
				switch ( ItemMasterDataManager.ConvertRoughItemType( _select_button_data.Parameter.itemType ) )
				{
				// 使う
				case RoughItemType.Item:
                    if( SingletonMonoBehaviour<ItemMenuManager>.Instance.CanChangeState( ItemMenuManager.ItemState.MessageWindow ) )
                    {
                        SingletonMonoBehaviour<ItemMenuMessageBox>.Instance.ShowItemUseMessage
                            ( _select_button_data.Name, this.callback_item_use, SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState );
                        SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangeItemState( ItemMenuManager.ItemState.MessageWindow );
                    }
                    break;

				// 装備する
				case RoughItemType.Equip:
					this.equip_change();
					break;

				default:
					break;
				}
			}
			break;

		default:
			break;
		}

		// ボタン受付復活
		array_button[(int)_type].SetResponse( new CommonButton.CallbackWithInteger(callback_button_event), (int)_type );
	}

	//----------------------------------------------------------------
	/// <summary>
	/// ボタンにくっつけたコールバックを実行
	/// </summary>
	/// <param name="_button_num">Button number.</param>
	private void callback_button_event( int _button_num )
	{
        // Rejects payloads outside 0 to 4, the MenuType range, before array_button is indexed.
        if ( _button_num < 0 || _button_num >= System.Enum.GetNames( typeof( MenuType ) ).Length )
        {
            return;
        }

		CommonButton common = array_button[_button_num];
		if ( null == common )
		{
			return;
		}

	
		// Taken from ItemMenuManager at click time rather than from show_parameter, so it can be
		// null when nothing is selected.
		ItemButtonData select_button_data = SingletonMonoBehaviour<ItemMenuManager>.Instance.selectButtonData;

		excute_button_event( (MenuType)_button_num, select_button_data );
	}

	//----------------------------------------------------------------
	/// <summary>
	/// 「捨てる」確定コールバック
	/// </summary>
	private void callback_destroy()
	{
		// Reads the id from the manager's current selection, so the confirmed item has to still be
		// selected when this runs.
		long id = SingletonMonoBehaviour<ItemMenuManager>.Instance.selectButtonData.Parameter.uniqueID;

		// 「ゴミ捨て」通信(捨てるものを指定)
		SingletonDeletable<InventoryCommManager>.Instance.DisposeItemReq(
			InventoryType.Bag,
			id,
			callback_dispose_finish_item );

		// Returns to the previous state right after sending, without waiting for the dispose
		// response.
		SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState();
	}

    //----------------------------------------------------------------
	/// <summary>
	/// 「ゴミ捨て」通信コールバック
	/// </summary>
	/// <param name="_result"> Result.</param>
	/// <param name="_packet"> Packet.</param>
	private void callback_dispose_finish_item( ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet )
	{
		DisposeItemRes response = ReqResTimeoutTask.ResponsePacketCast<DisposeItemRes>( _packet );

	
		if( _result == ReqResTimeoutResult.Success
		&&  response != null )
		{
			if( response.Result != RequestResult.Success )
			{

			}
		}

		// The bag list is requested again whatever the result, timeout included, so the shown
		// inventory follows the server's.
		inventory_list_req();
	}

	//----------------------------------------------------------------
	/// <summary>
	/// 持ち物リスト通信
	/// </summary>
	private void inventory_list_req()
	{
        SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq( InventoryCommManager.InventoryListReqType.Bag, false );
	}

    //----------------------------------------------------------------
	/// <summary>
	/// 「アイテムを使う」決定コールバック
	/// </summary>
	private void callback_item_use()
	{
		// The item is fetched again from InventoryDataManager by unique id, and its stored type
		// decides the branch.
		long id = SingletonMonoBehaviour<ItemMenuManager>.Instance.selectButtonData.Parameter.uniqueID;
		InventoryItemParameter param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem( InventoryType.Bag, id );

		// Order tickets go to the server with callback_item_use_order_ticket, which restores the
		// menu state; this branch does not change the state itself.
		if( param != null && param.itemType == ItemType.OrderTicket )
		{
			// Inside Field3D the player's field object id is sent; elsewhere InvalidFieldObjectId
			// is sent.
			if( SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.Field3D ) )
			{
				SingletonDeletable<InventoryCommManager>.Instance.UseItemUniqueIDReq( id, SingletonMonoBehaviour<GameManager>.Instance.playerController.FieldObjectId, callback_item_use_order_ticket );
			}
			else
			{
				SingletonDeletable<InventoryCommManager>.Instance.UseItemUniqueIDReq( id, FieldObjectId.InvalidFieldObjectId, callback_item_use_order_ticket );
			}
		}
		else
		{
			if( SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.Field3D ) )
			{
				// オペレーションがプレイヤーに対して入る形になってるので、プレイヤーに直接アイテム使わせる
				IPlayerItemUse opunit = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerItemUse>( OperationUnitType.PlayerItemUse );
				// In Field3D the item is used through the player's PlayerItemUse unit and the
				// returned action is reserved for sending, instead of the direct request used
				// outside the field.
				ActionControl.ACTIONS action_control = opunit.UseItemUniqueID( id );
				SingletonMonoBehaviour<GameManager>.Instance.playerController.ReserveSendPlayerAction( action_control, 0, false );
				
				// 100%で使えなくなるかもしれないので再表示
				SetButtonParameter( show_parameter );
			}
			else
			{
				// The request outside the field has no callback, so its result is not handled in
				// this class.
				SingletonDeletable<InventoryCommManager>.Instance.UseItemUniqueIDReq( id, FieldObjectId.InvalidFieldObjectId, null );
			}
			
			// 消費の変更差分が入ったので取得し直す
			SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag( InventoryDirtyFlag.Bag );
			// Both non-ticket paths leave the message window here at once rather than after a
			// response.
			SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState();
		}
	}

	//----------------------------------------------------------------
	/// <summary>
	/// 「オーダーチケットを使う」完了コールバック
	/// </summary>
	/// <param name="_use_item_res"> Use item res.</param>
	private void callback_item_use_order_ticket( UseItemRes _use_item_res )
	{
		// Every path ends in ChangePrevItemState or OnEscape, either directly or from the close
		// action of a message box.
		if( _use_item_res == null )
		{
			// レスポンスなし
			SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState();
			return;
		}

		// The ticket is found by the id the server reports, so its order name can be put into the
		// message.
		InventoryItemParameter param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem( InventoryType.Bag, _use_item_res.UsedItemUniqueId );

		if( param == null )
		{
			// 使ったはずのオーダーチケットのパラメータが見つからない
			SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState();
			return;
		}

		switch( _use_item_res.Result )
		{
			// 成功
		case UseItemRes.ResultType.Success:
			// The bag is marked dirty and OnEscape is called only after the player closes the
			// success message.
			OrderMessageBox.ShowCommon(
				string.Format( Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.MessageBoxTicketSuccess ),
				               OrderCommon.GetOrderNameFromTicket( param ) ),
				() =>
				{
					SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag( InventoryDirtyFlag.Bag );
					SingletonMonoBehaviour<ItemMenuManager>.Instance.OnEscape();
				} );
			break;

			// 他のオーダーが発注済み
		case UseItemRes.ResultType.StillHasEffect:
			OrderMessageBox.ShowCommon(
				string.Format( Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.MessageBoxTicketHasEffect ),
				               OrderCommon.GetOrderNameFromTicket( param ) ),
				() =>
				{
					SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState();
				} );
			break;

			// 失敗
		default:
			SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangePrevItemState();
			break;
		}
	}

    /// <summary>
    /// 使うボタンのリセット
    /// </summary>
    public void ResetItemUseButton()
    {
        // While the menu is hidden nothing is refreshed; otherwise Refresh runs first and
        // SetButtonParameter then evaluates Detail and Destroy again for show_parameter.
        if ( !SingletonMonoBehaviour<ItemMenuManager>.Instance.isShow )
        {
            return;
        }

        // IDからアイテム情報を探し出し、所持しているか検証
        SingletonMonoBehaviour<ItemMenuManager>.Instance.Refresh();

        // ボタンをセット
        SetButtonParameter( show_parameter );
    }

	//----------------------------------------------------------------
	/// <summary>
	/// 「装備品変更」
	/// </summary>
	private void equip_change()
	{
		// 装備部位を見て装備変更処理。
		// パーツタイプはサーバのintが入ることがあるので別途確認

		InventoryItemParameter param = SingletonMonoBehaviour<ItemMenuManager>.Instance.selectButtonData.Parameter;
		
		// The route depends on both the item type and the arms category looked up from the master
		// id.
		ItemType equip_type = param.itemType;
		Geo.Common.GameParameter.ArmsCategory category = Singleton<ItemMasterDataManager>.Instance.ConvertArmsCategory( param.masterID );

		switch ( equip_type )
		{
		case ItemType.Arms:
			switch ( category )
			{
                // ロールか供給ユニットはパーツ装備
			case Geo.Common.GameParameter.ArmsCategory.Upgrades:
            case Geo.Common.GameParameter.ArmsCategory.Bullets:
				SingletonMonoBehaviour<ItemMenuManager>.Instance.PartsChangeShow( param.masterData );
				break;

                // 捕食ユニットは、スロットタイプで見る
			case Geo.Common.GameParameter.ArmsCategory.PredatorUnits:
                // Main-slot predator units swap a single item directly; other slot types open the
                // parts change screen, as upgrades and bullets do.
                if ( param.masterData.PredatorUnitsSlotLimitType == PredatorUnitsSlotLimitType.Main )
                {
			        one_equip_change( param );
                }
                else
                {
				    SingletonMonoBehaviour<ItemMenuManager>.Instance.PartsChangeShow( param.masterData );
                }
				break;

			default:
				one_equip_change( param );
				break;
			}
			break;

		case ItemType.Avatar:
            one_equip_change( param );
			break;

		// Any other item type opens nothing.
		default:
			return;
		}

	}

	//----------------------------------------------------------------
	/// <summary>
	/// 要素をひとつ装備変更する場合
	/// </summary>
	/// <param name="_param">Parameter.</param>
	private void one_equip_change( InventoryItemParameter _param )
	{
		// The part type picks the slot whose equipped unique id charaParam returns, and that id is
		// resolved to the Bag entry shown as the current equipment.
		EquipPartsType type = EquipDataUtility.GetEquipPartsType( _param.masterData );
		long equip_id = SingletonMonoBehaviour<GameManager>.Instance.charaParam.GetEquipUniqueID( type );

		// 今装備してるものを参照
		InventoryItemParameter current_equip = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem( InventoryType.Bag, equip_id );

		// なんか変更するよ
		SingletonMonoBehaviour<ItemMenuManager>.Instance.ShowEquipChange( current_equip, type, false );
	}

    //----------------------------------------------------------------
    /// <summary>
    /// カテゴリ名をセット
    /// </summary>
    /// <param name="_name"> Category name.</param>
	public	void	SetCategoryName( string _name )
	{
		text_category.text = _name;
	}

    //----------------------------------------------------------------
    /// <summary>
    /// ボタンに設定するアイテム情報
    /// </summary>
    /// <param name="_param">Parameter.</param>
	public	void	SetButtonParameter( InventoryItemParameter _param )
	{
		// Stored before the null check, so a null also clears what ResetItemUseButton and the
		// in-field item use apply again.
		show_parameter = _param;
		if ( _param == null )
		{
			array_button[(int)MenuType.Destroy].gameObject.SetActive(false);
			array_button[(int)MenuType.Detail ].gameObject.SetActive(false);
			return;
		}

		// 詳細系の表示を変える
		RoughItemType rough_item_type = ItemMasterDataManager.ConvertRoughItemType( _param.itemType );
		
		// Other rough types return here, before Detail and Destroy are touched, so both keep their
		// previous state.
		switch ( rough_item_type )
		{
		case RoughItemType.Item:	text_detail.text = text_data_manager.GetChoiceText( WordsAndText.ChoiceTextID.Use ); break;
		case RoughItemType.Equip:	text_detail.text = text_data_manager.GetMenuTextData( WordsAndText.MenuTextID.SubIconName_Equip ); break;
		default:	return;
		}
        // 装備品かの判断に使う変数
        ItemMasterData master_data  = Singleton<ItemMasterDataManager>.Instance.Find( _param.masterID );

        int button_num = (int)MenuType.Detail;
		// Without a master record the method stops after the label is set, leaving both buttons as
		// they were.
		if ( master_data == null )
		{
			return;
		}

		// Usable items are deactivated, checked in this order, during Briefing, when the item's
		// EnableInt exceeds the player's totalIntelligence, or while the player is already using
		// an item; EnableInt 30 against totalIntelligence 25 deactivates it, while 25 against 25
		// leaves it responding.
		if ( Geo.Common.GameParameter.ItemTypeExtension.IsUsable( master_data.ItemType ) )	// アイテム系（条件を満たして
		{
            // ブリーフィング中はアイテムを使用できない
           if ( SingletonMonoBehaviour<SceneManager>.Instance.isCurrentScene( Scenes.Briefing ) )
            {
                array_button[button_num].SetDeactive();
            }
            else if ( _param.masterData.EnableInt > SingletonMonoBehaviour<PlayerStatusManager>.Instance.totalIntelligence ) // 条件を満たしてなければ無効
			{
				array_button[button_num].SetDeactive();
			}
			else if( SingletonMonoBehaviour<GameManager>.Instance.playerController.isItemUsing )
			{
				// アイテム使用中
				array_button[button_num].SetDeactive();
			}
			else
			{
				array_button[button_num].SetResponse( new CommonButton.CallbackWithInteger(this.callback_button_event), button_num );
			}

			// Shown in every usable case, so a deactivated Detail button stays visible.
			array_button[button_num].gameObject.SetActive(true);
		}
		else	// 装備系
		{
            // パーツ同士はパーツ差し替えを行うので隠さない。使い勝手の問題
			if ( master_data.ItemType == ItemType.Arms || master_data.ItemType == ItemType.Avatar )	// 装備品なら男女判定なしで表示して
			{
                    array_button[button_num].gameObject.SetActive(true);
			}
			else
			{
				// Other non-usable types hide Detail but still reach the response step below.
				array_button[button_num].gameObject.SetActive(false);
			}

 			
			// Avatar items for the other gender stay visible but deactivated; everything else in
			// this branch gets the click callback back.
			if ( master_data.ItemType == ItemType.Avatar && Geo.Common.GameParameter.Gender.IsMatch( master_data.TargetGender, SingletonMonoBehaviour<GameManager>.Instance.sexType ) == false )	// 男女違うなら無効にして
			{
				array_button[button_num].SetDeactive();
			}
			else
			{
                array_button[button_num].SetResponse( new CommonButton.CallbackWithInteger(this.callback_button_event), button_num );
			}
		}

		// 捨てるボタン調整
		int button_num_discard = (int)MenuType.Destroy;
		// Locked items and the item currently equipped cannot be discarded; the Destroy button is
		// shown either way.
		if ( _param.isLock || this.is_equip_item( _param ) == true )
		{
			 array_button[button_num_discard].SetDeactive();
		}
		else
		{
			array_button[button_num_discard].SetResponse( new CommonButton.CallbackWithInteger(this.callback_button_event), button_num_discard );
		}
		array_button[(int)MenuType.Destroy].gameObject.SetActive(true);
	}

    /// <summary>
    /// Returns true only for an equipment item whose unique id is the one equipped in the part slot
    /// charaParam reports for it; a missing charaParam or a non-equipment item gives false.
    /// </summary>
    bool is_equip_item( InventoryItemParameter _param )
    {
        CharaParam player_state = SingletonMonoBehaviour<GameManager>.Instance.charaParam;

        if( player_state == null )
        {
            return false;
        }

        RoughItemType item_type = ItemMasterDataManager.ConvertRoughItemType( _param.itemType );

        if ( item_type != RoughItemType.Equip )
        {
            return false;
        }

        // The slot comes from the unique id, and the id equipped in that slot is then compared, so
        // an item that is not equipped fails the comparison.
        EquipPartsType parts_type = player_state.GetEquipPartsType( _param.uniqueID );

        if ( _param.uniqueID != player_state.GetEquipUniqueID( parts_type ) )
        {
            return false;
        }

        return true;
    }


    //----------------------------------------------------------------
    /// <summary>
    /// メニュー種に応じたボタンテキストを返す
    /// </summary>
    /// <returns></returns>
    /// <param name="_menu_type"> Menu type.</param>
	private string button_text( MenuType _menu_type )
	{
		// Category and Detail, like any type without a case, get the empty string.
		string result = string.Empty;

		switch ( _menu_type )
		{
		// 「拡張」
		case MenuType.Extend	: result = text_data_manager.GetChoiceText( WordsAndText.ChoiceTextID.Extend ); break;
	
		// 「ソート」
		case MenuType.Sort		: result = text_data_manager.GetChoiceText( WordsAndText.ChoiceTextID.Sort ); break;
	
		// 「捨てる」
		case MenuType.Destroy	: result = text_data_manager.GetChoiceText( WordsAndText.ChoiceTextID.Destroy ); break;

		default: break;
		}

        return result;
	}

    //----------------------------------------------------------------
    /// <summary>
    /// ボタンの有効無効
    /// </summary>
    /// <param name="_enable"> If set to <c>true</c> enable.</param>
	public	void	SetButtonEnable( bool _enable )
	{
		// foreach gives no index, so index is advanced on every path to stay equal to the slot's
		// MenuType; a missed increment would wire later buttons to the wrong action.
		int index = 0;
		foreach ( CommonButton common_button in array_button )
		{
			// ボタンがない
			if ( null == common_button )
			{
				++index;
				continue;
			}

			// Deactivated buttons are left alone both ways, so enabling all does not bring back
			// buttons that SetButtonParameter or DisableExtendButton turned off.
			if ( common_button.isDeactive )
			{
				++index;
				continue;
			}

			if ( _enable )
			{
				common_button.SetResponse( new CommonButton.CallbackWithInteger(callback_button_event), index );
			}
			else
			{
				// When disabling, the selected button keeps its response.
				if ( !common_button.isSelected )
				{
					common_button.SetNonResponse();
				}
			}
			++index;
		}
	}


    //----------------------------------------------------------------
    /// <summary>
    /// SE再生 - 決定
    /// </summary>
	private void	play_se_decide()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}

    //----------------------------------------------------------------
    /// <summary>
    /// SE再生 - 選択
    /// </summary>
	private void	play_se_select()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}

    /// <summary>
    /// Deactivates the Extend button if it was found; EnableExtendButton gives it the shared click
    /// callback again with the Extend index.
    /// </summary>
    public void DisableExtendButton()
    {
        CommonButton extend_button = array_button[(int)MenuType.Extend];
        if( extend_button == null )
        {
            return;
        }

        extend_button.SetDeactive();
    }

    public void EnableExtendButton()
    {
        CommonButton extend_button = array_button[(int)MenuType.Extend];
        if( extend_button == null )
        {
            return;
        }

        // The method group converts to the CommonButton callback delegate, the same one registered
        // elsewhere through an explicit new.
        extend_button.SetResponse( callback_button_event, (int)MenuType.Extend );
    }
}
