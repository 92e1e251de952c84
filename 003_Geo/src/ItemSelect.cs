/*
 * Shows a recycled, scrolling list of inventory items as radio buttons and reports which item is
 * selected. The constructor looks up the mask, scroll view, scroll bar and inventory-count objects
 * under the root and wires the scroll and radio-button callbacks. SetItemList wraps each parameter
 * in an ItemButtonData numbered by its array position. Whenever the scroll component reassigns a
 * pooled button to a data index, the radio state is restored by that number. Selection changes are
 * reported through the callback set by SetSelectEvent, and cleared selections report null.
 */
using System;
using System.Collections.Generic;
using Geo.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム選択
/// </summary>
public class ItemSelect
{
	//============================================================
	// DEFINE
	//============================================================
	const string PATH_MASK = "Mask";						//マスクへのパス
	const string PATH_SCROLL_VIEW = "/ScrollView";			//スクロールビューへのパス
	const string PATH_SCROLL_BAR = "ScrollBar";				//スクロールバーへのパス
	const string PATH_INVENTORY_COUNT = "InventoryCount";	//インベントリ数オブジェクトへのパス
	const string PATH_TEXT = "/text";						//インベントリ数テキストへのパス
	const string PATH_IMAGE = "/image";						//インベントリ数アイコンへのパス
	/// <summary>
	/// The message text on each button fades between these two CanvasGroup alpha values.
	/// </summary>
	const float START_BLINK_ALPHA = 0f;						//点滅開始アルファ
	const float GOAL_BLINK_ALPHA = 1f;						//点滅目標アルファ

	//============================================================
	// DELEGATE
	//============================================================
	/// <summary>
	/// 選択時のイベント
	/// </summary>
	public delegate void CallbackEvent( InventoryItemParameter _parameter );

	//============================================================
	// PRIVATE VARIABLE
	//============================================================
	GameObject gobj_root;												//自オブジェクト

	/// <summary>
	/// Taken from the first pooled button's LayoutElement preferred height, so all buttons are
	/// treated as the same height.
	/// </summary>
	float button_size = 0;												//ボタンサイズ

	ItemReuseRadioBlinkAlphaButton radio_button = null;					//通常ラジオボタン
	/// <summary>
	/// Holds the buttonNum of the selected data, not a button index, because pooled buttons are
	/// reused for different data while scrolling; -1 means nothing is selected.
	/// </summary>
	int select_button_number;											//選択したボタン番号

	GameObject gobj_inventory;											//インベントリ数オブジェクト
	Text  text_inventory_count = null;									//インベントリ数
	Image image_inventory_count = null;									//インベントリ数アイコン

	/// <summary>
	/// The scroll bar is shown only when the item count is greater than this value.
	/// </summary>
	readonly int scrollbar_show_button_count = 0;						//スクロールバー表示時ボタン数

	ItemReuseScroll item_scroll = null;									//アイテム用スクロール
	ItemReuseScrollBar scroll_bar = null;								//スクロールバー
	VerticalLayoutGroup layout_group = null;							//マスタースクロールの画面表示の縦並びグループ格納、スクロールサイズ算出に使用、２行表示３行表示切り替え

	ItemSelect.CallbackEvent callback_select_event = null;				//選択するとコールするコールバック

	BlinkAlphaAnimation button_message_animation = null;				//ボタンのメッセージ表示用のアニメーション
	/// <summary>
	/// Counts only the positive sign changes of the blink animation; it is passed to every button.
	/// </summary>
	uint change_sign_count = 0;											//符号が変わった回数

	/// <summary>
	/// Keyed by the pooled button GameObject's name, which is also the name the scroll and radio
	/// components report back.
	/// </summary>
	Dictionary<string,ItemButton> dic_item_button = new Dictionary<string, ItemButton>();			//ItemButtonクラス格納辞書
	List<ItemButtonData> list_item_button_data = new List<ItemButtonData>();						//アイテムボタンの表示用データ格納リスト

	//============================================================
	/// <summary>
	/// 選択しているItemButtonData
	/// </summary>
	public ItemButtonData	selectButtonData	{ get; private set; }

	/// <summary>
	/// 選択しているInventoryItemParameter
	/// </summary>
	public InventoryItemParameter	selectItemParameter	{ get { return ( selectButtonData == null ) ? null : selectButtonData.Parameter; } }

