/*
 * Turns touches on the registered UI objects into a per-frame scroll delta with inertia, read
 * through moveDeltaPos. Update runs a state machine: a press becomes a drag only after moving 20
 * units, a drag copies the flick delta each frame, release lasts one frame, and afterwards the
 * last delta decays until it stops. Nothing runs until the UIManager singleton exists.
 */
using UnityEngine;
using System.Collections;

public class ScrollFlicker : MonoBehaviour {
	#region Inspector定義変数
	[SerializeField][Tooltip("フリック入力の判定をとるUIを設定してください")]
	private UIOnClickHandler[] touch_caster = null;
	#endregion

	private const float move_judge_length_sqr	= 20.0f * 20.0f;	// 移動タップ判定距離
	private const float sqr_stop_speed			= 2.0f * 2.0f;		// 完全停止する慣性移動速度
	private float		inertia_dec_power		= 0;				// 慣性をマイナスするパワー
	[SerializeField][Tooltip("慣性移動の際の停止秒")]
	private float		time_dec_inertia		= 0.4f;				// 慣性移動の減衰秒

	private UIFlick		flick = null;						// フリックキャッチクラス
	private bool		is_awake = false;					// スタンバイ状態かどうか
	private Vector2		delta_move = Vector2.zero;			// 最終的に入力された動き

	// タッチ状態
	private enum TouchState {
		None = 0,		// 慣性含め動作なし
		TouchDown,		// タップされて押している状態
		TouchMove,		// タップされて指を動かしている状態
		TouchRelease,	// リリースされた
	}

	private TouchState	touch_state = TouchState.None;						// 現在のタッチ状態

	public Vector2		moveDeltaPos {
		get { return delta_move; }
	}
	public Vector2		moveTotalPos {
		get {
			if(flick == null) {
				return Vector2.zero;
			}
			return flick.GetMovedPos();
		}
	}
	public bool			isMove {
		get { return touch_state == TouchState.TouchMove || touch_state == TouchState.TouchRelease; }
	}

	private void Awake() {
		// The decay rate is the reciprocal of the stop time, so 0.4 seconds gives 2.5 per second;
		// zero or less disables decay.
		inertia_dec_power = (time_dec_inertia <= 0f) ? 0f : 1f / time_dec_inertia;
	}

	private IEnumerator Start() {
		while(!SingletonMonoBehaviour<UIManager>.IsEntity) {
			yield return null;
		}
		flick = new UIFlick();		// インスタンス化
		for(int _i=0; _i<touch_caster.Length; _i++)
		{
			UIOnClickHandler	_caster = touch_caster[_i];
			flick.AddCasterObject(_caster.gameObject);	// 登録
		}
		is_awake = true;
	}

	private void Update() {
		if(!is_awake) {
			return;
		}
		// 現在のステートごとに処理を振り分け
		switch(touch_state) {
		// ステートを「タッチ」へ
		case TouchState.None:
			if(flick.IsTouch()) {	// タッチされていたら移動状態解析へ
				touch_state = TouchState.TouchDown;
				// A new press clears leftover inertia so the list stops under the finger.
				delta_move = Vector2.zero;
			} else {	// タッチされていなかったら慣性移動の解析へ
				if(delta_move == Vector2.zero) {
					return;
				}
				// 慣性移動をする
				delta_move -= delta_move * inertia_dec_power * Time.deltaTime;
				if(delta_move.sqrMagnitude < sqr_stop_speed) {
					delta_move = Vector2.zero;
				}
			}
			break;
		// 入力されている解析
		case TouchState.TouchDown:
			if(!flick.IsTouch()) {	// 入力されてなかったら移動を止める
				touch_state = TouchState.None;
			} else {	// 入力されていたら移動したか解析
				Vector2 _move_pos = flick.GetMovedPos();
				float _sqr_mag = _move_pos.sqrMagnitude;
				// Comparing squared lengths avoids a square root; a press that moves less than 20
				// units never scrolls.
				if(_sqr_mag >= move_judge_length_sqr) {	// 移動された状態
					touch_state = TouchState.TouchMove;
					delta_move = flick.GetDeltaPos();
				}
			}
			break;
		case TouchState.TouchMove:
			if(!flick.IsTouch()) {	// 移動が止まった状態判定へ
				touch_state = TouchState.TouchRelease;
			} else {
				delta_move = flick.GetDeltaPos();	// 差分を解析
			}
			break;
		case TouchState.TouchRelease:
			touch_state = TouchState.None;
			break;
		}
	}

	// 慣性移動をリセットする
	public void ResetInertial() {
		delta_move = Vector2.zero;
	}

	private void OnDestroy() {
		if( (flick != null) && (SingletonMonoBehaviour<UIManager>.IsEntity) ) {
			flick.DelCallBack();
		}
	}
}
