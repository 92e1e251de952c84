/*
 * Starts loading the player's action animations at construction and, once they are loaded, turns
 * the current action in ActCtrlInfo into a motion id, speed and fade time. SetNormalMotion or
 * SetAlternativeMotion records these into the shared info and raises a pending flag. PlayMotion
 * later consumes the flag and plays the motion once, with or without a crossfade. Until loading
 * finishes, both setters return early, so no change is queued.
 */
using UnityEngine;

namespace ActionControl {
	/// <summary>
	/// アクションによって使用されるアニメーションを司るクラス
	/// </summary>
	public class ActCtrlMotion {

		// [const]フェードスパン
		const float FADE_SPAN_NORMAL	= 0.2f; // 通常のフェードアウト遅延時間
		const float FADE_SPAN_CHARGE_EAT_BEGIN	= 0.4f;	// 溜め食事開始時の遅延時間
		const float FADE_SPAN_RESET		= 0.2f; // アクションのリセット時のフェードアウト遅延時間


		readonly ActCtrlInfo info; // アクション情報
		readonly IPuppeteer puppeteer;	// 操り人形
		readonly PlayerController player; // 所有者のプレイヤー
		readonly MotionNamesAction motion_names_action;	// アクション用のモーションリソースを取得できるクラス


		/// <summary>
		/// Set by the two setters and cleared by PlayMotion, so each recorded motion is played at
		/// most once.
		/// </summary>
		bool can_change_motion; // アニメーションが変更できるのかどうかのフラグ
		float fade_time; // アニメーションの入れ替わりが行われる時間


		/// <summary>
		/// 使用するアニメーションのロードが終了しているか
		/// </summary>
		public bool isReadyToPlay { get {
			return ( puppeteer != null ) ? puppeteer.finishLoadingResoueces : false;
		}}



		public ActCtrlMotion(ActCtrlInfo _info, IPuppeteer _puppeteer, PlayerController _player) {
			// 初期化
			info = _info;	// info に アクションインフォをセット
			puppeteer = _puppeteer;
			player = _player;
			motion_names_action = new MotionNamesAction(_player.bladeType, _player.gunType);	// 武器種ごとのクラスを取得

			// アクション用のモーションリソースのロード開始
			load_motion_resources();
		}

		/// <summary>
		/// モーションリソースをロードする
		/// </summary>
		void load_motion_resources() {
			// アクション用のモーションidとモーション名のSetを取得
			AnimationIDandNamesPair pair = motion_names_action.GetAnimatonIDsAndNames();
			// アクション用のモーションリソースのロード開始
			puppeteer.LoadAnimationResources(pair.IDs, pair.GetNamesPairs(), "Animation/Pc/" );
		}


		/// <summary>
		/// 通常モードのモーションを設定
		/// </summary>
		public void SetNormalMotion() {
			// チェック
			if( !isReadyToPlay ) { return; }

			// 内部変数のゼロ初期化
			int motion_id = 0; // モーションID
			float fade_span = 0f; // クロスフェード時間
			float speed = 1f; // モーション再生速度
			Geo.Common.GameParameter.ArmsModeType arms_type = player.armsMode;
			bool change_motion_unique = true;

			// 武装とアクションに従って、再生するモーションのIDを取得する
			motion_id = motion_names_action.GetMotionID(info, arms_type);

			// 武装とアクションによって速度とクロスフェードの時間を取得
			ACTIONS act	  = info.currAction;
			int combo_count = info.comboCount;
			var basic_motion = PlayerBasicActionDataManager.Instance;
			// A guard in its Open part uses the shield's extend speed and fade. The start of a
			// charge eat uses the fixed 0.4 s span, and other blade actions use the blade's
			// tables. With an arms mode other than Blade or Guns, speed stays 1 and the span stays
			// 0.
			switch( player.armsMode ) {
				case Geo.Common.GameParameter.ArmsModeType.Blade:
					if( (act==ACTIONS.GROUND_GUARD || act==ACTIONS.AIR_GUARD) && info.guardPart==GUARD_PART.Open ) {
						speed		= basic_motion.GetShieldExtendSpeed(player.shieldType, act);
						fade_span	= basic_motion.GetShieldFadeSpan(player.shieldType, act);
					} else {
						speed = basic_motion.GetBladeMotionSpeed(player.bladeType, act, combo_count);
						if( act==ACTIONS.CHARGE_EAT && info.eatPart==EAT_PART.Charge ) {
							fade_span = FADE_SPAN_CHARGE_EAT_BEGIN;
						} else {
							fade_span = basic_motion.GetBladeCrossFadeSpan(player.bladeType, act, combo_count);
						}
					}
					break;
				case Geo.Common.GameParameter.ArmsModeType.Guns:
					speed = basic_motion.GetGunMotionSpeed(player.gunType, act, combo_count);
					fade_span = basic_motion.GetGunCrossFadeSpan(player.gunType, act, combo_count);
					break;
			}
			
			#region 個別武器の処理
			// アクション毎
			switch( act ) {
				case ACTIONS.SHOT_NORMAL:
					// ガトリングだったら気にしない
					if( player.gunType == GUN_TYPE.Assault ) {
						change_motion_unique = false;
					}
					break;
				// 待機のまま
				case ACTIONS.AIM:
				case ACTIONS.ZOOM:
				case ACTIONS.ZOOM_CANCEL:
				case ACTIONS.NOTHING:
					change_motion_unique = false;
					break;
				default:
					break;
			}
			#endregion

			// 変更するかどうか
			if( !change_motion_unique ) { return; }
			// 遷移があるかどうか
			can_change_motion = true;

			// 内部変数に記録
			fade_time = (speed==0f)? 0f : fade_span / speed; // フェードアウト時間を速度に合わせて変更します
			info.motionID = motion_id; // プレイヤー固有のモーションIDに再生するモーションのIDを保存
			info.motionSpeed = speed; // プレイヤー固有のモーション速度に再生するモーションの速度を保存
			// プレイヤー固有の実際にモーションがかかる時間にモーション全体の時間を保存
			info.motionLength = puppeteer.GetAnimationLength(motion_id);
		}


