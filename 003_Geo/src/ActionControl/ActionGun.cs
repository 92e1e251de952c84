/*
 * Gun action base shared by the gun types: an aragami shot that requests its motion once and fires
 * at 0.5 s, a pass-shot charge, and aim and zoom handling for the local player only. The pass-shot
 * charge is a state machine on actionInfo.chargePart: ChargeStart counts time until full,
 * ChargeLoop repeats a warning effect every second and waits for the finish signal, and Attack
 * fires after 0.6 s. The own player reads its button state and sends actions over the network,
 * while remote copies follow the isChargeFinish and isChargeCancel flags and clear them once used.
 * Subclasses call InitState to reset flags and effect IDs.
 */
using UnityEngine;


namespace ActionControl
{
	/// <summary>
	/// ガンアクション
	/// </summary>
	public class ActionGun : ActionBase
	{
		#region FIELD
		/// <summary>
		/// Latches so set_pass_shot_begin_state runs only on the first ChargeStart frame; reset by
		/// InitState.
		/// </summary>
		private bool is_set_pass_shot_begin_state = false;		// パスショットチャージの移行情報はすでに設定済みか

		/// <summary>
		/// Charge time in seconds, reset on entering each part; in ChargeLoop it measures time
		/// since the last warning effect.
		/// </summary>
		private float elapsed_charge_sec = 0f;					// 経過時間

		/// <summary>
		/// Latches after the aragami shot or the pass shot has fired, so ActionShotAragami and
		/// charge_pass_shot_end each fire once per action.
		/// </summary>
		private bool is_end_shot;
		/// <summary>
		/// Latches after the aragami shoot motion has been requested.
		/// </summary>
		private bool is_done_shot_formchange;

		// エフェクト関連
		private int effect_id_pass_shot_body = -1;
		/// <summary>
		/// Effect IDs from the latest play_charge_effect call, -1 until one is played; each call
		/// overwrites the earlier pair.
		/// </summary>
		private int effect_id_pass_shot_gun = -1;


		// フィールド定数  
		private const float PASS_CHARGE_LOOP_BEGIN_TIME = 0.8333334f;					// パスショットチャージが完了するまでの時間（50F）
		private const float PASS_CHARGE_EFFECT_LOOP_SPAN = 1f;				// パスショットチャージの予兆点滅までの間隔

		/// <summary>
		/// Counted from passedTime, which is reset to 0 when the Attack part begins.
		/// </summary>
		private const float PASS_END_SHOT_TIME = 0.6f;						// パスショットのショット時間

		private const float ARAGAMI_SHOT_TIME = 0.5f;						// アラガミショットシュート時間
		#endregion FIELD

		public ActionGun(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, IArmsController _arms): base(
			_info,
			_input,
			_action,
			_player,
			_arms
		)
		{}

		/// <summary>
		/// 初期化 
		/// ※このクラスを継承する各ガンクラスは、処理内でこの関数をコールする事 
		/// </summary>
		public override void InitState()
		{
			base.InitState();

			this.is_set_pass_shot_begin_state = false;
			this.is_end_shot = false;
			this.is_done_shot_formchange = false;

			this.effect_id_pass_shot_body = -1;
			this.effect_id_pass_shot_gun = -1;
		}

		#region 各ガンカテゴリ用の共通処理
		/// <summary>
		/// 通常ショット
		/// </summary>
		public virtual void ActionShotNormal()
		{}

		/// <summary>
		/// アラガミショット
		/// </summary>
		public void ActionShotAragami()
		{
			// 終了しているなら、処理しない
			if(this.is_end_shot)
			{
				return;
			}

			// 弾発射振り向きが終わっていないなら、処理する
			if(!is_done_shot_formchange)
			{
				// Requested once per action; is_done_shot_formchange latches it.
				armsController.PlayAragamiShootMotion();
				is_done_shot_formchange = true;
			}

			// Fires when passedTime reaches 0.5 s; is_end_shot then makes later frames return
			// early.
			if(actionInfo.passedTime >= ARAGAMI_SHOT_TIME)
			{
				playerController.ShotBullet();

				is_end_shot = true;
			}

			enableActionEnd = true;

		}

