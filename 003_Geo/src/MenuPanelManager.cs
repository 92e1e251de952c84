/*
 * Drives the world-map main menu: a row of panel buttons, one per MainMenuPanel value below Total,
 * plus a blinking selection effect that follows the chosen panel and a frame. Awake finds the UI
 * objects and builds each nested MenuPanel. StartCutIn slides the panels in, and Update waits for
 * the first panel's slide to finish before showing the effect, the frame and the new-mission
 * notice. Touches go through on_touch_event to ChangeMenuState, which asks MainMenuManager for the
 * matching briefing state and moves the effect via set_effect. The Mission panel must first pass
 * the party, recruit and order checks in MissionEnableCheck.
 */
using UnityEngine;

/// <summary>
/// ワールドマップ画面のメインメニュー管理クラス
/// </summary>
public class MenuPanelManager : SingletonDeletableMonoBehaviour<MenuPanelManager>
{
	/// <summary>
	/// メインメニューパネル種別
	/// </summary>
	public enum MainMenuPanel
	{
		/// <summary>
		/// Values double as indexes into a_panels and as the suffix of each panel's object name.
		/// Total is the panel count, three, and None means no selection.
		/// </summary>
		Mission = 0,
		Info,
		PremiumShop,
		Total,
		None
	}

	public enum LockType
	{
		/// <summary>
		/// Independent reasons a panel's button can be locked. Each panel keeps one flag per value
		/// below Max, and any set flag disables the button.
		/// </summary>
		SelectButton = 0,
		GeneralMenu,
		ExitWorldMap,
		ExitScene,
		Max,
	}

	public const string pathMenuRoot = "MenuPanels";    // メインメニュー下の親ディレクトリ

	private const string path_frame       = "Frame";           // フレーム画像
	private const string path_effect_root = "EffectCanvas";    // エフェクト用カンバス(瞬き画像を表示する用)
	private const string path_effect      = "Effect";          // エフェクト(瞬き画像を表示する)するヤツ
	private const string path_sub_locator = "SubEffectLocator";// サブメニューメニュー用のロケーター
	private const int view_max_num        = 99;                // 判定するアイテム数量

	private const float anim_time = 0.8f;   // エフェクトアニメーション1周期

	/// <summary>
	/// Compared against SubMenuManager.isOpen every frame, so the effect is moved only when the
	/// submenu opens or closes.
	/// </summary>
	private bool is_active_submenu;             // サブメニューがアクティブかどうか(前のフレームの情報)
	private GameObject sub_menu_locator;        // サブメニュー用のロケート

	private GameObject obj_frame;               // フレーム画像のオブジェクト

	private RectTransform rect_effect;          // エフェクト(瞬きする)のRectTransform
	private RectTransform rect_effect_root;     // エフェクト用カンバスのRectTransform

	
	// ================================================================================ //
	private void Awake()
	{
		SetParent("MainMenuManager");

		// ここがオブジェクトのルート
		GameObject root = get_gameobject("MainMenu/" + pathMenuRoot);
		RectTransform rt = root.GetComponent<RectTransform>();
		rt.anchoredPosition = UIManager.AnchorPosition(AnchorHoriz.Right, AnchorVert.Top);

		// エフェクト用
		GameObject obj_effect_root = get_child_object(root, path_effect_root);
		// A missing effect canvas or effect object ends Awake here, before the panels, the
		// sub-menu locator and the animation controller are set up.
		if(obj_effect_root == null)
		{
			return;
		}
		rect_effect_root = obj_effect_root.GetComponent<RectTransform>();

		GameObject obj_effect = get_child_object(obj_effect_root, path_effect);
		if(obj_effect == null)
		{
			return;
		}
		rect_effect = obj_effect.GetComponent<RectTransform>();

		// フレーム
		obj_frame = get_child_object(root, path_frame);

		// パネルの生成
		for( int i = 0; i < (int)MainMenuPanel.Total; ++i )
		{
			// Each panel reports touches to on_touch_event with its own MainMenuPanel value as the
			// integer ID.
			a_panels[i] = new MenuPanel( (MainMenuPanel)i, on_touch_event );
		}
		sub_menu_locator = get_child_object( root, path_sub_locator );
		ctr_anim_effect = rect_effect.gameObject.GetComponentWithAdd<UIAnimationController>();

	}


	// ----------------------------------------------- //
	private GameObject get_gameobject(string _path)
	{
		return UIManager.FindChildObject(_path);
	}


