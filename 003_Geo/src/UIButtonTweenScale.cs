using UnityEngine;


/// <summary>
/// ボタンタップに対してスケールアニメーションを再生するクラス
/// </summary>
public class UIButtonTweenScale : MonoBehaviour {

	/// <summary>
	/// ボタンタップに対してスケールアニメーションを再生するカーブ
	/// </summary>
	[SerializeField]
	[Tooltip("ボタンを押してから離すまでのアニメーションカーブ\n中央の値がホールド中の状態となります\n※カーブの開始と終了は必ず同じ値にして下さい！")]
	private AnimationCurve animation_curve;

	/// <summary>
	/// ホールド中のアニメーション完了時間
	/// </summary>
	[SerializeField]
	private float hold_animation_time;
	/// <summary>
	/// ボタン終了時のアニメーション完了時間
	/// </summary>
	private float finish_animation_time;


	// 経過時間
	private float delta_time;

	// ボタンの状態
	private ButtonEventState button_state;

	// 一時停止しているか
	private bool is_holded;

	/// <summary>
	/// The curve must have at least one key; the time of its last key sets how long the release
	/// animation runs.
	/// </summary>
	void Awake()
	{
		// 終了時間 取得
		this.finish_animation_time = this.animation_curve.keys[this.animation_curve.length-1].time;

		// ボタンの状態初期化
		this.button_state = ButtonEventState.None;
	}

	void Update()
	{
		switch(this.button_state)
		{
		// In None the scale is not written, so the last scale stays in place.
		case ButtonEventState.None:
		default:
			return;
		case ButtonEventState.Touch:
		case ButtonEventState.Press_In:
		// While held, the curve is played up to hold_animation_time and then frozen there until
		// release.
		case ButtonEventState.Press_Out:
			// ホールド済みの時
			if(this.is_holded==true)
			{
				// 処理終了
				return;
			}
			// 経過時間 加算
			this.delta_time += Time.deltaTime;
			// ホールド値を超えた時
			if(this.delta_time >= this.hold_animation_time)
			{
				// 経過時間固定
				this.delta_time = this.hold_animation_time;

				// ホールド済みにする
				this.is_holded = true;
			}
			break;
		case ButtonEventState.Cancel:
		// After release, the curve plays on from the hold point to its last key, then the state
		// returns to None; its end value should match its start so the button returns to its rest
		// scale.
		case ButtonEventState.Select:
			// 経過時間 加算
			this.delta_time += Time.deltaTime;
			// ボタン終了時の完了時間を超えた時
			if(this.delta_time >= this.finish_animation_time)
			{
				// 経過時間固定
				this.delta_time = this.finish_animation_time;
				// ボタン状態をなしに変更
				this.button_state = ButtonEventState.None;
			}
			break;
		}

		// 現在の経過時間での値を取得
		float scale = this.animation_curve.Evaluate(this.delta_time);
		// スケールを適用
		this.transform.localScale = new Vector3(scale,scale,1);
	}

	/// <summary>
	/// ボタン状態の切り替え時のイベント
	/// </summary>
	/// <param name="_button_state"></param>
	public void OnChangeButtonState(ButtonEventState _button_state)
	{
		// ボタン状態を変数に保持
		this.button_state = _button_state;

		// ボタンを押した時
		if(this.button_state == ButtonEventState.Touch)
		{
			// 経過時間を初期化
			this.delta_time = 0;
			// ホールドしていない状態にする
			this.is_holded = false;
		}
	}

}