		/// <summary>
		/// パスショットチャージ判断
		/// </summary>
		public void ActionChargePassShot()
		{
			// One part per frame; a part switch made by a handler is dispatched on the next frame.
			switch(actionInfo.chargePart)
			{
				// パスショットチャージパートなら、処理
				case CHARGE_PART.ChargeStart:
					charge_pass_shot_begin();
					break;
					
				// パスショットチャージループパート ---------------------------------------------------
				case CHARGE_PART.ChargeLoop:
					charge_pass_shot_loop();
					break;
					
					// パスショット攻撃パートなのでもろもろ終了する
				case CHARGE_PART.Attack:
					charge_pass_shot_end();
					break;
			
				default:
					break;
			}



			//--------------------------------------------------------------
			// 攻撃パートなら、入力は無視する
			//--------------------------------------------------------------
			if(actionInfo.chargePart != CHARGE_PART.Attack)
			{
				// ホールドチェック
				check_holding_or_cancel_charge();
			}

		}

		/// <summary>
		/// ホールドしたらインタラプトする
		/// </summary>
		private void check_holding_or_cancel_charge()
		{
			// ローカル
			if(actionController.isOwnPlayer)
			{
				// 押されてないとき
				if( actionInput.buttonState == ButtonEventState.RELEASE )
				{
					// The own player keeps charging while the button is released or releasing; any
					// other state sends ACT26_CHARGE and cancels.
					return;
				}
				else if( actionInput.buttonState == ButtonEventState.RELEASING )
				{
					return;
				}

				// ・チャージを解除する
				// 通信した方が良いので、通信
				playerController.ReserveSendPlayerAction(ACTIONS.ACT26_CHARGE);



			}
			// 他人要素
			else
			{
				// インタラプトを行わないなら、何もしない
				if(!isChargeCancel){ return; }
				
				// すぐにフラグ解除
				SetChargeCancel(false);
			}


			// ここから先の処理は、チャージパートで解除した場合


			// チャージチャージ途中から終了したら、エフェクトを削除
			if( actionInfo.chargePart == CHARGE_PART.ChargeStart )
			{
				// Only a cancel during ChargeStart removes the charging effects here.
				remove_charge_effect();
			}


			// Both the own and remote paths end here: ending is allowed and the action is stopped.
			set_charge_cancel();

		}


		/// <summary>
		/// チャージキャンセル処理
		/// </summary>
		private void set_charge_cancel()
		{
			// チャージ中止
			enableActionEnd = true;
			actionController.StopAction();
		}



		#region チャージ系
		/// <summary>
		/// パスショットチャージA
		/// </summary>
		private void charge_pass_shot_begin()
		{
			// 一度だけ行う
			if(!is_set_pass_shot_begin_state)
			{
				// First frame only: blocks ending, zeroes the timer, enables movement and plays
				// the charging effect and sound.
				set_pass_shot_begin_state();
			}


			// 経過時間更新
			this.elapsed_charge_sec += Time.deltaTime;

			// チャージ状態をチェック
			bool is_full_charge = check_charge_full_pass_shot();

			// フルならB
			if(is_full_charge)
			{
				// chargePart is set first so play_charge_effect picks the ChargeLoop effects; the
				// timer and passedTime restart and ending stays blocked.
				actionInfo.chargePart = CHARGE_PART.ChargeLoop;

				// チャージ予兆点滅ループエフェクトを再生
				this.elapsed_charge_sec = 0f;
				enableActionEnd = false;
				actionInfo.UpdatePassedTime(0f);
				actionController.EnableMotionChange();


				// 各種エフェクトなど
				this.play_charge_effect(actionInfo.chargePart);
				PlayerCommonSEList.PlaySE(PlayerCommonSEType.PASSSHOT_READY, this.playerController.transform.position);
			}
		}

		/// <summary>
		/// パスショットチャージB
		/// </summary>
		private void charge_pass_shot_loop()
		{
			this.elapsed_charge_sec += Time.deltaTime;


			// チャージ予兆エフェクト
			if(this.elapsed_charge_sec >= PASS_CHARGE_EFFECT_LOOP_SPAN)
			{
				// With elapsed reset to 0 each time, 0.016 s frames replay the warning effect
				// about every 63rd frame.
				this.play_charge_effect(actionInfo.chargePart);
				this.elapsed_charge_sec = 0f;
			}


			// アタック切替フラグもしくはキー
			// もしパスショットパートが終了したら、パスショットショットパートへ移行する
			if( is_charge_finish_control_and_other )
			{
				// Own player: a PUSH this frame; remote: the isChargeFinish flag.
				begin_charge_pass_shot_finish_action();
			}
		}