	/// <summary>
	/// スクロール範囲算出
	/// </summary>
	float scroll_height
	{
		get
		{
			// Buttons plus the gaps between them; for example 5 items of height 100 with spacing
			// 10 give 5*100 + 4*10 = 540.
			float height = list_item_button_data.Count*button_size + (list_item_button_data.Count-1)*layout_group.spacing;
			return height;
		}
	}

	//============================================================
	// PUBLIC METHOD
	//============================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_gobj_root">自オブジェクト</param>
	/// <param name="_scroll_bar_show_button_count">スクロールバーを表示するボタン数ボーダー</param>
	/// <param name="_item_list_type">表示するアイテム一覧タイプストアか</param>
	public ItemSelect( GameObject _gobj_root, int _scroll_bar_show_button_count, ItemListType _item_list_type )
	{
		//自体をnullチェック
		if( null == _gobj_root ){return;}

		//ルートデータ格納
		gobj_root = _gobj_root;

		//スクロールバーボタン数チェック
		scrollbar_show_button_count = _scroll_bar_show_button_count;
		
		//各オブジェクトの検索
		GameObject gobj_mask = find_child_object( PATH_MASK );

		// Unity Transform.Find returns null for a missing path, so any object missing here makes
		// the following GetComponent call fail.
		GameObject gobj_scroll_view = find_child_object( PATH_MASK + PATH_SCROLL_VIEW );
		
		//スクロールデータ格納
		item_scroll = gobj_scroll_view.GetComponent<ItemReuseScroll>();
		// From now on the scroll component calls back whenever it binds a data index to a pooled
		// button.
		item_scroll.RegisterEvent( this.on_scroll_update_event );
		layout_group = gobj_scroll_view.GetComponent<VerticalLayoutGroup>();

		GameObject gobj_scroll_bar = find_child_object( PATH_SCROLL_BAR );
		scroll_bar = gobj_scroll_bar.GetComponent<ItemReuseScrollBar>();

		//スクロール範囲調整
		ContentSizeFitter content_size_fitter = gobj_scroll_view.GetComponentWithAdd<ContentSizeFitter>();
		// Preferred-size fitting lets the scroll view's content size follow its layout group.
		content_size_fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		content_size_fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;


		//表示するアイテム一覧タイプごとの調整
		switch( _item_list_type )
		{
		case ItemListType.ShopSellMenu:
		case ItemListType.ShopBuyMenu:
		case ItemListType.Repair:
			// The animation must exist before find_button runs, because find_button only registers
			// the buttons' message CanvasGroups when it is non-null; other list types get no
			// blinking.
			button_message_animation = new BlinkAlphaAnimation(0.5f);
			button_message_animation.SetChangeSignEvent(on_change_animation_sign_event);
			break;
		default:break;
		}
		
		//ボタン検索
		find_button( PATH_MASK + PATH_SCROLL_VIEW , _item_list_type);

		//通常ボタンを検索
		radio_button = gobj_scroll_view.GetComponent<ItemReuseRadioBlinkAlphaButton>();
		// Without a radio button component no selection is possible, and scroll updates only stop
		// the blink on each rebound button.
		if( null != radio_button )
		{
			//イベント
			radio_button.SetCallbackEvent(CallbackButtonType.Select			, callback_select			);
			radio_button.SetCallbackEvent(CallbackButtonType.Play			, callback_play				);
			radio_button.SetCallbackEvent(CallbackButtonType.Stop			, callback_stop				);
		}

		//インベントリ
		gobj_inventory = find_child_object(	PATH_INVENTORY_COUNT );

		GameObject gobj_inventory_count = find_child_object(	PATH_INVENTORY_COUNT + PATH_TEXT );
		if( null != gobj_inventory_count )
		{
			text_inventory_count = gobj_inventory_count.GetComponent<Text>();
		}

		GameObject gobj_inventory_image = find_child_object(	PATH_INVENTORY_COUNT + PATH_IMAGE );
		if( null != gobj_inventory_image )
		{
			image_inventory_count = gobj_inventory_image.GetComponent<Image>();
		}

		//アイテムなし設定
		set_none_item();
	}

