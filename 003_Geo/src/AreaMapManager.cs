/*
 * Shows and hides the area map panel inside the main menu. Awake finds the panel's child objects
 * and wraps each field point slot, and CreateArea fills those slots, the background and the area
 * name from master data. Activate and Deactivate start a state machine that Update advances: it
 * waits for the world map animation, fades in, idles, then fades out and closes the window. Each
 * state change sets the AreaMapState lock, and ChangeLockMode combines all five lock flags to
 * enable or disable the field point buttons and the back button together.
 */
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------
/**
 *	@file	AreaMapManager.cs
 *
 *	@brief		エリアマップマネージャ
 *
 *	@date		2013/***/
//------------------------------------------------------------------------------
public partial class AreaMapManager : SingletonDeletableMonoBehaviour<AreaMapManager>, IWindow
{
	/// ロックモード
	public enum LockMode
	{
		/// チュートリアルモード
		TutorialMode,

		/// 終了演出中
		ExitScene,

		/// 汎用メニュー表示中
		GeneralMenu,

		/// ブリーフィング中
		Briefing,

		/// エリアマップを表示している状態
		AreaMapState
	};

	/// ステート
	private enum State
	{
		/// <summary>
		/// Activate runs IdleHide, WaitWorldMapAnim, AnimFadeIn, IdleShow, and Deactivate runs
		/// AnimFadeOut back to IdleHide; Update makes each waiting step. Because IdleHide is the
		/// first value, it is also the starting state.
		/// </summary>
		IdleHide,
		WaitWorldMapAnim,
		AnimFadeIn,
		IdleShow,
		AnimFadeOut
	};

	/// すべてのロックがかかっていない場合のみtrue
	public bool IsEnableControll { get; private set; }
	public WindowPriority Priority { get { return WindowPriority.AreaMap; } }
	/// <summary>
	/// Escape takes the same path as the back button and passes the same guards in
	/// return_world_map.
	/// </summary>
	public void OnEscape(){ return_world_map();}