		/// <summary>
		/// チャージ攻撃終了
		/// </summary>
		private void charge_pass_shot_end()
		{
			// 終了しているなら、処理しない
			if(this.is_end_shot)
			{
				return;
			}

			// エフェクト削除と操作ユニットの作成
			if(actionInfo.passedTime >= PASS_END_SHOT_TIME)
			{
				// Runs once, on the first frame at or past 0.6 s into Attack; is_end_shot then
				// blocks repeats.
				IPassBulletController pass_bullet_controller = playerController.GetOperationUnit<IPassBulletController>(OperationUnitType.PassBulletController);

				// ローカルなら通信
				if(actionController.isOwnPlayer
					&& pass_bullet_controller != null)
				{
					int body_param_id = pass_bullet_controller.reserveAragamiBulletId;
					Geo.Common.FieldObjectId target_id = pass_bullet_controller.targetObjectId;

					bool is_success_use = false;

					// リザーブされてたらエネルギーを使う
					if(pass_bullet_controller.isReserved)
					{
						// Energy is taken only for a reserved shot; without a reservation
						// is_success_use stays false.
						is_success_use = GameManager.Instance.aragamiBulletController.Use();
					}


					// もし取れなかったら発射できない。予約を解除
					if(is_success_use)
					{
						// Sends the shot with the reserved body ID and target on success;
						// otherwise the reservation is cleared.
						PlayerCommunicator.SendCommAragamiBulletShot(body_param_id, target_id, true);
					}
					else
					{
						pass_bullet_controller.InitializeReserve();
					}
				}


				//-----------------------------------------------------------------------
				// 視覚演出
				//-----------------------------------------------------------------------
				// リザーブされてたら、ショットする
				if(pass_bullet_controller != null
					&& pass_bullet_controller.isReserved)
				{
					// The effect runs on any client whose controller reports a reservation, local
					// or remote; a null controller skips both the send and the effect.
					pass_bullet_controller.PlayShotEffect();
				}


				// ショット終了
				is_end_shot = true;
			}
		}

		/// <summary>
		/// チャージ完了後のアクション開始
		/// </summary>
		private void begin_charge_pass_shot_finish_action()
		{
			// Enter Attack, lock movement, allow ending and restart passedTime for the 0.6 s shot
			// timer.
			actionInfo.chargePart = CHARGE_PART.Attack;


			playerController.SwitchEnableMove(false);
			enableActionEnd = true;
			actionInfo.UpdatePassedTime(0f);
			actionInfo.motionLength = float.MaxValue;	// モーションをパスショット終了まで行うので、モーションの時間を無限にしておく
			actionController.EnableMotionChange();


			// 自クライアントが実行している場合、わざと送る
			if(actionController.isOwnPlayer)
			{
				// パスショット予約
				playerController.ReservePassBullet();

				// 通信フレームスキップ
				playerController.ReserveSendPlayerAction(ACTIONS.ACT27_MOVE);
			}
			else
			{
				// Remote copies clear the finish flag so it is consumed once.
				SetChargeFinish(false);
			}
		}


		/// <summary>
		/// パスショットチャージ系で、チャージ切替フラグが立っているか、
		/// 自クライアントならコントローラーの判定で行う
		/// </summary>
		private bool is_charge_finish_control_and_other
		{
			get
			{
				// 自クライアント
				if(actionController.isOwnPlayer)
				{
					// The own player finishes on a fresh button push, not on a held button.
					return actionInput.buttonState == ButtonEventState.PUSH;
				}
				// その他
				else
				{
					return isChargeFinish;
				}
			}
		}


		/// <summary>
		/// パスショット用の状態を設定
		/// </summary>
		private void set_pass_shot_begin_state()
		{
			is_set_pass_shot_begin_state = true;

			enableActionEnd = false;
			this.elapsed_charge_sec = 0f;

			// Movement is enabled while charging and turned off again when the Attack part begins.
			playerController.SwitchEnableMove(true);

			// エフェクト再生
			this.play_charge_effect(actionInfo.chargePart);

			// 音
			this.play_charge_se();
		}

