/*
 * Shows and hides a UI window with a scale animation that is driven from Update instead of
 * coroutines. Show or ShowWithSe shrinks the RectTransform to start_scale, activates the object
 * and enters BeginShow. Update then waits out show_wait_frame before it runs the grow animation
 * and plays the optional sound. Hide runs the reverse animation, and Update deactivates the object
 * once animCtrl reports is_end, which returns the state to None. HideImmediately does the
 * deactivation and the state reset at once, without waiting on Update.
 */
using UnityEngine;

/// <summary>
/// ポップアップウィンドウ.
/// 表示・非表示待ちにコルーチンを利用しないので、ページと一緒にSetActive() するとページ遷移するまでウィンドウが
/// 残ってしまうので注意.
/// </summary>
public class PopUpWindow : MonoBehaviour
{
	/// <summary>
	/// 状態.
	/// </summary>
	private enum State
	{
		None,		// 何もしていない.
		BeginShow,	// 表示待ち.
		Show,		// 表示.
		Hide		// 非表示.
	}

	private const float animation_time = 0.12f;

    public UIAnimationController animCtrl{ get; private set; }	// アニメーションコントローラー.
	private RectTransform animation_rect_transform = null;		// アニメーションをつけるRectTransform.
	
	/// 表示待ちをする時間 (フレーム数).
	/// この時間だけ待つと表示開始される.
	/// これは、レイアウトがおかしくならないよう、表示待ちする.
	private float SHOW_WAIT_FRAME = 1.0f;	// 1 フレーム.

	private float show_wait_frame = 0;		// 表示待ち開始してからのフレーム数.
	/// <summary>
	/// Zero means no sound is played. It is cleared every time the state returns to None.
	/// </summary>
	private int window_se_id      = 0;      // ウィンドウ表示時になるSE.

	private State current_state = State.None;	// 現在の状態.

	private ParamUIAnimation anim_param = new ParamUIAnimation();

	private Vector2 start_scale = new Vector2(0.001f, 0.001f);
	private Vector2 goal_scale  = new Vector2(1.0f, 1.0f);
	
	/// <summary>
	/// 表示中か.
	/// </summary>
	public bool isShow { get { return current_state == State.BeginShow || current_state == State.Show; } }
	
	/// <summary>
	/// アニメーションが終了したか.
	/// </summary>
	public bool isEndAnimation
	{
		get
		{
			// In BeginShow the show animation has not been run yet, so any is_end value would
			// belong to an earlier animation.
			if (current_state == State.BeginShow) return false;
			if (null == animCtrl) return false;
			return animCtrl.is_end;
		}
	}
	
	/// <summary>
	/// 非表示になっているか.
	/// </summary>
	public bool isClosed { get { return current_state == State.None; } }

	
	void Awake()
	{
		add_animation_ctrl();
		set_state (State.None);
	}

	private void add_animation_ctrl()
	{
		animCtrl = gameObject.GetComponentWithAdd<UIAnimationController>();
		
		animation_rect_transform = gameObject.GetComponentWithAdd<RectTransform>();

		// The 0.12 second duration is set once here and reused by every scale animation this
		// window runs.
		anim_param.SetAnimationTime(animation_time);
	}

	private void set_state(State _state)
	{
		// 状態に応じて初期化する.
		switch (_state)
		{
		case State.None:
			window_se_id = 0;
			show_wait_frame = 0;
			break;
		case State.BeginShow:
				show_wait_frame = SHOW_WAIT_FRAME;
			break;
		}
		current_state = _state;
	}

	/// <summary>
	/// 即時で非表示にする.
	/// </summary>
	public void HideImmediately()
	{
		// Deactivating first stops Update from running, so the state is reset directly below
		// instead of through update_hide.
		this.gameObject.SetActive(false);
		if (null == animCtrl)
		{
			add_animation_ctrl();
		}
		// Loads the same goal-to-start scale that Hide uses and calls SetToEnd on it, so no
		// frame-by-frame closing is needed.
		anim_param.SetScaleAnimation(goal_scale, start_scale);
		animCtrl.RunAnimation(anim_param);
		animCtrl.SetToEnd();
		set_state(PopUpWindow.State.None);
	}

	void Update()
	{
		switch (current_state)
		{
		case State.BeginShow:
			update_begin_show ();
			break;
		case State.Hide:
			update_hide();
			break;
		}
	}
		
	/// <summary>
	/// 表示準備中の更新処理
	/// 表示される前に、レイアウトを完成させる必要がある。
	/// 即アニメーションを開始させるとレイアウト完成をされる前にアニメーションしてしまうため、
	/// 指定したフレーム数だけ待ってから、アニメーションを開始する。
	/// </summary>
	void update_begin_show()
	{
		// Post-decrement: with show_wait_frame at 1 the test sees 1 and returns, and the next
		// frame sees 0 and falls through. The value is left at -1 until the state returns to None.
		if (show_wait_frame-- > 0)
		{// まだ表示待ち時間なので、終了.
			return;
		} 
		
		// アニメーションを開始.
		anim_param.SetScaleAnimation(start_scale, goal_scale);
		animCtrl.RunAnimation (anim_param);
		
		if (window_se_id > 0)
		{// ウィンドウ表示SEを再生.
            SoundManager.Instance.PlayOneShotSE (window_se_id);
		}
		set_state(State.Show);
	}

	/// <summary>
	/// 非表示中の更新処理
	/// 非表示中は、アニメーションが終了したら、非活性化する.
	/// </summary>
	void update_hide ()
	{
		// Until the closing animation reports is_end, the object stays active and the state stays
		// Hide.
		if (!animCtrl.is_end)
		{// アニメーションが終了していないので、終了.
			return;
		}

		// ゲームオブジェクトを非活性状態にする.
		if (null != this.gameObject && this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
		set_state(State.None);
	}
	
	/// <summary>
	/// 表示.
	/// ウィンドウ表示SEは鳴らさない.
	/// </summary>
	public void Show() {
		// Cleared so that a plain Show never plays a sound left over from ShowWithSe. ShowWithSe
		// sets the id after this call, and it is read only when update_begin_show starts the
		// animation.
		window_se_id = 0;
		// Shrinking before activation keeps the window at start_scale through the wait frames.
		animation_rect_transform.localScale = start_scale;
		gameObject.SetActive(true);
		set_state(State.BeginShow);
	}

	/// <summary>
	/// 表示.
	/// </summary>
	/// <param name="_sound_se_id">表示するときのウィンドウ表示SE.</param>
	public void ShowWithSe(int _sound_se_id)
	{
		Show ();
		window_se_id = _sound_se_id;
	}

	/// <summary>
	/// 非表示にする.
	/// </summary>
	public void Hide()
	{
		// Calls in None or Hide are ignored, so a repeated Hide does not restart the closing
		// animation. A Hide during BeginShow starts closing before the show animation has begun.
		if (!isShow) { return; }

		anim_param.SetScaleAnimation (goal_scale, start_scale);
		animCtrl.RunAnimation (anim_param);
		set_state(State.Hide);
	}

	/// <summary>
	/// 移動アニメーションのストローク量を設定.
	/// </summary>
	/// <param name="_start">開始位置.</param>
	/// <param name="_goal">終了位置.</param>
	/// <param name="_type">補間タイプ.</param>
	public void SetTranslate(Vector2 _start, Vector2 _goal, InterpolationType _type)
	{
		// Only stored in anim_param. It takes part in the next RunAnimation, which either
		// update_begin_show or Hide triggers.
		anim_param.SetTranslateAnimation(_start, _goal, _type);
	}
}
