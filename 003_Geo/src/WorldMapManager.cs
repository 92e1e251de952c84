/*
 * Runs the world map screen of the main menu. Awake finds the UI root, its background image, and
 * one CommonButton per master area id under a child named AreaPoint_ followed by that id.
 * RequestLoadSprite must come before InitializeScnene, which sets the background sprite, shows the
 * canvas at once and sets up the buttons. Every change to the lock flags or the tutorial state
 * goes through refresh_buttons, which makes a button respond only when no lock mode is set and, in
 * tutorial mode, only for the chosen area. Pressing a button plays a sound and asks
 * MainMenuManager to move to that area map; the fade methods hide or show the map, and
 * IsAnimationEnd reports when the fade has ended.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//------------------------------------------------------------------------------
/**
 *	@file	WorldMapManager.cs
 *
 *	@brief		ワールドマップマネージャ
 *				拠点（エリア）ボタンを並べ、押された拠点のエリアマップへ進める.
 */
//------------------------------------------------------------------------------
public class WorldMapManager : SingletonDeletableMonoBehaviour<WorldMapManager>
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
	};

	/// 世界地図ID（世界地図は1枚）
	private const int WORLD_MAP_ID = 1;

	private const string path_root = "MainMenu/WorldMap";
	private const string path_image_bg = "BackGround/Image";
	private const string path_area_point = "AreaPoint_";

	private GameObject obj_world_root;
	private CanvasFadeController canvas_fade;
	private Image image_bg;

	/// 拠点IDとボタン
	private Dictionary<int, CommonButton> dic_area_button = new Dictionary<int, CommonButton>();

	/// <summary>
	/// Holds one flag per LockMode, indexed by the member's int value; its size comes from the
	/// enum's member count, so a new LockMode gets its own slot.
	/// </summary>
	private bool[] a_current_lock = new bool[System.Enum.GetValues(typeof(LockMode)).Length];

	/// チュートリアル中に押せる拠点（-1 は制限なし）
	private int tutorial_area_id = -1;
	private bool is_tutorial_mode = false;

	//------------------------------------------------------------------------------
	/**
	 *	@brief	初期化
	 */
	//------------------------------------------------------------------------------
	void Awake()
	{
		SetParent("MainMenuManager");

		obj_world_root = UIManager.FindChildObject(path_root);
		if (null == obj_world_root)
		{
			// Returning here leaves canvas_fade and image_bg null and no buttons registered; later
			// methods check for null, so fades are skipped and IsAnimationEnd reports true.
			return;
		}

		canvas_fade = obj_world_root.GetComponentWithAdd<CanvasFadeController>();

		Transform bg = obj_world_root.transform.Find(path_image_bg);
		if (null != bg)
		{
			image_bg = bg.GetComponent<Image>();
		}

		int[] area_ids = MasterDataManager.areamapData.arrayAllAreaId;
		if (null == area_ids)
		{
			return;
		}
		foreach (int area_id in area_ids)
		{
			// For example, area id 3 looks for the child "AreaPoint_3"; an area with no such child
			// or no CommonButton gets no entry and is never made pressable.
			Transform point = obj_world_root.transform.Find(path_area_point + area_id);
			if (null == point)
			{
				continue;
			}
			CommonButton button = point.GetComponent<CommonButton>();
			if (null != button)
			{
				// The indexer is used, so a repeated area id replaces the earlier entry instead of
				// throwing.
				dic_area_button[area_id] = button;
			}
		}
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	使用スプライトの読み込み
	 */
	//------------------------------------------------------------------------------
	public void RequestLoadSprite()
	{
		SingletonDeletableMonoBehaviour<MainMenuSpriteManager>.Instance.LoadWorldSprite(WORLD_MAP_ID);
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	読み込み後の初期化（背景と拠点ボタンの設定）
	 */
	//------------------------------------------------------------------------------
	public void InitializeScnene()
	{
		if (null != image_bg)
		{
			// This only finds the sprite after the load that RequestLoadSprite started has
			// finished.
			image_bg.sprite = SingletonDeletableMonoBehaviour<MainMenuSpriteManager>.Instance.GetWorldMapSprite(WORLD_MAP_ID);
		}
		if (null != canvas_fade)
		{
			canvas_fade.RunFade(CanvasFadeController.FadeTime.Moment, CanvasFadeController.FadeType.Show);
		}
		refresh_buttons();
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	チュートリアル: ActiveTutorialPoint で指定した拠点だけを押せるようにする
	 */
	//------------------------------------------------------------------------------
	public void SetTutorialMode()
	{
		is_tutorial_mode = true;
		// Starting from -1, no area with a real id matches, so every button stops responding until
		// ActiveTutorialPoint names one.
		tutorial_area_id = -1;
		refresh_buttons();
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	チュートリアルで押せる拠点を指定
	 */
	//------------------------------------------------------------------------------
	public void ActiveTutorialPoint(int _area_id)
	{
		tutorial_area_id = _area_id;
		refresh_buttons();
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	画面ロック状態の変更. どのモードもロックしていない時だけ拠点を押せる
	 */
	//------------------------------------------------------------------------------
	public void ChangeLockMode(LockMode _mode, bool _is_lock_ui)
	{
		int index = (int)_mode;
		// If the flag already has this value, the method returns without refreshing the buttons.
		if (a_current_lock[index] == _is_lock_ui)
		{
			return;
		}
		a_current_lock[index] = _is_lock_ui;
		refresh_buttons();
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	エリアマップへ: 世界地図を隠す
	 */
	//------------------------------------------------------------------------------
	public void StartGoToArea()
	{
		if (null != canvas_fade)
		{
			canvas_fade.RunFade(CanvasFadeController.FadeTime.Normal, CanvasFadeController.FadeType.Hide);
		}
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	世界地図へ戻る: 世界地図を出す
	 */
	//------------------------------------------------------------------------------
	public void StartGoToWorld()
	{
		if (null != canvas_fade)
		{
			canvas_fade.RunFade(CanvasFadeController.FadeTime.Normal, CanvasFadeController.FadeType.Show);
		}
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	演出が終わったか
	 */
	//------------------------------------------------------------------------------
	public bool IsAnimationEnd()
	{
		// Having no fade controller counts as finished, so a caller waiting on this does not wait
		// forever.
		return (null == canvas_fade) || canvas_fade.isEndFade;
	}

	//------------------------------------------------------------------------------
	/**
	 *	@brief	拠点ボタンの応答を外す
	 */
	//------------------------------------------------------------------------------
	public void RemoveEventCallBack()
	{
		foreach (var pair in dic_area_button)
		{
			// This only turns the buttons off; the next refresh_buttons call, from a lock change
			// or a tutorial call, turns them back on according to the current state.
			pair.Value.SetNonResponse();
		}
	}

	//------------------------------------------------------------------------------
	private bool is_lock()
	{
		// A single set flag is enough to lock every button.
		foreach (bool is_lock_mode in a_current_lock)
		{
			if (is_lock_mode)
			{
				return true;
			}
		}
		return false;
	}

	private void refresh_buttons()
	{
		bool is_locked = is_lock();
		foreach (var pair in dic_area_button)
		{
			int area_id = pair.Key;
			// For example, when nothing is locked, tutorial mode is on and tutorial_area_id is 2,
			// area 2 responds and area 3 does not; outside tutorial mode every registered area
			// responds while nothing is locked.
			bool is_enable = !is_locked && (!is_tutorial_mode || area_id == tutorial_area_id);
			if (is_enable)
			{
				// area_id is declared inside the loop body, so each lambda captures the id of its
				// own button.
				pair.Value.SetResponse(new CommonButton.CommonCallback(() => on_select_area(area_id)));
			}
			else
			{
				pair.Value.SetNonResponse();
			}
		}
	}

	private void on_select_area(int _area_id)
	{
		// 押した後も押せるよう戻してから進める（ロックは MainMenuManager 側の状態変更で掛かる）
		refresh_buttons();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		// The area id passed on here is the one the pressed button's lambda captured.
		SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.ChangeToAreaMap(_area_id);
	}
}