		/// <summary>
		/// パスショットはフルチャージならtrue、それ以外はfalse
		/// </summary>
		/// <returns><c>true</c> if this instance is check charge full; otherwise, <c>false</c>.</returns>
		private bool check_charge_full_pass_shot()
		{
			// フル
			if(this.elapsed_charge_sec >= PASS_CHARGE_LOOP_BEGIN_TIME)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// チャージ開始時のSEを再生
		/// </summary>
		private void play_charge_se()
		{
			PlayerCommonSEList.PlaySE(PlayerCommonSEType.PASSSHOT_CHARGE, this.playerController.transform.position);
		}
		#endregion チャージ系


		#region エフェクト系
		/// <summary>
		/// チャージ状態に寄ってエフェクトを再生
		/// </summary>
		/// <param name="_charge_part">Charge part.</param>
		private void play_charge_effect(CHARGE_PART _charge_part)
		{
			// Attack has no charge effect, so nothing is generated.
			if(_charge_part == CHARGE_PART.Attack)
			{
				return;
			}

			string gun_effect_name = string.Empty;
			string body_effect_name = string.Empty;


			// チャージ開始
			if(_charge_part == CHARGE_PART.ChargeStart)
			{
				gun_effect_name = "ef_c_passbullet_charging_gun";
				body_effect_name = "ef_c_passbullet_charging_body";
			}
			// チャージ予兆ループ
			else if(_charge_part == CHARGE_PART.ChargeLoop)
			{
				// Only the ChargeLoop gun effect depends on gun type; the ChargeLoop body effect
				// is shared by all types.
				switch(playerController.gunType)
				{
				case GUN_TYPE.Bluster:
					gun_effect_name = "ef_c_passbullet_charge_Holding_blast";
					break;

				case GUN_TYPE.Sniper:
					gun_effect_name = "ef_c_passbullet_charge_Holding_Sniper";
					break;

				case GUN_TYPE.Assault:
					gun_effect_name = "ef_c_passbullet_charge_Holding_Assault";
					break;

				case GUN_TYPE.ShotGun:
					gun_effect_name = "ef_c_passbullet_charge_Holding_Shotgun";
					break;

				default:
					break;
				}

				body_effect_name = "ef_c_passbullet_charge_finished";
			}


			// New IDs replace the stored ones, so remove_charge_effect can reach only the latest
			// pair.
			effect_id_pass_shot_body = playerController.GenerateEffectAttached(body_effect_name, "joint_Body", Vector3.zero, Quaternion.identity);
			effect_id_pass_shot_gun = playerController.GenerateEffectAttached(gun_effect_name, "Sword_offset", Vector3.zero, Quaternion.identity);

			EffectManager.Instance.Play(effect_id_pass_shot_body);
			EffectManager.Instance.Play(effect_id_pass_shot_gun);
		}

		/// <summary>
		/// チャージ予兆エフェクトを削除
		/// </summary>
		private void remove_charge_effect()
		{
			// Each ID is removed only if it was set; -1 means nothing to remove.
			if(effect_id_pass_shot_body >= 0)
			{
				EffectManager.Instance.Remove(effect_id_pass_shot_body);
			}

			if(effect_id_pass_shot_gun >= 0)
			{
				EffectManager.Instance.Remove(effect_id_pass_shot_gun);
			}
		}
		#endregion エフェクト系
		#endregion 各ガンカテゴリ用の共通処理


		/// <summary>
		/// ガンの固有コマンド
		/// </summary>
		public virtual void ActionGunsUnique()
		{
			// Gun unique actions may end at any time; subclass overrides call this first.
			enableActionEnd = true;
		}

		/// <summary>
		/// 照準
		/// </summary>
		public void ActionAim()
		{
			// リモートなら物理操作を行わない
			if(playerController.isOtherPlayerOrApc)
			{
				// Other players and APCs skip aim handling; only the local player updates its aim
				// mode.
				return;
			}

			enableActionEnd = true;

			// 照準状態セット
			update_aim_mode();
		}

		/// <summary>
		/// ズーム
		/// </summary>
		public void ActionZoom()
		{
			// リモートなら物理操作を行わない
			if(playerController.isOtherPlayerOrApc)
			{
				return;
			}
			enableActionEnd = true;

			// 照準状態セット
			update_aim_mode();
		}

		/// <summary>
		/// エイムモードを切り替える
		/// </summary>
		private void update_aim_mode()
		{
			// Passes the current isAimMode value straight back to SwitchAimMode.
			bool is_aim_mode = playerController.isAimMode;
			playerController.SwitchAimMode(is_aim_mode);
		}
	}
}