	// ----------------------------------------------- //
	private GameObject get_child_object(GameObject _parent, string _path_child)
	{
		if(_parent == null)
		{
			return null;
		}

		Transform tr = _parent.transform.FindChild(_path_child);
		if(tr == null)
		{
			return null;
		}

		return tr.gameObject;
	}


	// ================================================================================ //
	private void Start()
	{
		// Starts with no panel selected: the effect is hidden and every select button is unlocked.
		set_effect( MainMenuPanel.None );
		
	}


	// ================================================================================ //
	private void on_touch_event( int _id )
	{
		// サブメニューがアクティブになっていたら生成しない
		//(ロードエンド系だったり生成中にタップ判定ほしくない状況があった為ガード処理追加)
		if( SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen )
		{
			return;
		}

		//依頼選択中だったら生成しない
		if( SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.briefingState == BriefingState.ShowAreaMap )
		{
			return;
		}

		if( _id == (int)MainMenuPanel.Mission )
		{
			// The Mission panel changes state only if MissionEnableCheck passes. On refusal its
			// SelectButton lock is cleared so the panel can be pressed again.
			MissionEnableCheck(
				() =>
				{
					ChangeMenuState( (MainMenuPanel)_id );
				}, 
				() =>
				{
					a_panels[_id].SetButtonActive( LockType.SelectButton, true );
				}
				);
		}
		else
		{
			ChangeMenuState( (MainMenuPanel)_id );
		}
	}

	// スプライトアニメーション(仮)
	private UIAnimationController ctr_anim_effect;
	/// <summary>
	/// Starts true, so Update sees no finished cut-in until StartCutIn has run and panel 0's
	/// animation goes from running to ended.
	/// </summary>
	private bool	b_old_anim = true;
	private Vector2 anim_scale1 = new Vector2( 1.1f, 1.1f );
	private Vector2 anim_scale2 = new Vector2( 0.7f, 0.7f );
	private Color	anim_color1 = Color.white;
	private Color	anim_color2 = Color.yellow;
	// ================================================================================ //
	private void Update()
	{
		// カットイン終了直後に表示
		if( a_panels[0].IsEndAnimation() && !b_old_anim )
		{
			// Runs once per cut-in, on the frame panel 0's slide ends. Panel 0 has the longest
			// slide (0.25 s, against 0.2 s and 0.15 s), so the other panels have finished too.
			ctr_anim_effect.gameObject.SetActive( true );
			obj_frame.SetActive( true );
			on_finish_start_cut_in();
		}
		b_old_anim = a_panels[0].IsEndAnimation();

		// スプライトアニメーション(仮)
		if( ctr_anim_effect.is_end )
		{
			// Each time a blink run ends, the start and end colour and scale are swapped and a new
			// run is started. The effect therefore pulses between white and yellow and between
			// large and small in 0.8 s halves.
			Color col_buf   = anim_color1;
			anim_color1     = anim_color2;
			anim_color2     = col_buf;
			Vector2 sca_buf = anim_scale1;
			anim_scale1     = anim_scale2;
			anim_scale2     = sca_buf;
			update_effect_anim();
		}

		if(is_active_submenu != SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen)
		{
			is_active_submenu = SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen;

			if(is_active_submenu)
			{
				// While the submenu is open, the effect is reparented under the sub-menu locator
				// and centred there. On close, set_effect puts it back on the selected panel or
				// hides it.
				rect_effect_root.gameObject.SetActive(true);
				rect_effect_root.transform.SetParent(sub_menu_locator.transform);
				rect_effect_root.anchoredPosition = Vector2.zero;
			}
			else
			{
				set_effect(current_select_menu);
			}
		}
	}


	// ================================================================================ //
	// カットイン開始
	// ================================================================================ //
	public void StartCutIn()
	{
		foreach( MenuPanel panel in a_panels )
		{
			panel.StartAnimation();
		}
		// Recorded right after starting the slides, so Update's edge check fires when they end
		// even if a previous cut-in had already finished.
		b_old_anim = a_panels[0].IsEndAnimation();

		// カットインに向けて一時的に非アクティブ
		ctr_anim_effect.gameObject.SetActive( false );
		obj_frame.SetActive( false );
	}


	// ================================================================================ //
	// スプライトアニメーション更新(テスト)
	// ================================================================================ //
	private void update_effect_anim()
	{
		// Builds a fresh parameter set from the current swap state: 0.8 s, with colour and scale
		// both eased by Sin interpolation.
		ParamUIAnimation param_anim			= new ParamUIAnimation();
		param_anim.SetAnimationTime( anim_time );
		param_anim.SetColorAnimation( anim_color1, anim_color2, InterpolationType.Sin );
		param_anim.SetScaleAnimation( anim_scale1, anim_scale2, InterpolationType.Sin );
		ctr_anim_effect.RunAnimation( param_anim );
	}

