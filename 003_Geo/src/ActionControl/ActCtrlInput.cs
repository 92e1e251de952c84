/*
 * Keeps the latest button and its press state, decides from that state whether a candidate action
 * may start, and measures how long a button is held. SetInput records each input and clears the
 * hold data once the state is no longer a press. CheckHoldInput adds Time.deltaTime on each call
 * and turns isHoldAction on once the threshold is passed. CheckValid sorts actions into release,
 * press-down and hold actions, and hold actions pass only when isHoldAction is set.
 */
using UnityEngine;

using static ActionButtons;

namespace ActionControl {
	/// <summary>
	/// プレイヤーの入力を扱うクラス
	/// </summary>
	public class ActCtrlInput {

		const float THRESHOLD_TIME_HOLD = 0.3f; // ホールドと判断する入力時間の閾値
		float hold_time; // ボタンを押していた時間
		ACTION_BUTTONS prev_hold = ACTION_BUTTONS.None;

		/// <summary>
		/// ボタンの入力を取得する
		/// </summary>
		public ACTION_BUTTONS button { get; private set; }
		/// <summary>
		/// ボタンの入力状態を取得する
		/// </summary>
		public ButtonEventState buttonState { get; private set; }
		/// <summary>
		/// ボタンがホールドされているかどうか
		/// </summary>
		public bool isHoldAction { get; private set; }
		// ===== Property-End =====


		public void SetInput(ButtonEventState _state, ACTION_BUTTONS _button) {
			// 渡された値をそのまま内部変数に保持しておく
			button = _button;
			buttonState = _state;
			// 入力が終了したならホールドされた時間を初期化する
			bool isReset =	(buttonState != ButtonEventState.PressWhile) &&
							(buttonState != ButtonEventState.Press);
			if( isReset ) {
				ResetHoldDatas();
			}
		}

		/// <summary>
		/// ホールドを判定するのに必要な情報をリセットする
		/// </summary>
		public void ResetHoldDatas() {
			hold_time = 0f;
			isHoldAction = false; // ホールドを行っていないように設定
			prev_hold = ACTION_BUTTONS.None;
		}

		/// <summary>
		/// 入力の有効性を判定する
		/// </summary>
		public bool CheckValid(BLADE_TYPE _blade_type, GUN_TYPE _gun_type,
							ACTIONS _next, ACTION_LOCATION _location) {
			bool ret = false;
			// Each button state admits its own set of actions; an action missing from the matching
			// set, or a state with no case, is rejected.
			switch( buttonState ) {
				case ButtonEventState.Up:
					ret = check_valid_up(_blade_type, _next, _location);
					break;
				case ButtonEventState.Down:
					ret = check_valid_down(_blade_type, _gun_type, _next, _location);
					break;
				case ButtonEventState.PressWhile:
				case ButtonEventState.Press:
					ret = check_valid_hold(_blade_type, _next, _location);
					break;
				default: // 入力無し
					break;
			}
			return ret;
		}

		bool check_valid_up(BLADE_TYPE _blade_type, ACTIONS _act, ACTION_LOCATION _location) {
			bool ret = false;
			switch( _act ) {
				case ACTIONS.COMBO_ATTACK:
				case ACTIONS.DASH_ATTACK:
				case ACTIONS.STEP_COMBO_ATTACK:
				case ACTIONS.STEP_DASH_ATTACK:
				case ACTIONS.SHOT_NORMAL:
				case ACTIONS.SHOT_ARAGAMI:
				case ACTIONS.GUNS_UNIQUE:
				case ACTIONS.AIM:
				case ACTIONS.GROUND_DODGE_KEN:
				case ACTIONS.GROUND_DODGE_ARROW:
				case ACTIONS.GROUND_DODGE_KEN_ARROW:
				case ACTIONS.STEP_DODGE_ARROW:
				    if( _location==ACTION_LOCATION.Grounded ) {
						ret = true;
					}
					break;

				case ACTIONS.BLADE_UNIQUE:
				    // Release triggers BLADE_UNIQUE for every blade except the Hammer, whose
				    // unique action starts on press-down in check_valid_down instead.
				    if( _location==ACTION_LOCATION.Grounded && _blade_type != BLADE_TYPE.Hammer ) {
						ret = true;
					}
					break;

				case ACTIONS.AIR_COMBO_ATTACK:
				case ACTIONS.AIR_DODGE_KEN:
				case ACTIONS.SHOT_AIR_NORMAL:
				    if( _location==ACTION_LOCATION.Aerial ) {
						ret = true;
					}
					break;
				default:
					break;
			}
			return ret;
		}