	/// <summary>
	/// 自オブジェクト以下のオブジェクトを探す
	/// </summary>
	/// <param name="_path_from_root">ルートからのパス</param>
	GameObject find_child_object( string _path_from_root )
	{
		// Paths are relative to the root, so nested objects are reached with "/" as in PATH_MASK +
		// PATH_SCROLL_VIEW.
		Transform child_trans = gobj_root.transform.Find(_path_from_root);
		if( null == child_trans ){return null;}
		return child_trans.gameObject;
	}

	/// <summary>
	/// 初期化する
	/// </summary>
	public void Init()
	{
		if( null != radio_button )
		{
			radio_button.DeselectImmediateAll();
		}
		// -1 cannot match any buttonNum, since numbering starts at 0, so no rebound button will be
		// reselected.
		select_button_number = -1;
		selectButtonData = null;

		if( callback_select_event != null )
		{
			// Listeners get null to mean that the selection has been cleared.
			callback_select_event( null );
		}
	}

	/// <summary>
	/// ボタン検索
	/// </summary>
	/// <param name="_path">現在検索しているパス</param>
	/// <param name="_item_list_type">表示するアイテム一覧タイプ</param>
	void find_button( string _path, ItemListType _item_list_type )
	{
		dic_item_button.Clear();

		// The button pool is fixed by the scroll component; the dictionary holds one entry per
		// pooled object, not per data item.
		GameObject[] button_array = item_scroll.arrayItemObjects;
		if( null == button_array ){return;}

		for( int ii=0; ii<button_array.Length; ii++ )
		{
			GameObject gobj_button = button_array[ii];

			ItemButton button = new ItemButton( gobj_button, _item_list_type );
			// Dictionary.Add throws on a duplicate key, so pooled buttons need distinct names.
			dic_item_button.Add( gobj_button.name, button );

			if(ii==0)
			{
				button_size = gobj_button.GetComponent<LayoutElement>().preferredHeight;
			}

			//文言表示アニメーション追加
			if(	button_message_animation	!=	null	)
			{
				Transform trans = gobj_button.transform.Find("text_message");
				// A button without a text_message child or CanvasGroup is still usable, it just
				// gets no blinking message.
				if( null == trans )	{	continue; }

				CanvasGroup gobj = trans.GetComponent<CanvasGroup> ();
				if( null == gobj )	{	continue; }

				BlinkAlphaAnimationParam<CanvasGroup> animation_param = new BlinkAlphaAnimationParam<CanvasGroup>( gobj , START_BLINK_ALPHA , GOAL_BLINK_ALPHA );
				button_message_animation.AddAnimationParam( animation_param );
			}
		}
	}

	/// <summary>
	/// 文言点滅更新を行います
	/// </summary>
	public void UpdateBlinkAlphaText()
	{
		if( button_message_animation == null)	{ return; }
		// Each call advances the shared blink, so the owner must keep calling it for the fade to
		// run.
		button_message_animation.UpdateAnimation();
	}

	/// <summary>
	/// スクロールイベント
	/// </summary>
	/// <param name="_data_num">切り替わった表示用データ</param>
	/// <param name="_button_name">更新されたボタン名</param>
	void on_scroll_update_event(int _data_num, string _button_name)
	{
		//更新番号とリストが合わない場合
		if( _data_num >= list_item_button_data.Count )
		{
			// The pool can hold more buttons than there is data; those indices leave the button
			// unchanged.
			return;
		}

		//更新されたボタンデータ取得
		ItemButton button = null;	//ボタン
		if( !dic_item_button.TryGetValue( _button_name, out button ) )
		{
			return ;
		}

		//pickerデータ変更
		button.ChangeButtonData( list_item_button_data[ _data_num ] );

		//ラジオボタンが無い場合
		if( null == radio_button )
		{
			//初期化
			callback_stop( _button_name );
			// The blink is stopped so a reused button does not keep the state it had for its
			// previous data.
			return;
		}

		//選択ボタンと同じ場合
		if( button.buttonData.buttonNum == select_button_number )
		{
			//選択状態にする
			radio_button.SelectImmediate( _button_name );
		}
		else
		{
			//選択を外す
			radio_button.DeselectImmediate( _button_name );
		}
	}