	// ================================================================================ //
	private MainMenuPanel current_select_menu = MainMenuPanel.None;

	private MenuPanel[] a_panels = new MenuPanel[(int)MainMenuPanel.Total];
	public void ChangeMenuState( MainMenuPanel _panel )
	{
		// 遷移
		BriefingState state = BriefingState.ShowWorldMap;
		// Each panel maps to its menu state, and None or any other value falls back to
		// ShowWorldMap. The state change and select sound happen only when the state actually
		// differs, but the effect is updated either way.
		switch( _panel )
		{
			case MainMenuPanel.Mission:
				state = BriefingState.MissionMenu;
				break;
			case MainMenuPanel.Info:
				state = BriefingState.InfoMenu;
				break;
			case MainMenuPanel.PremiumShop:
				state = BriefingState.GatyaMenu;
				break;
			default:
				break;
		}

		if( SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.briefingState != state )
		{
			SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.ChangeState( state );
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
		}

		set_effect(_panel);
	}


	// ================================================================================ //
	private void set_effect( MainMenuPanel _menu )
	{
		rect_effect_root.gameObject.SetActive( true );

		// None hides the effect; any other panel receives it at its locator.
		if(_menu == MainMenuPanel.None)
		{
			rect_effect_root.gameObject.SetActive(false);
		}
		else
		{
			rect_effect_root.gameObject.SetActive(true);
			a_panels[(int)_menu].SetSelectEffectUI(rect_effect_root);
		}

		// The selected panel's SelectButton lock is set so it can't be pressed again, and every
		// other panel's lock is cleared; e.g. selecting Info locks panel 1 and frees panels 0 and
		// 2.
		for( int i = 0; i < (int)MainMenuPanel.Total; ++i )
		{
			if( (int)_menu == i )
				a_panels[i].SetButtonActive( LockType.SelectButton, false );
			else
				a_panels[i].SetButtonActive( LockType.SelectButton, true );
		}

		current_select_menu = _menu;
	}


	// ================================================================================ //
	public void InitState()
	{
		set_effect(MainMenuPanel.None);
	}


	// ================================================================================ //
	public void SetButtonsActive( LockType _lock_type, bool _is_active )
	{
		// Applies the same lock flag to every panel; other lock types stay as they were.
		for( int i = 0; i < (int)MainMenuPanel.Total; ++i )
		{
			a_panels[i].SetButtonActive( _lock_type, _is_active );
		}
	}


	// ================================================================================ //
	public void SetButtonTutorialLock( MainMenuPanel _panel, bool _is_lock )
	{
		// Forced mode overrides the lock flags until it is turned off.
		a_panels[(int)_panel].SetForceDontTouchMode( _is_lock );
	}


	// ================================================================================ //
	public void SetNotice( MainMenuPanel _panel, bool _is_active)
	{
		a_panels[(int)_panel].SetNotice(_is_active);
	}