		bool check_valid_down(BLADE_TYPE _blade_type, GUN_TYPE _gun_type, ACTIONS _act, ACTION_LOCATION _location) {
			bool ret = false;
			switch( _act ) {
				case ACTIONS.GROUND_GUARD:
				case ACTIONS.GROUND_DODGE:
				case ACTIONS.ARMS_CHANGE:
				case ACTIONS.BLADE_SWITCH:
				case ACTIONS.UJCUBE_DODGE:
				   if( _location==ACTION_LOCATION.Grounded ) {
						ret = true;
					}
				    break;
				case ACTIONS.BLADE_UNIQUE:
				    if( _location==ACTION_LOCATION.Grounded && _blade_type == BLADE_TYPE.Hammer ) {
						ret = true;
					}
				    break;
				case ACTIONS.SHOT_NORMAL:
				    // The Assault shot starts on press-down and, unlike the other cases, ignores
				    // the location.
				    if( _gun_type == GUN_TYPE.Assault ) {
				        ret = true;
				    }
				        break;
				case ACTIONS.AIR_GUARD:
				case ACTIONS.AIR_DODGE:
				    if( _location==ACTION_LOCATION.Aerial ) {
						ret = true;
					}
				    break;
				case ACTIONS.STOP_RUSH:
					ret = true;
					break;
				default:
					break;
			}
			return ret;
		}

		bool check_valid_hold(BLADE_TYPE _blade_type, ACTIONS _act, ACTION_LOCATION _location) {
			bool ret = false;
			// Held actions need the hold threshold passed first; before that, even a listed action
			// is rejected.
			if( !isHoldAction ) { return ret; }
			switch( _act ) {
				// ホールドができるアクションのみ
				case ACTIONS.COMBO_EAT:
				case ACTIONS.CHARGE_EAT:
				case ACTIONS.CHARGE_ATTACK:
				case ACTIONS.ZOOM:
				case ACTIONS.CHARGE_PASS_SHOT:
					if( _location==ACTION_LOCATION.Grounded ) {
						ret = true;
					}
					break;
				default:
					break;
			}
			return ret;
		}

		/// <summary>
		/// ホールドインプットかチェックしてisHoldActionの値を変化させる関数
		/// </summary>
		public void CheckHoldInput() {
			isHoldAction = false;
			// A change of button only records the new one and skips this frame's time; hold_time
			// is not zeroed here, only by ResetHoldDatas.
			if( button != prev_hold ) { // 押されているボタンが変わった場合は記録して判定をやり直す
				prev_hold = button;
				return;
			}

			// 入力の時間を監視
			hold_time += Time.deltaTime;

			// 一定時間押したとき動く
			if( hold_time > THRESHOLD_TIME_HOLD ) {
				isHoldAction = true;
			}
		}

		/// <summary>
		/// ホールド判定が行われているかチェック
		/// </summary>
		public bool IsHoldCheckInProgress() {
			bool ret = false;
			// True while time has been counted but the threshold is not yet passed, the window in
			// which a hold is still undecided.
			if( hold_time>0f && !isHoldAction ) {
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// 指定したボタンにホールド行動があるかどうかをチェック
		/// </summary>
		public bool IsExistHoldAction(ACTION_BUTTONS _button) {
			switch( _button ) {
				case ACTION_BUTTONS.ShotAragami:			return true;
				case ACTION_BUTTONS.Aim:					return true;
				case ACTION_BUTTONS.SlashVEat:				return true;
				case ACTION_BUTTONS.SlashHCharge:			return true;
				default:									return false;
			}
		}

		/// <summary>
		/// 入力を受け付けられるかどうか判定
		/// </summary>
		public bool CheckCanReceiveInput(float _passed_time, ACTIONS _action, int _combo_count) {
			// Returns true for every time, action and combo count.
			bool ret = true;

			return ret;
		}
	}
}
