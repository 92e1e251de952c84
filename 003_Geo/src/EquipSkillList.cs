/*
 * Drives a bottom-anchored panel listing equipped skills, which the user drags vertically. Each
 * frame, Update moves the panel with the touch, and on release it animates the panel fully up or
 * back down. The direction is chosen from the last drag delta, or, for a slow release, from which
 * side of the midpoint the panel is on. Rows come from a reusing scroll view that reports a data
 * index and a row object name; these are matched through a name dictionary to EquipSkillListItem
 * components and filled from the list that ChangeSkillList built through EquipSkillListData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class EquipSkillList : MonoBehaviour, IEquipSkillList
{


	private const int ANCHOR_UP_SIZE = 20;
	private const int TARGET_HEIGHT = 920;
	private const int FLICK_DELTA_START = 20;
	private const float ANIMATION_TIME = 0.3f;


	//============================================================
	// メンバ変数.
	//============================================================
	private RectTransform transform_window;
	private Vector2 default_pos;
	/// <summary>
	/// Midpoint between the resting y and the fully shown y (resting y + 920), that is, resting y +
	/// 460; a slow release above it opens the panel.
	/// </summary>
	private float center_height;


	// フリック.
	[SerializeField]
	private GameObject flick_caster_object;
	private UIFlick flick;
	private Vector2 prev_delta_pos;


	// 移動フラグ.
	private bool is_move;


	// スキルリスト.
	[SerializeField]
	List<EquipSkillListItem> skill_list_item = new List<EquipSkillListItem>();
	/// <summary>
	/// Keyed by GameObject name, because the scroll callback identifies rows only by name.
	/// </summary>
	Dictionary<string, EquipSkillListItem> dic_skill_list_item = new Dictionary<string, EquipSkillListItem>();


	// スキルリストデータ.
	private EquipSkillListData skill_list_data;


	[SerializeField]
	private GameObject button_obj_show;
	[SerializeField]
	private GameObject button_obj_hide;


	[SerializeField]
	private ItemReuseScroll item_scroll;
	[SerializeField]
	private ItemReuseScrollBar scroll_bar;
	[SerializeField]
	private ContentSizeFitter size_fitter;


	private List<IEquipSkillData> list_skill_data;
	private UIAnimationController animation_ctrl;


	//============================================================
	// 参照系.
	//============================================================
	public bool isDrag
	{
		// Uses the non-short-circuit |, so all three flags are read; the result is true if the
		// scroll view is moving, the scroll bar is being dragged or the panel is following a
		// touch.
		get
		{
			return item_scroll.isScrollMove | scroll_bar.isDrag | is_move;
		}
	}


	//============================================================
	// 生成/初期化処理.
	//============================================================
	private void Awake()
	{
		transform_window = base.gameObject.GetComponent<RectTransform>();
		flick = new UIFlick();
		flick.AddCasterObject( flick_caster_object );

		animation_ctrl = gameObject.GetComponentWithAdd<UIAnimationController>();

		skill_list_data = new EquipSkillListData();
	}


	private void Start()
	{
		// Rest position: the screen's left-bottom anchor height raised by ANCHOR_UP_SIZE, with the
		// panel's own x kept.
		default_pos = UIManager.AnchorPosition(AnchorHoriz.Left, AnchorVert.Bottom);
		default_pos.x = transform_window.anchoredPosition.x;
		default_pos.y += ANCHOR_UP_SIZE;

		transform_window.anchoredPosition = default_pos;
		center_height = ( default_pos.y + default_pos.y + TARGET_HEIGHT ) * 0.5f;

		item_scroll.RegisterEvent( callback_change_button );
        size_fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        size_fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

		regist_button();
	}


	/// <summary>
	/// Null entries are skipped; row names must be unique, because Dictionary.Add throws on a
	/// duplicate key.
	/// </summary>
	private void regist_button()
	{
		dic_skill_list_item.Clear();
		for (int i = 0; i < skill_list_item.Count; ++i)
		{
			var item = skill_list_item[i];
			if( null == item )
			{
				continue;
			}

			dic_skill_list_item.Add( item.name, item );
		}
	}


	/// <summary>
	/// Re-enables the panel and slides it up 100 into its rest position, with the "show" button
	/// active.
	/// </summary>
	public void Init()
	{
		transform_window.gameObject.SetActive( true );
		run_animation(AnimationType.Init);
	}


	//============================================================
	// 更新.
	//============================================================
	private void Update()
	{
		// While touched, the panel follows the finger; after release, update_flick decides the
		// final position once.
		if (flick.IsTouch())
		{
			update_move();
		}
		else
		{
			update_flick();
		}
	}


	/// <summary>
	/// Ignores unknown row names and indices outside the current list; for example, index 5 with 5
	/// skills is out of range.
	/// </summary>
	private void callback_change_button(int _data_number, string _obj_name)
	{
		if( !dic_skill_list_item.ContainsKey( _obj_name ) )
		{
			return;
		}

		if( _data_number < 0 || _data_number >= list_skill_data.Count )
		{
			return;
		}
		
		EquipSkillListItem item = dic_skill_list_item[ _obj_name ];
		item.SetData( list_skill_data[ _data_number ] );
	}


	private void update_move()
	{
		Vector2 delta_pos = flick.GetDeltaPos();
		// Horizontal motion is dropped, so the panel moves only vertically.
		delta_pos.x = 0f;
		transform_window.anchoredPosition += delta_pos;

		check_window_pos();

		// Kept so that the release step can tell a fast flick from a slow drag.
		prev_delta_pos = delta_pos;
		is_move = true;
	}


	/// <summary>
	/// Runs only on the first frame after a drag, because is_move is cleared here. A last delta of
	/// 25 opens the panel and -25 closes it, whatever the position. A delta between -20 and 20
	/// falls back to comparing the position with center_height.
	/// </summary>
	private void update_flick()
	{
		if (!is_move)
		{
			return;
		}

		is_move = false;

		if (prev_delta_pos.y > FLICK_DELTA_START)
		{
			run_animation(AnimationType.Show);
			return;
		}
		else if (prev_delta_pos.y < -FLICK_DELTA_START)
		{
			run_animation(AnimationType.Hide);
			return;
		}

		float pos = transform_window.anchoredPosition.y;
		if (pos > center_height)
		{
			run_animation(AnimationType.Show);
		}
		else
		{
			run_animation(AnimationType.Hide);
		}
	}


	//============================================================
	// 補助処理.
	//============================================================
	private void check_window_pos()
	{
		// Clamps only from below, so the panel can be dragged above its fully shown height but
		// never under its rest position.
		if (transform_window.anchoredPosition.y < default_pos.y)
		{
			Vector2 pos = transform_window.anchoredPosition;
			pos.y = default_pos.y;
			transform_window.anchoredPosition = pos;
		}
	}


	private enum	AnimationType
	{
		Init,
		Show,
		Hide,
	}


	/// <summary>
	/// Every animation lasts 0.3 seconds with quadratic easing. Show and Hide start from the
	/// current position, so an animation can begin mid-drag. Init slides from 100 below the rest
	/// position up to it.
	/// </summary>
	private void run_animation(AnimationType _animation_type)
	{
		// 移動アニメーション.
		ParamUIAnimation param_animation = new ParamUIAnimation();
		param_animation.SetAnimationTime(ANIMATION_TIME);
		switch (_animation_type)
		{
			case AnimationType.Init:
				Vector2 pos1 = default_pos;
				pos1.y -= 100f;
				param_animation.SetTranslateAnimation( pos1, default_pos, InterpolationType.QuadraticInOut );
				break;

			case AnimationType.Show:
				Vector2 pos = transform_window.anchoredPosition;
				// Fully shown means TARGET_HEIGHT (920) above the rest position.
				pos.y = default_pos.y + TARGET_HEIGHT;
				param_animation.SetTranslateAnimation( transform_window.anchoredPosition, pos, InterpolationType.QuadraticInOut );
				break;

			case AnimationType.Hide:
				param_animation.SetTranslateAnimation( transform_window.anchoredPosition, default_pos, InterpolationType.QuadraticInOut );
				break;

			default:
				return;
		}

		animation_ctrl.RunAnimation(param_animation);

		change_button_obj( _animation_type );
	}


	/// <summary>
	/// At most one of the two toggle buttons is active: "show" while the panel is down or being
	/// initialised, and "hide" while it is up.
	/// </summary>
	private void change_button_obj( AnimationType _animation_type )
	{
		switch(_animation_type)
		{
			case AnimationType.Init:
			case AnimationType.Hide:
				button_obj_show.SetActive(true);
				button_obj_hide.SetActive(false);
				break;

			case AnimationType.Show:
				button_obj_hide.SetActive(true);
				button_obj_show.SetActive(false);
				break;

			default:
				break;
		}
	}


	//============================================================
	// スキルリストの作成.
	//============================================================
	public void ChangeSkillList()
	{
		// Rebuilds the merged skill list, takes a copy of it, resizes the scroll view, selects the
		// first row, and shows the scroll bar only when the scroll view reports enough content
		// height to scroll.
		skill_list_data.ChangeSkillList();

		list_skill_data = skill_list_data.listSkillData;

		item_scroll.SetDataSize( list_skill_data.Count );
		item_scroll.ForceDataSelect(0);

		bool enable = item_scroll.isEnableScrollableMoveHeight;
		scroll_bar.SetVisible( enable );
	}
}