	/// <summary>
	/// ミッションを受けられるかどうかのチェック
	/// パーティを作成中の場合は、ミッションに行くと解散になってしまうのでメッセージを表示して遷移しないようにする
	/// </summary>
	/// <param name="_mission_enable_callback">ミッション遷移を許可する</param>
	/// <param name="_mission_disable_callback">ミッション遷移を許可しない</param>
	public static void MissionEnableCheck( System.Action _mission_enable_callback, System.Action _mission_disable_callback )
	{
		// If either callback is missing, the method returns without any request or callback.
		if( _mission_enable_callback == null )
		{
			return;
		}
		if( _mission_disable_callback == null )
		{
			return;
		}
		
		// リクルート主催
		SingletonDeletable<PartyCommManager>.Instance.RequestIsParty( ( bool _is_party ) =>
			{
				// Checks run in order, each only after the previous one reports false: in a party,
				// then recruiting, then an order received. The first true shows a message box
				// whose close invokes the refusal callback, and a communication error at any step
				// also refuses. Only when all three are false is the enable callback invoked.
				if( _is_party )
				{
					PartyMessageBox.ShowCommon(
						Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxPartyFormation ),
						() =>
						{
							_mission_disable_callback.Invoke();
						} );
				}
				else
				{
					SingletonDeletable<PartyCommManager>.Instance.RequestIsRecruit( ( bool _is_recruit ) =>
					{
						if( _is_recruit )
						{
							PartyMessageBox.ShowCommon(
								Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MessageBoxPartyRecruit ),
								() =>
								{
									_mission_disable_callback.Invoke();
								} );
						}
						else
						{
							// 募集中
							SingletonDeletable<OrderCommManager>.Instance.OrderIsReceive( ( bool _is_receive ) => 
							{
								if( _is_receive )
								{
									OrderMessageBox.ShowCommon( Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.MessageBoxReadyNotOpenMission ),
										() =>
										{
											_mission_disable_callback.Invoke();
										} );
								}
								else
								{
									_mission_enable_callback.Invoke();
								}
							},
							() =>	// 通信エラー
							{
								_mission_disable_callback.Invoke();
							} );
						}
					},
					() =>	// 通信エラー
					{
						_mission_disable_callback.Invoke();
					} );
				}
			},
			() =>	// 通信エラー
			{
				_mission_disable_callback.Invoke();
			} );
	}

	// 新着ミッションの通知を表示
	private void on_finish_start_cut_in()
	{
		// Goes through the singleton instance rather than this, and lights the Mission panel's
		// notice when MissionDataManager reports a new mission.
		SingletonDeletableMonoBehaviour<MenuPanelManager>.Instance.SetNotice( MainMenuPanel.Mission, Singleton<MissionDataManager>.Instance.hasNewMission );
	}

	// ================================================================================ //
	/// <summary>
	/// メインメニューのパネル単位でのコントロールクラス
	/// </summary>
	private class MenuPanel
	{
		/// <summary>
		/// Combined with pathMenuRoot and the panel value to find the object, e.g.
		/// MainMenu/MenuPanels/Panel/MainIcon_1 for Info.
		/// </summary>
		private const string path_panel_root = "Panel/MainIcon_";   // パネル操作用のパス
		private const string path_locator    = "Locator";       // エフェクト表示用のロケータのパス
		private const string path_text       = "Text";          // テキスト表示用のパス
		private const string path_notice_icon = "NoticeIcon";  // 新着アイコン用のパス

		private const float animation_time     = 0.1f;
		private const float start_pos_horizon  = 300f;

		private GameObject root_object;                        // パネルのルート
		private GameObject locator;                            // エフェクト表示用のロケータ
		private GameObject notice_icon_object;                 // 新着アイコンのオブジェクト

		private CommonButton		common_button;
		private MainMenuPanel       own_panel_id;
		private CommonButton.CallbackWithInteger call_back;

		/// <summary>
		/// One flag per LockType below Max; true means that reason currently locks the button.
		/// </summary>
		private bool[]				a_lock_flag = new bool[(int)LockType.Max];
		/// <summary>
		/// While set, lock flag changes are stored but not applied to the button.
		/// </summary>
		private bool                is_disable_mode;

		private UIAnimationController ctr_anim;
		private ParamUIAnimation param_anim = new ParamUIAnimation();

		// ================================================================================ //
		public MenuPanel( MainMenuPanel _panel_id, CommonButton.CallbackWithInteger _callback )
		{
			// A null callback leaves the panel unbuilt, with no root object or button.
			if(_callback == null)
			{
				return;
			}
			own_panel_id = _panel_id;
			call_back = _callback;

			string panel_path = "MainMenu/" + pathMenuRoot + "/" + path_panel_root + (int)_panel_id;
			GameObject obj = UIManager.FindChildObject(panel_path);
			root_object = obj;

			common_button = obj.GetComponent<CommonButton>();

			SingletonMonoBehaviour<UIManager>.Instance.AddButton( root_object );

			// アニメーションの生成
			ctr_anim = root_object.GetComponentWithAdd<UIAnimationController>();

			// Staggered durations: 0.1 + (3 - id) * 0.05 gives Mission 0.25 s, Info 0.2 s and
			// PremiumShop 0.15 s.
			param_anim.SetAnimationTime( animation_time + (3.0f - ( int )_panel_id) * 0.05f );

			Vector2 center   = root_object.GetComponent<RectTransform>().anchoredPosition;
			Vector2 outside  = center;
			outside.x        = start_pos_horizon;
			// Slides from x = 300, at the panel's own height, in to its authored anchored
			// position, easing out.
			param_anim.SetTranslateAnimation( outside, center, InterpolationType.EaseOut );

			// エフェクト用のロケータを探す

			obj = get_root_child(path_locator);
			// A missing locator or text object returns before the notice icon and button response
			// are set up.
			if(obj == null)
			{
				return;
			}
			locator = obj;

			// テキストの設定
			obj = get_root_child(path_text);
			if(obj == null)
			{
				return;
			}
			obj.GetComponent<UnityEngine.UI.Text>().text = Singleton<TextDataManager>.Instance.GetPanelText(_panel_id);

			notice_icon_object = get_root_child(path_notice_icon);
			// The notice starts hidden; on_finish_start_cut_in turns it on for Mission when there
			// are new missions.
			SetNotice(false);

			// コールバック登録
			common_button.SetResponse( this.on_press_button, ( int )own_panel_id );
		}


		// ================================================================================ //
		/// <summary>
		/// ルート直下オブジェクトの探索
		/// </summary>
		/// <param name="_path"></param>
		/// <returns></returns>
		private GameObject get_root_child(string _path)
		{
			if(root_object == null)
			{
				return null;
			}
			Transform tr = root_object.transform.FindChild(_path);
			if(tr == null)
			{
				return null;
			}
			return tr.gameObject;
		}

		// ================================================================================ //
		/// <summary>
		/// 選択状態エフェクト用ロケータの設定
		/// </summary>
		/// <param name="_rect_effect"></param>
		public void SetSelectEffectUI(RectTransform _rect_effect)
		{
			_rect_effect.transform.SetParent(locator.transform);
			_rect_effect.anchoredPosition = Vector2.zero;
		}


		// ================================================================================ //
		/// <summary>
		/// ボタンのアクティブ化
		/// </summary>
		/// <param name="_b_active"></param>
		public void SetButtonActive( LockType _lock_type, bool _b_active )
		{
			// The flag is stored even in forced mode, so update_lock applies it once that mode
			// ends.
			a_lock_flag[(int)_lock_type] = !_b_active;

			if( is_disable_mode )
			{
				return;
			}

			update_lock();
		}

		// ================================================================================ //
		/// <summary>
		/// ロックフラグの結果を計算、レスポンスONOFFを切り替える
		/// </summary>
		private void update_lock()
		{
			// Here lock_flag true means no reason is set and the button responds; any single set
			// flag turns response off.
			bool lock_flag = true;

			for( int i = 0 ; i < a_lock_flag.Length ; ++i )
			{
				if( a_lock_flag[i] )
				{
					lock_flag = false;
					break;
				}
			}

			if( lock_flag )
			{
				common_button.SetResponse( this.on_press_button, ( int )own_panel_id );
			}
			else
			{
				common_button.SetNonResponse();
			}
		}

		// ================================================================================ //
		public void SetForceDontTouchMode( bool _is_disable_touch )
		{
			// Turning forced mode off recomputes the response from the flags stored in the
			// meantime.
			if( _is_disable_touch )
			{
				common_button.SetDeactive();
			}
			else
			{
				update_lock();
			}

			is_disable_mode = _is_disable_touch;
		}


		// ================================================================================ //
		/// <summary>
		/// アイテム保有数表示用オブジェの設定
		/// </summary>
		/// <param name="_rect_num"></param>
		public void SetItemNumber(RectTransform _rect_num)
		{
			// Reparents the counter under the panel root and makes it the last sibling, which
			// Unity UI draws above the other children.
			_rect_num.transform.SetParent(root_object.transform);
			// ヒエラルキー配置順を最後に設定
			_rect_num.transform.SetAsLastSibling();
			_rect_num.anchoredPosition = Vector2.zero;
		}


		// ================================================================================ //
		public void StartAnimation()
		{
			ctr_anim.RunAnimation( param_anim );
		}


		// ================================================================================ //
		public bool IsEndAnimation()
		{
			return ctr_anim.is_end;
		}


		// ================================================================================ //
		/// <summary>
		/// プッシュ時のコールバック設定
		/// </summary>
		private void on_press_button( int _kick_back_id )
		{
			// Locks are checked again at press time. If any is set, the handler is registered
			// again with the same ID and the touch is not passed on.
			bool lock_flag = true;

			for( int i = 0 ; i < a_lock_flag.Length ; ++i )
			{
				if( a_lock_flag[i] )
				{
					lock_flag = false;
					break;
				}
			}

			if( !lock_flag )
			{
				common_button.SetResponse( on_press_button, _kick_back_id );
				return;
			}

			if(call_back == null)
			{
				return;
			}
			call_back(_kick_back_id);
		}


		// ================================================================================ //
		public void SetNotice(bool _is_active)
		{
			// Tolerates a panel without a notice icon.
			if(notice_icon_object != null)
			{
				notice_icon_object.SetActive(_is_active);
			}
		}
	}
}