	/// <summary>
	/// ボタンが選択されたら
	/// </summary>
	/// <param name="_button_name">選択されたボタン名</param>
	void callback_select( string _button_name )
	{
		//選択ボタン番号設定
		if( !dic_item_button.ContainsKey( _button_name ) )
		{
			return;
		}
		
		ItemButtonData buttonData = dic_item_button[_button_name].buttonData;

		// Store the data number, not the button name, so the selection survives the button being
		// reused for other data.
		select_button_number = buttonData.buttonNum;

		selectButtonData = buttonData;

		if( callback_select_event != null )
		{
			// Listeners are notified before the select sound plays.
			callback_select_event( dic_item_button[_button_name].buttonData.Parameter );
		}

		//選択時のSE再生
		play_se_select();
	}

	/// <summary>
	/// 点滅するなら
	/// </summary>
	/// <param name="_button_name">選択されたボタン名</param>
	void callback_play( string _button_name )
	{
		//ボタン存在チェック
		if( !dic_item_button.ContainsKey( _button_name ) )
		{
			return;
		}

		// Start this button's own blink effect when the radio component reports play.
		dic_item_button[ _button_name ].Play();
	}

	/// <summary>
	/// 点滅が停止するなら
	/// </summary>
	/// <param name="_button_name">選択されたボタン名</param>
	void callback_stop( string _button_name )
	{
		//ボタン存在チェック
		if( !dic_item_button.ContainsKey( _button_name ) )
		{
			return;
		}

		dic_item_button[ _button_name ].Stop();
	}


	/// <summary>
	/// アイテム一覧を設定する
	/// </summary>
	/// <param name="_array_item_param">アイテム一覧</param>
	/// <param name="_move_top">一番上に移動するか</param>
	/// <param name="_enable_id_sort">表示IDで並び替えるか</param>
	public void SetItemList( InventoryItemParameter[] _array_item_param, bool _move_top, bool _enable_id_sort )
	{
		//アイテムが無い場合
		if( _array_item_param == null || _array_item_param.Length <= 0 )
		{
			// Null and empty arrays both go through set_none_item, which clears selection and
			// hides the scroll bar.
			set_none_item();
			return;
		}

		//リスト削除
		list_item_button_data.Clear();

		//データ作成
		int button_num=0;
		foreach( InventoryItemParameter param in _array_item_param )
		{
			// buttonNum is the index in the caller's array and is assigned before any sort, so
			// after sorting it no longer matches the list position.
			ItemButtonData data = new ItemButtonData( param, button_num );
			list_item_button_data.Add( data );

			button_num++;
		}

		//強制ソートフラグ立っている場合は、ID順に並び替える
		if( _enable_id_sort ){sort();}
		
		//ラジオボタンリセット
		if( null != radio_button )
		{
			// Radio states are cleared before the new data is bound to the pooled buttons.
			radio_button.DeselectImmediateAll();
		}

		//スクロールサイズ再設定
		item_scroll.SetDataSize( list_item_button_data.Count );

		//トップに移動する場合
		if( _move_top )
		{
			// Jumping to index 0 rebinds the buttons from the top; Refresh rebinds them at the
			// current scroll position.
			item_scroll.ForceDataSelect( 0 );
		}
		else //移動しない場合
		{
			item_scroll.Refresh();
		}

		//スクロール表示設定
		bool is_scroll_show = ( list_item_button_data.Count > scrollbar_show_button_count ) ? true : false;
		// For example with a threshold of 4, five items show the bar and four items hide it.
		if( null != scroll_bar ){scroll_bar.SetVisible( is_scroll_show );}

		//初期化
		Init();
	}

	/// <summary>
	/// ソート
	/// </summary>
	void sort()
	{
		list_item_button_data.Sort
		(
			( ItemButtonData a , ItemButtonData b )
			=>
			{
				int ret = 0;
				// Sorts ascending by displayID; equal displayIDs are ordered by uniqueID, with the
				// difference cast to int.
				ret = a.Parameter.displayID - b.Parameter.displayID;
				if( ret == 0 ){ret = (int)(a.Parameter.uniqueID - b.Parameter.uniqueID);}
				return ret;
			}
		);
	}