		/// <summary>
		/// 特別なモーションを設定
		/// </summary>
		public void SetAlternativeMotion(int _motion_id, float _speed, float _fade_time) {
			// チェック
			if( !isReadyToPlay ) { return; }
			// 遷移を行うことを内部変数にメモ
			can_change_motion = true;

			// 内部変数に記録
			fade_time = _fade_time;
			// Unlike SetNormalMotion, the given fade time is stored as is, without dividing it by
			// speed.
			info.motionID = _motion_id; // プレイヤー固有のモーションIDに再生するモーションのIDを保存
			info.motionSpeed = _speed; // プレイヤー固有のモーション速度に再生するモーションの速度を保存
			// プレイヤー固有の実際にモーションがかかる時間にモーション全体の時間を保存
			info.motionLength = puppeteer.GetAnimationLength(_motion_id);
		}

		/// <summary>
		/// モーション切り替えがあるならば切り替え
		/// </summary>
		public void PlayMotion() {
			if( can_change_motion ) {
				// フラグを戻す
				can_change_motion = false;

				int id = info.motionID;
				float speed = info.motionSpeed;
				bool is_force_play = false;

				// A bite that has hit, with or without damage, switches instantly instead of
				// blending.
				if( info.currAction == ACTIONS.CHARGE_EAT || info.currAction == ACTIONS.COMBO_EAT ) {
					if(	info.eatPart == EAT_PART.ChargeBiteHit ||
						info.eatPart == EAT_PART.ChargeBiteHitDamaged ||
						info.eatPart == EAT_PART.ComboBiteHit ||
						info.eatPart == EAT_PART.ComboBiteHitDamaged ) {

						is_force_play = true;
					}
				}
				// A zero fade time also forces a direct play.
				if( fade_time == 0f ) {
					is_force_play = true;
				}

				if( is_force_play ) {
					// クロスフェードをかけずにモーションを再生
					puppeteer.PlayAnimation(id, speed);
				} else {
					// クロスフェードしてモーションが遷移していく
					puppeteer.PlayAnimationCrossFade(id, speed, fade_time);
				}
			}
		}
		
		/// <summary>
		/// モーションは切り替えを行わずに再生し直すように行う
		/// </summary>
		public void RePlayMotion(float _fade_span) {
			// Replays the motion already in info with the given fade, without needing the pending
			// flag from a setter.
			if( puppeteer == null ) { return; }

			float speed = info.motionSpeed;
			puppeteer.PlayAnimationCrossFade(info.motionID, speed, _fade_span);
		}

		/// <summary>
		/// 通常待機状態のモーションを再生する
		/// </summary>
		public void ResetMotion() {
			// Delegates to the player with the fixed 0.2 s reset span.
			player.ResetMotion(FADE_SPAN_RESET);
		}

		/// <summary>
		/// プレイヤーのモーションの経過時間を取得する
		/// </summary>
		public float GetPassedTime() {
			return puppeteer.GetPassedTime();
		}

		/// <summary>
		/// メモリー化されたエフェクトの除去を行う
		/// </summary>
		public void ClearMemorizedEffects() {
			puppeteer.RemoveMemorizedEffect();
		}
	}
}
