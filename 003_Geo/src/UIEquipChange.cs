/*
 * Runs a popup that compares the currently equipped item with a requested replacement and asks the
 * player to confirm the change. Awake builds two ItemDetail panels from a prefab, so it must run
 * before Show. Show fills both panels, works out the slot cost for cost-limited categories and
 * lays the window out side by side, or with the requested item alone when nothing is equipped. It
 * then registers the window with WindowFocusManager. Decide sends an equip-change request and, on
 * success, a refresh of the equip list. The caller's decide or cancel callback runs from the
 * request's reply, and Update keeps the arrow between the panels bouncing.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;
using Geo.Common;
using Geo.Common.GameParameter;

public class UIEquipChange : MonoBehaviour , IWindow
{
	#region 定数
	/// <summary>
	/// Background size for the two-panel layout; show_setting swaps in ONE_BIG_WIN_BG_SIZE when
	/// only the requested item is shown.
	/// </summary>
	private static readonly Vector2 DEFAULT_WIN_BG_SIZE 		= new Vector2( 1800f, 926f );
	private static readonly Vector2 ONE_BIG_WIN_BG_SIZE 		= new Vector2( 1000f, 926f );
	private static readonly Vector2 ONE_SMALL_WIN_BG_SIZE 		= new Vector2( 1000f, 600f );
	private static readonly Vector2 DEFAULT_DETAIL_POS 			= new Vector2(    0f,    0f );
	private static readonly Vector2 DEFAULT_TITLE_POS 			= new Vector2(    0f,  358f );
	private static readonly Vector2 SMALL_TITLE_POS 			= new Vector2(    0f,  210f );
	private static readonly Vector2 DEFAULT_MESSAGE_POS 		= new Vector2(    0f, -280f );
	private static readonly Vector2 SMALL_MESSAGE_POS 			= new Vector2(    0f,  -80f );
	private static readonly Vector2 DEFAULT_COST_MESSAGE_POS 	= new Vector2(  680f,  290f );
	private static readonly Vector2 ONE_COST_MESSAGE_POS 		= new Vector2(  250f,  293f );
	private static readonly Vector2 DEFAULT_TITLE_BG_SIZE 		= new Vector2( 1730f,    8f );
	private static readonly Vector2 ONE_TITLE_BG_SIZE 			= new Vector2(  830f,    8f );
	private static readonly Vector2 ITEM_BG_SIZE_BIG 			= new Vector2(  830f,  500f );
	private static readonly Vector2 ITEM_BG_SIZE_SMALL 			= new Vector2(  830f,   98f );
	
	/// <summary>
	/// Tints for the projected slot cost: the down colour when the new item costs less than the old
	/// one, the up colour when it costs more. set_slot_cost turns each into a hex rich-text colour
	/// tag.
	/// </summary>
	private static readonly Color   COST_UP_COLOR				= new Color32( 200, 0,   0, 255 );
	private static readonly Color   COST_DOWN_COLOR				= new Color32(   0, 90, 140, 255 );
	#endregion


	#region ウィンドウリサイズ関連
	/// <summary>
	/// Decide goes at the right x and cancel at the left x; show_setting only uses
	/// DEFAULT_BUTTON_POS_Y.
	/// </summary>
	private const float LEFT_BUTTON_POS_X 			= -200f;
	private const float RIGHT_BUTTON_POS_X 			=  200f;
	private const float DEFAULT_BUTTON_POS_Y 		= -363f;
	private const float SMALL_BUTTON_POS_Y 			= -190f;

	/// <summary>
	/// Panel x positions: current item on the left, requested item on the right, or the requested
	/// item centred when shown alone.
	/// </summary>
	private const float LEFT_POS_X 					= -450f;
	private const float RIGHT_POS_X 				=  450f;
	private const float CENTER_POS_X 				=  0f;
	private const float BIG_SIZE_POS_Y 				= 10f;
	private const float SMALL_SIZE_POS_Y 			= -140f;

	/// <summary>
	/// The arrow swings between x = -15 and x = +15; the move to the right takes 0.1 s and the move
	/// back to the left takes 0.5 s.
	/// </summary>
	private const float ANIMATION_SIZE	 			= 15f;
	private const float RIGHT_ANIMATION_TIME 		= 0.1f;
	private const float LEFT_ANIMATION_TIME 		= 0.5f;
	#endregion
	
	#region フィールド
	[SerializeField]
	private GameObject						prefab_item_detail	= null;
	
	[SerializeField]
	private AttachEquipObject				attach_current_equip	= null;	//装備変更前ののステータス
	[SerializeField]
	private AttachEquipObject				attach_request_equip	= null;	//装備変更後のステータス

	[SerializeField]
	private AttachLabel						label_title			= null;	//タイトルラベル
	[SerializeField]
	private RectTransform					title_bg			= null;
	[SerializeField]
	private Text							text_message		= null;	//メッセージ
	[SerializeField]
	private Text							text_cost			= null;	//使用余力

	[SerializeField]
	private UIAnimationController			arrow_animation_ctrl	= null;	//アニメーションコントローラ
	[SerializeField]
	private RectTransform					arrow_transform			= null;
	/// <summary>
	/// One parameter object, refilled and reused for every leg of the arrow animation.
	/// </summary>
	[SerializeField]
	private ParamUIAnimation 				_param = new ParamUIAnimation();

	[SerializeField]
	private AttachCommonButtonWithLabel     decide_button = null;//決定ボタン
	[SerializeField]
	private AttachCommonButtonWithLabel     cancel_button = null;//戻るボタン
	[SerializeField]
	private AttachCommonButtonWithLabel     switch_status_button = null;//アームズとスキル切り替えボタン
	/// <summary>
	/// Cached in Awake so show_setting can move the buttons without looking them up on each Show.
	/// </summary>
	private RectTransform 					cancel_button_transform = null;
	private RectTransform 					decide_button_transform = null;

	[SerializeField]
	private PopUpWindow						window			= null;	//ウインドウコンポーネント
	[SerializeField]
	private RectTransform					background		= null;
	[SerializeField]
	private RectTransform					title_transform	= null;


	/// <summary>
	/// Endpoints of the arrow swing: the arrow's starting position with only x replaced by
	/// ±ANIMATION_SIZE.
	/// </summary>
	private Vector2							animation_pos_right 	= Vector2.zero;			//アニメーションポジション
	private Vector2							animation_pos_left 		= Vector2.zero;			//アニメーションポジション

	/// <summary>
	/// Stored by Show and read by on_callback_decide; null means the slot is being emptied, and the
	/// request then sends 0 as the id.
	/// </summary>
	private InventoryItemParameter			request_data		= null;					//変更先のデータ
	private EquipPartsType					equip_parts_type;							//変更する装備部位


	/// <summary>
	/// Left null when the cost is over the limit, so the reply to a request never reports a
	/// decision for that item.
	/// </summary>
	private System.Action<Geo.Common.GameParameter.EquipPartsType, long , int>  callback_decide = null;//決定押下時のコールバック
	private System.Action 					callback_cancel = null;//戻る押下時のコールバック
	private RectTransform                   transform_start = null;//初期のヒエラルキー

	/// <summary>
	/// Guards initalize_created so the label and panel setup runs once, on the first Show.
	/// </summary>
	private bool 							is_initalize_created = false;
	/// <summary>
	/// True from sending the change request until on_change_finish_equip runs; IsEnableControll
	/// reports false during that time.
	/// </summary>
	bool 									is_connectiong = false;
	/// <summary>
	/// Tab shown in both panels; Show resets it to Status each time.
	/// </summary>
	private ItemDetailTab.DetailArmsType    detai_arms_type = ItemDetailTab.DetailArmsType.Status;
	#endregion

	/// <summary>
	/// Pairs a panel root with its background. ItemDetail is NonSerialized because Awake creates it
	/// at runtime rather than taking it from the scene.
	/// </summary>
	[System.Serializable]
	private class AttachEquipObject
	{
		public RectTransform RootTransform 	= null;
		public RectTransform Background 	= null;
		[System.NonSerialized]
		public ItemDetail ItemDetail		= null;
	}

	#region 処理関数群

	/// <summary>
	/// Remembers the original parent for InitHierarcy. Instantiates one ItemDetail per panel and
	/// appends it as the last child of that panel's root. Computes the arrow endpoints from the
	/// arrow's starting position and caches the button transforms.
	/// </summary>
	void Awake()
	{
		transform_start = this.transform.parent as RectTransform;

		GameObject detail_object;
		ItemDetail itemDetail;

		detail_object = GameObject.Instantiate( prefab_item_detail );
		itemDetail = detail_object.GetComponent<ItemDetail>();
		itemDetail.SetParentAndSiblingIndex( attach_current_equip.RootTransform, attach_current_equip.RootTransform.childCount);
		itemDetail.GetComponent<RectTransform>().anchoredPosition = DEFAULT_DETAIL_POS;
		attach_current_equip.ItemDetail = itemDetail;

		detail_object = GameObject.Instantiate( prefab_item_detail );
		itemDetail = detail_object.GetComponent<ItemDetail>();
		itemDetail.SetParentAndSiblingIndex( attach_request_equip.RootTransform, attach_request_equip.RootTransform.childCount );
		itemDetail.GetComponent<RectTransform>().anchoredPosition = DEFAULT_DETAIL_POS;
		attach_request_equip.ItemDetail = itemDetail;
		
		animation_pos_left 		= arrow_transform.anchoredPosition;
		animation_pos_left.x 	= -ANIMATION_SIZE;
		animation_pos_right 	= arrow_transform.anchoredPosition;
		animation_pos_right.x 	= ANIMATION_SIZE;

		cancel_button_transform = cancel_button.Button.GetComponent<RectTransform>();
		decide_button_transform = decide_button.Button.GetComponent<RectTransform>();
	}
	
	/// <summary>
	/// Sets up the button and title labels and puts both detail panels in equip-change mode; later
	/// calls return at once.
	/// </summary>
	private void initalize_created()
	{
		if( is_initalize_created )
			return;
		
		decide_button.Label.LabelSetting();
		cancel_button.Label.LabelSetting();
		switch_status_button.Label.LabelSetting();
		attach_current_equip.ItemDetail.InitalizeCreated( ItemDetailShowType.EquipChange );
		attach_request_equip.ItemDetail.InitalizeCreated( ItemDetailShowType.EquipChange );
		label_title.LabelSetting();
		
		is_initalize_created = true;
	}

	/// <summary>
	/// Acts only while the window is active: hides it without animation and removes it from focus
	/// handling.
	/// </summary>
	public void HideImmediate()
	{
		if( window.gameObject.activeSelf )
		{
			window.HideImmediately();
			Singleton<WindowFocusManager>.Instance.CloseWindow( this );
		}
	}

	/// <summary>
	/// Returns before showing anything when _callback_decide is null. The request panel receives
	/// the current item as a second argument to SetDetail, while the current panel receives null. A
	/// null _current_data selects the single-panel layout.
	/// </summary>
	public void Show( EquipPartsType _equip_parts_type, InventoryItemParameter _current_data, InventoryItemParameter _request_data, System.Action<Geo.Common.GameParameter.EquipPartsType, long , int> _callback_decide, System.Action _callback_cancel )
	{
		if( _callback_decide == null )
			return;

		initalize_created();

		detai_arms_type = ItemDetailTab.DetailArmsType.Status;
		attach_current_equip.ItemDetail.SetDetail( _current_data, null );
		attach_request_equip.ItemDetail.SetDetail( _request_data, _current_data );

		if( _request_data != null )
		{
			// When the requested item has no special skill or it is not active, the inherit-skill
			// area is hidden on both panels so they stay aligned. A null request leaves that area
			// unchanged.
			var skill = _request_data.armsSkillCollection.specialSkill;
			if( skill == null || skill.isActiveSkill == false )
			{
				attach_current_equip.ItemDetail.SetInheritSkillVisible( false );
				attach_request_equip.ItemDetail.SetInheritSkillVisible( false );
			}
		}

		// True when the change would push the used slot cost above the maximum; this picks both
		// the message and the decide button state below.
		bool isOver = set_slot_cost( _current_data, _request_data );

		if( isOver )
		{
			text_message.text = TextDataManager.Instance.GetMenuTextData( MenuTextID.CostShortageMessage );
		}
		else
		{
			text_message.text = TextDataManager.Instance.GetMenuTextData( MenuTextID.ChangeMessage );
		}

		// ウインドウのセッティング
		show_setting( _equip_parts_type, null == _current_data );
		
		//ステータスとスキル切り替えボタン
		switch_status_button.Button.gameObject.SetActive( EquipDataUtility.HasArmsAtatusAndSkillType( _equip_parts_type ) );
		// The switch button shows only for slot types that have both a status and a skill view.
		switch_status_button.Button.SetResponse( switch_status_button_callback );

		//決定コールバック
		if( isOver )
		{
			// Over the cost limit the decide button is deactivated, so only cancel can close the
			// window.
			callback_decide = null;
			decide_button.Button.SetDeactive();
		}
		else
		{
			callback_decide = _callback_decide;
			decide_button.Button.SetResponse( on_callback_decide );
		}
		decide_button.Button.SetDestinationColor();
		
		//戻るコールバック
		callback_cancel = _callback_cancel;
		cancel_button.Button.SetResponse( callback_back );
		cancel_button.Button.SetDestinationColor();

		// Stored for on_callback_decide, which reads both values when the player confirms.
		equip_parts_type 	= _equip_parts_type;
		request_data 		= _request_data;

		window.Show();
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	//ステータスとスキル切り替えをしたときの処理
	private void switch_status_button_callback()
	{
		switch_status_button.Button.SetResponse( switch_status_button_callback );
		
		//アームズとスペシャルスキル切り替えボタンが押されたとき
		detai_arms_type = ( detai_arms_type == ItemDetailTab.DetailArmsType.Status ) ? ItemDetailTab.DetailArmsType.Skill : ItemDetailTab.DetailArmsType.Status;
		// Flips between Status and Skill and applies the result to both panels, so they always
		// show the same tab.
		attach_current_equip.ItemDetail.visible_tab_change( detai_arms_type );
		attach_request_equip.ItemDetail.visible_tab_change( detai_arms_type );
	}

	/// <summary>
	/// Item backgrounds, title and message positions and button height are always the default
	/// values here. When _show_one_item is true, the arrow and current panel are hidden and the
	/// request panel is centred. Otherwise the current panel goes to x = -450 and the request panel
	/// to x = +450, both at y = 10, and the window is 1800 wide instead of 1000.
	/// </summary>
	private void show_setting( EquipPartsType _parts_type, bool _show_one_item )
	{
		Vector2 bg_size = ITEM_BG_SIZE_BIG;
		float pos_y     = BIG_SIZE_POS_Y;
		
		Vector2 win_bg_size		= _show_one_item ? ONE_BIG_WIN_BG_SIZE : DEFAULT_WIN_BG_SIZE;
		Vector2 title_pos		= DEFAULT_TITLE_POS;
		Vector2 title_bg_size	= _show_one_item ? ONE_TITLE_BG_SIZE : DEFAULT_TITLE_BG_SIZE;
		Vector2 message_pos		= DEFAULT_MESSAGE_POS;
		Vector2 cost_message_pos= _show_one_item ? ONE_COST_MESSAGE_POS : DEFAULT_COST_MESSAGE_POS;
		
		float button_pos_y		= DEFAULT_BUTTON_POS_Y;

		background.sizeDelta					= win_bg_size;
		title_transform.anchoredPosition		= title_pos;
		title_bg.sizeDelta						= title_bg_size;
		text_message.rectTransform.anchoredPosition	= message_pos;
		text_cost.rectTransform.anchoredPosition	= cost_message_pos;
		
		decide_button_transform.anchoredPosition	= new Vector2( RIGHT_BUTTON_POS_X, button_pos_y );
		cancel_button_transform.anchoredPosition	= new Vector2( LEFT_BUTTON_POS_X, button_pos_y );
		
		//アニメーション矢印
		if( _show_one_item )
		{
			arrow_transform.gameObject.SetActive( false );
			
			attach_current_equip.RootTransform.gameObject.SetActive( false );
			attach_request_equip.RootTransform.anchoredPosition = new Vector2(CENTER_POS_X, pos_y);
			attach_request_equip.Background.sizeDelta			= bg_size;
		}
		else
		{
			arrow_transform.gameObject.SetActive( true );
			
			attach_current_equip.RootTransform.gameObject.SetActive( true );
			attach_current_equip.RootTransform.anchoredPosition = new Vector2(LEFT_POS_X, pos_y);
			attach_current_equip.Background.sizeDelta			= bg_size;
			
			attach_request_equip.RootTransform.anchoredPosition = new Vector2(RIGHT_POS_X, pos_y);
			attach_request_equip.Background.sizeDelta			= bg_size;
		}
	}
	

	void Update()
	{
		update_animation();
	}

	private void update_animation()
	{
		// Waits until the running leg finishes before queueing the next one, so the arrow keeps
		// moving back and forth.
		if( arrow_animation_ctrl.is_end == false )
			return;

		// An arrow left of x = 0 moves to the right endpoint in 0.1 s; otherwise it returns to the
		// left endpoint in 0.5 s.
		if (arrow_transform.anchoredPosition.x < 0f)
		{
			_param.SetAnimationTime( RIGHT_ANIMATION_TIME );
			_param.SetTranslateAnimation( animation_pos_left, animation_pos_right, InterpolationType.Constant );
		}
		else
		{
			_param.SetTranslateAnimation( animation_pos_right, animation_pos_left, InterpolationType.Constant );
			_param.SetAnimationTime( LEFT_ANIMATION_TIME );
		}

		arrow_animation_ctrl.RunAnimation( _param );
	}




	/// <summary>
	/// Plays the enter sound, shows the loading overlay and marks a request as pending. Sends the
	/// change with the requested item's unique ID, or 0 when the slot is being emptied. On success
	/// the equip list is refetched and on_change_finish_equip runs from that reply; on failure it
	/// runs at once.
	/// </summary>
	private void on_callback_decide()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );

		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		
		is_connectiong = true;
		Singleton<EquipCommManager>.Instance.EquipChangeReq ( equip_parts_type, request_data != null ? request_data.uniqueID : 0 , 
			(bool _is_success) => 
			{
				//装備変更に成功したら関連するデータを更新
                if( _is_success )
                    Singleton<EquipCommManager>.Instance.EquipListReq ( SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId, on_change_finish_equip );
                else
					on_change_finish_equip( false );
                
				// A successful change with a requested item reports the slot, unique ID and master
				// ID. A failure, or a removal with no requested item, calls the cancel callback
				// instead.
				if( callback_decide != null )
				{
					if( request_data != null && _is_success )
						callback_decide( equip_parts_type, request_data.uniqueID, request_data.masterID );
					else if( callback_cancel != null )
						callback_cancel();
				}
				
			}
		);
	}

	//装備データ取得が終わったとき
	private void on_change_finish_equip( bool _is_success )
	{
		// Clears the pending flag so IsEnableControll accepts input again, then hides the loading
		// overlay and the window.
		is_connectiong = false;
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		
		hide();
	}

	/// <summary>
	/// Cancel path: closes the window, plays the cancel sound, then notifies the caller.
	/// </summary>
	private void callback_back()
	{
		hide();
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
		
		if( callback_cancel != null )
			callback_cancel();
	}

	/// <summary>
	/// Animated hide through window.Hide. Unlike HideImmediate, it does not check whether the
	/// window is active before closing focus.
	/// </summary>
	public void hide()
	{
		window.Hide();
		
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	//スロットコストを使うカテゴリか
	private bool can_not_slot_cost( InventoryItemParameter _request_data )
	{
		// True only for the PredatorUnits and Upgrades categories. A null item or null master data
		// gives false, so no cost is shown.
		if( _request_data == null || _request_data.masterData == null )
			return false;

		switch( _request_data.masterData.ArmsCategory )
		{
		case GameParameter.ArmsCategory.PredatorUnits:
		case GameParameter.ArmsCategory.Upgrades:
			return true;
		}

		return false;
	}

	//スロットコストオーバーしているか
	private bool set_slot_cost( InventoryItemParameter _current_parameter, InventoryItemParameter _request_parameter )
	{
		// Returns true when the projected cost exceeds the maximum. Categories without slot cost
		// hide the cost text and return false.
		if( can_not_slot_cost( _request_parameter ) == false )
		{
			text_cost.gameObject.SetActive( false );
			return false;
		}

		if( text_cost.gameObject.activeSelf == false )
		{
			text_cost.gameObject.SetActive( true );
		}

		string title = TextDataManager.Instance.GetMenuTextData( MenuTextID.Cost ) + TextDataManager.Instance.GetSymbolText( SymbolTextID.Colon );
		
		// スロットコスト計算し、表示するスロットの値を決定
		string after_cost;


		// スロットコスト
		int after_slot_cost; // 変更後
		int max_slot_cost;   // 最大

		// Starts from the cost the equipped set already uses in this category and the maximum for
		// the player's level.
		switch( _request_parameter.masterData.ArmsCategory )
		{
		case GameParameter.ArmsCategory.PredatorUnits:
			after_slot_cost = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection.CalcUsePredatorUnitsSlotCost();
			max_slot_cost 	= Geo.Common.Player.StatusCalculator.CalcMaxPredatorUnitsCost( (short)SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentLevel );
			break;
			
		case GameParameter.ArmsCategory.Upgrades:
			after_slot_cost = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection.CalcUseUpgradesSlotCost();
			max_slot_cost 	= Geo.Common.Player.StatusCalculator.CalcMaxUpgradesCost( (short)SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentLevel );
			break;
			
		default:
			text_cost.gameObject.SetActive( false );
			return false;
		}
		
		// 天使核すでに装着済み
		bool is_exist = SingletonMonoBehaviour<GameManager>.Instance.playerEquipItemCollection.IsSameItemExist( _request_parameter.uniqueID );

		// An item that is already equipped leaves the total unchanged, so the value is shown
		// without colour or arrow.
		if( is_exist )
		{
			after_slot_cost = after_slot_cost;
			after_cost = "" + after_slot_cost;
		}
		else
		{
			// 以前の装備アイテムのコスト
			int current_cost = ( _current_parameter != null ) ? _current_parameter.masterData.SlotCost : 0;
			// 今回の装備アイテムのコスト
			int post_cost = ( _request_parameter != null ) ? _request_parameter.masterData.SlotCost : 0;
			// 変更後のスロットコスト
			after_slot_cost = after_slot_cost - current_cost + post_cost;

			// テキストの色を変更
			after_cost = "" + after_slot_cost;
			
			// Example: used 10, outgoing item 3, incoming item 5 gives 12, shown with the Up
			// symbol in the up colour. Equal costs stay uncoloured.
			if( current_cost > post_cost )
			{
				Color32 index = COST_DOWN_COLOR;	


				// Each channel is written as two lowercase hex digits, so r = 0, g = 90, b = 140
				// become "00", "5a" and "8c".
				after_cost = string.Format("<color=#{0}{1}{2}>{3}</color>", index.r.ToString("x2"), index.g.ToString("x2"), index.b.ToString("x2"), TextDataManager.Instance.GetSymbolText( SymbolTextID.Down ) + after_cost );
			}
			else if( current_cost < post_cost )
			{
				Color32 index = COST_UP_COLOR;
				
				
				after_cost = string.Format("<color=#{0}{1}{2}>{3}</color>", index.r.ToString("x2"), index.g.ToString("x2"), index.b.ToString("x2"), TextDataManager.Instance.GetSymbolText( SymbolTextID.Up ) + after_cost );
			}
		}
		
		// 文字列変換
		text_cost.text = string.Format( "{0} {1} {2} {3}", title, after_cost, TextDataManager.Instance.GetSymbolText( SymbolTextID.Slash ), max_slot_cost );
		
		//最大スロットコスト以下なら決定ボタン押下可能
		if( after_slot_cost > max_slot_cost )
		{
			// Being exactly at the maximum is allowed; with 12 used and a maximum of 12 this
			// returns false and decide stays enabled.
			return true;
		}

		return false;
	}

	#endregion

	/// <summary>
	/// Reparents to the parent captured in Awake. worldPositionStays is false, so the anchored
	/// layout is kept. Then hides at once.
	/// </summary>
	public void InitHierarcy()
	{
		this.transform.SetParent( transform_start, false );
		HideImmediate();
	}

	/// <summary>
	/// Moves the window under another transform and hides it at once, just as InitHierarcy does.
	/// </summary>
	public void ChangeHierarcy(Transform _transform_target)
	{
		this.transform.SetParent( _transform_target, false );
		HideImmediate();
	}


	public WindowPriority Priority { get { return WindowPriority.EquipChange; } }
	/// <summary>
	/// Input is accepted only while the window is shown and no change request is waiting for a
	/// reply.
	/// </summary>
	public bool IsEnableControll { get { return window.isShow && !is_connectiong; } }

	/// <summary>
	/// Escape follows the same path as the cancel button.
	/// </summary>
	public void OnEscape()
	{
		callback_back();
	}
};