	//------------------------------------------------------------------------------
	/**
	 *    全体の演出が完了したかどうか
	 */
	//------------------------------------------------------------------------------
	public bool isAnimationEnd
	{
		get
		{
			// With no fade controller, fading counts as finished. This happens when Awake returned
			// before finding the root.
			if (null != canvas_fade)
			{
				return canvas_fade.isEndFade;
			}

			return true;
		}
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	画面ロック状態の変更	
	 *
	 *	@param	ロックモード
	 *	@param	画面ロック状態
	 */
	//------------------------------------------------------------------------------
	public void ChangeLockMode(LockMode _mode, bool _is_lock_ui)
	{
		// Each mode's integer value indexes a_current_lock. The five modes map to 0 through 4,
		// which matches the array length of 5.
		int index = (int)_mode;
		// A repeated call with the same value does nothing. For example, a second
		// ChangeLockMode(Briefing, true) does not update the buttons again.
		if(a_current_lock[index] == _is_lock_ui)
		{
			//変化がない場合、抜ける
			return;
		}

		//変更する
		a_current_lock[index] = _is_lock_ui;

		bool is_unlocked = true;

		//どのモードからも許可が出ていたら動かす
		for(int i = 0; i < a_current_lock.Length; ++i)
		{
			if(a_current_lock[i])
			{
				is_unlocked = false;
				break;
			}
		}

		IsEnableControll = is_unlocked;

		//全員に伝達
		for(int i = 0; i < a_field_point.Length; ++i)
		{
			// Requires that Awake has filled every slot of a_field_point.
			a_field_point[i].SetEnableButton(is_unlocked);
		}

		if(is_unlocked)
		{
			// The back button's callback is registered again only when no lock remains.
			return_button.SetResponse(on_button_event);
		}
		else
		{
			return_button.SetNonResponse();
		}
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	チュートリアルで使うボタンのみ有効化	
	 *
	 *	@param	有効にしたいプレイヤースポーン
	 */
	//------------------------------------------------------------------------------
	public void ActiveTutorialField(FieldPlayerSpawnID _target_spawn_id)
	{
		// Enables every slot whose spawn id matches, without checking the lock flags. Other slots
		// keep their current button state.
		for(int i = 0; i < a_field_point.Length; ++i)
		{
			AreaMapFieldPoint area_map_field_point_buf = a_field_point[i];

			if(area_map_field_point_buf.spawnId == _target_spawn_id)
			{
				area_map_field_point_buf.SetEnableButton(true);
			}
		}
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	初期化	
	 */
	//------------------------------------------------------------------------------
	void Awake()
	{
		//親の設定
		SetParent("MainMenuManager");

		//AreaMapコンテナ取得
		obj_area_root		= UIManager.FindChildObject("MainMenu/AreaMap");

		// Any lookup that fails ends Awake here, so the fields assigned later in it stay null.
		if( null == obj_area_root )
		{
			return;
		}

		canvas_fade = obj_area_root.GetComponentWithAdd<CanvasFadeController>();

		GameObject obj	= find_area_gameobject(path_back_ground);

		//マップの配置場所を下側にする
		if( null == obj )
		{
			return;
		}

		RectTransform rect	= obj.GetComponent<RectTransform>();

		rect.anchoredPosition	= UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Bottom);

		obj	= find_area_gameobject(path_image_bg);

		if( null == obj )
		{
			return;
		}

		image_bg	= obj.GetComponent<Image>();

		// Slots are found by suffix 0 to 7. The first missing slot ends Awake, leaving the back
		// button and the text unset.
		for(int i = 0; i < field_point_max_num; ++i)
		{
			string path = path_area_field_point + i.ToString();
			GameObject obj_field_point = find_area_gameobject(path);

			if( null == obj_field_point )
			{
				return;
			}

			a_field_point[i]	= new AreaMapFieldPoint(obj_field_point);
		}

		obj	= find_area_gameobject(path_return_root);

		//GoBackのアンカーがなんかダメだったから
		if( null == obj )
		{
			return;
		}

		rect	= obj.GetComponent<RectTransform>();
		rect.anchoredPosition = UIManager.AnchorPosition(AnchorHoriz.Left, AnchorVert.Top);

		obj	= find_area_gameobject(path_return_button);

		if( null == obj )
		{
			return;
		}

		return_button	= obj.GetComponent<CommonButton>();

		// Registering here lets the back button respond before any lock change happens.
		if( null != return_button )
		{
			return_button.SetResponse(on_button_event);
		}

		obj	= find_area_gameobject(path_button_text);

		if( null == obj )
		{
			return;
		}

		button_text	= obj.GetComponent<Text>();
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	使用スプライトの読み込み	
	 */
	//------------------------------------------------------------------------------
	public void LoadNeedSprite()
	{
		// Loads one area sprite for each area id in master data. If the id list is null, nothing
		// is loaded.
		int[] work_area_id_all = MasterDataManager.areamapData.arrayAllAreaId;

		if(work_area_id_all == null)
		{
			return;
		}

		for(int i = 0; i < work_area_id_all.Length; ++i)
		{
			int work_area_id = work_area_id_all[i];

			SingletonDeletableMonoBehaviour<MainMenuSpriteManager>.Instance.LoadAreaSprite(work_area_id);
		}
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	エリアが持つゲームオブジェクトの取得	
	 *
	 *	@return	エリアが持つゲームオブジェクト
	 */
	//------------------------------------------------------------------------------
	private GameObject find_area_gameobject(string _path)
	{
		if(null == obj_area_root)
		{
			return null;
		}

		// The path is relative to the area root and can hold several levels, such as
		// GoBack/AreaBackButton.
		Transform child = obj_area_root.transform.FindChild(_path);
		GameObject gameobject = (null != child) ? child.gameObject : null;

		return gameobject;
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	ボタン操作コールバック	
	 */
	//------------------------------------------------------------------------------
	private void on_button_event()
	{
		return_button.SetResponse(on_button_event);
		return_world_map();
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	ワールドマップに戻る	
	 */
	//------------------------------------------------------------------------------
	private void return_world_map()
	{
		// A request is ignored while a sub menu is open or while the world map or this panel is
		// still animating. The return and its select sound happen only when all three checks pass.
		if (SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen) { return; }
		if (!SingletonDeletableMonoBehaviour<WorldMapManager>.Instance.IsAnimationEnd()) { return; }
		if (!isAnimationEnd) { return; }

		SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.ReturnFromArea();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
	}

	void Start ()
	{
		// Hides the panel at once and deactivates it, so the scene opens in IdleHide.
		canvas_fade.RunFade(CanvasFadeController.FadeTime.Moment, CanvasFadeController.FadeType.Hide);

		obj_area_root.SetActive(false);
	}

	void Update()
	{
		switch(current_state)
		{
			case State.IdleHide:
				break;
			case State.WaitWorldMapAnim:
				// The fade-in starts only after the world map animation has ended.
				if(SingletonDeletableMonoBehaviour<WorldMapManager>.Instance.IsAnimationEnd())
				{
					change_state(State.AnimFadeIn);
				}
				break;
			case State.AnimFadeIn:
				if(isAnimationEnd)
				{
					change_state(State.IdleShow);
				}
				break;
			case State.IdleShow:
				break;
			case State.AnimFadeOut:
				if(isAnimationEnd)
				{
					change_state(State.IdleHide);
				}
				break;
		}
	}
	private void change_state(State _next)
	{
		// A request for the current state is ignored, so calling Deactivate again during a
		// fade-out does not restart the fade.
		if(current_state == _next)
		{
			return;
		}

		switch(_next)
		{
			case State.IdleHide:
				obj_area_root.SetActive(false);
				Singleton<WindowFocusManager>.Instance.CloseWindow(this);
				break;

			case State.WaitWorldMapAnim:
				// The root is activated and the window is opened here, ahead of the fade-in that
				// AnimFadeIn starts.
				obj_area_root.SetActive(true);
				Singleton<WindowFocusManager>.Instance.OpenWindow(this);
				return_button.SetDestinationColor();
				break;
			case State.AnimFadeIn:
				canvas_fade.RunFade(CanvasFadeController.FadeTime.Fast, CanvasFadeController.FadeType.Show);
				break;
			case State.IdleShow:
				break;
			case State.AnimFadeOut:
				canvas_fade.RunFade(CanvasFadeController.FadeTime.Fast, CanvasFadeController.FadeType.Hide);
				break;
		}
		
		// The lock is the inverse of the button rule. Entering IdleShow passes false and clears
		// the AreaMapState lock, and every other state sets it.
		ChangeLockMode(AreaMapManager.LockMode.AreaMapState, !get_is_enable_button(_next));

		// Assigned only after the side effects above, so the early return compares against the
		// previous state.
		current_state = _next;
	}

	/// <summary>
	/// Only IdleShow allows button input; every other state, including an unknown one, returns
	/// false.
	/// </summary>
	private bool get_is_enable_button(State _state)
	{
		switch(_state)
		{
			case State.IdleHide:
				return false;
			case State.WaitWorldMapAnim:
				return false;
			case State.AnimFadeIn:
				return false;
			case State.IdleShow:
				return true;
			case State.AnimFadeOut:
				return false;
			default:
				return false;
		}
	}
	
	//------------------------------------------------------------------------------
	/**
	 *	@brief	拠点生成	
	 *
	 *	@param	拠点id
	 */
	//------------------------------------------------------------------------------
	public void CreateArea(int _area_id)
	{
		//拠点座標群生成
		AreaMapDataManager.PlacesData[] work_places = MasterDataManager.areamapData.GetAreaPlacesData(_area_id);

		// Extra slots are hidden, and places beyond eight are ignored. For example, an area with 3
		// places fills slots 0 to 2 and hides slots 3 to 7.
		for(int i = 0; i < field_point_max_num; ++i)
		{
			if(i < work_places.Length)
			{
				a_field_point[i].Create(work_places[i].spawnId, work_places[i].anchordPosition);
			}
			else
			{
				a_field_point[i].Hide();
			}
		}

		//マウスオーバーテキスト
		button_text.text	= MasterDataManager.areamapData.GetAreaName(_area_id);

		//背景画像
		image_bg.sprite	= SingletonDeletableMonoBehaviour<MainMenuSpriteManager>.Instance.GetAreaMapSprite(_area_id);
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	アクティブ化	
	 */
	//------------------------------------------------------------------------------
	public void Activate()
	{
		// From IdleHide this starts the show sequence. Update then moves through the states that
		// follow.
		change_state(State.WaitWorldMapAnim);
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	非アクティブ化	
	 */
	//------------------------------------------------------------------------------
	public void Deactivate()
	{
		// Starts the fade-out from whatever state the panel is in. Update switches to IdleHide
		// once the fade ends.
		change_state(State.AnimFadeOut);
	}
}