	/// <summary>
	/// アイテムなしで設定する
	/// </summary>
	void set_none_item()
	{
		//選択ボタンナシ
		select_button_number = -1;
		selectButtonData = null;

		//一覧消す
		list_item_button_data.Clear();

		//ラジオボタンリセット
		if( null != radio_button )
		{
			radio_button.DeselectImmediateAll();
		}

		//スクロールサイズ再設定
		item_scroll.SetDataSize( 0 );

		//トップに移動
		item_scroll.ForceDataSelect( 0 );

		//スクロール表示設定
		if( null != scroll_bar ){scroll_bar.SetVisible( false );}

		//選択イベント発生
		if( callback_select_event != null )
		{
			// Fires with null like Init. During construction no callback is set yet, so nothing is
			// sent.
			callback_select_event( null );
		}
	}
	
	/// <summary>
	/// 表示
	/// </summary>
	public void SetVisible( bool _visible )
	{
		gobj_root.SetActive( _visible );
	}

	/// <summary>
	/// インベントリ表示数設定
	/// </summary>
	/// <param name="_current_count">現在保持数</param>
	/// <param name="_max_count">最大保持数</param>
	public void SetInventoryCount( int _current_count, int _max_count )
	{
		if( null == text_inventory_count ){return;}
		// Shown as "current/max", for example 12/50.
		text_inventory_count.text = string.Format("{0}/{1}",_current_count, _max_count );
	}

	/// <summary>
	/// インベントリ表示フラグ設定
	/// </summary>
	/// <param name="_visible">表示フラグ</param>
	public void SetVisibleInventory( bool _visible )
	{
		if( null == gobj_inventory ){return;}
		// Hides or shows the whole inventory-count object, including its text and icon.
		gobj_inventory.SetActive( _visible );
	}

	/// <summary>
	/// インベントリアイコン設定
	/// </summary>
	/// <param name="_type">インベントリタイプ</param>
	public void SetInventoryIcon( GameParameter.InventoryType _type )
	{
		if( null == image_inventory_count ){return;}
		switch(_type)
		{
		//キャラに関連しているインベントリ
		case GameParameter.InventoryType.Bag:
			// Only the Bag inventory shows the icon; Garage and every other type hide it.
			image_inventory_count.gameObject.SetActive(true);
			break;
		//アカウントに関連しているインベントリ
		case GameParameter.InventoryType.Garage:
			image_inventory_count.gameObject.SetActive(false);
			break;
		default:
			image_inventory_count.gameObject.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// Enable設定
	/// </summary>
	/// <param name="_enable">選択可能かどうか</param>
	public void SetButtonEnable( bool _enable )
	{
		// Turns selection on or off at the radio component; without one the call does nothing.
		if( null != radio_button ){radio_button.SetEnable( _enable );}
	}

	/// <summary>
	/// 選択イベントコールバック設定
	/// </summary>
	/// <param name="_callback_select_event">選択イベント</param>
	public void SetSelectEvent( ItemSelect.CallbackEvent _callback_select_event )
	{
		// Replaces any previous listener; passing null stops notifications.
		callback_select_event = _callback_select_event;
	}

	/// <summary>
	/// アニメーション符号が変わった際のイベントを受け取ります
	/// </summary>
	/// <param name="_sign">符号</param>
	private void on_change_animation_sign_event( float _sign )
	{
		// Only changes to a non-negative sign are counted, so each full blink cycle counts once.
		if( _sign < 0 )				{	return; }

		change_sign_count++;
		if( change_sign_count >= uint.MaxValue )
		{
			// The counter goes back to 0 before it can overflow.
			change_sign_count = 0;
		}

		// Every pooled button gets the same count, keeping their message displays in step.
		foreach( ItemButton button in dic_item_button.Values )
		{
			//アイテムボタンのメッセージ表示コンポーネントを制御
			button.ChangeAnimationSignTextMessage( change_sign_count );
		}
	}

	/// <summary>
	/// 選択時のSE再生
	/// </summary>
	private void play_se_select()
	{
		// Plays through the shared SoundManager singleton instance.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
	}

	/// <summary>
	/// リストタイプ変更
	/// </summary>
	/// <param name="_type">リストタイプ</param>
	public void ChangeListType( ItemListType _type )
	{
		foreach( ItemButton button in dic_item_button.Values )
		{
			// Only the existing pooled buttons are updated; the bound data and selection stay as
			// they are.
			button.ChangeViewType( _type );
		}
	}
	//===========================================END= PUBLIC METHOD
}
