/*
 * Buster blade actions built on the blade base: a per-frame downward push in the air combo's B
 * loop, a one-time shield-to-blade form swap, and a charge attack driven by actionInfo.chargePart.
 * The charge runs ChargeStart until the step-in motion ends, then ChargeLoop, which bills stamina
 * each second, marks completion after 1.1 s and waits for the finish signal, then Attack, which
 * clears the loop effect after 1 s. Until Attack, each frame also runs the cancel check, which
 * reads input for the own player and a cancel flag for remote copies. InitState resets the part,
 * flags and effect before each action.
 */
using UnityEngine;
using static ActionButtons;


namespace ActionControl
{
	/// <summary>
	/// バスター アクション
	/// </summary>
	public class ActionBuster : ActionBlade
	{
		/// <summary>
		/// Set once the shield form has been reached and the swap back to blade requested; while
		/// false, ActionBladeUnique asks for Shield every frame until the arms report it. Reset by
		/// InitState.
		/// </summary>
		private bool is_shield_processed = false;


		// チャージ攻撃関連
		private int effect_id_charge_attack_loop = -1;		// ループエフェクトID
		private bool is_charge_comp = false;				// チャージ完了時間を過ぎたか
		/// <summary>
		/// Loop time not yet billed as stamina; only the remainder under one second is kept between
		/// frames.
		/// </summary>
		private float charge_attack_stamina_elapsed_sec = 0f;


		// コンスト
		private readonly float ACMB_B_MOVE_SPD = 2000f;				// 空中コンボBのXZ方向移動量計算時の速度
		private readonly float FORM_CHANGE_SPEED = 2f;				// チャージ踏み込み時の生成等モーフィング速度

		private readonly float CHARGE_ATTACK_COMP_SEC = 1.1f;							// チャージ攻撃が完了するまで秒
		private readonly float CHARGE_ATTACK_LOOP_EFFECT_REMOVE_SEC = 1f;				// チャージ攻撃ループエフェクトを消すまで
		private readonly int CHARGE_ATTACK_LOOP_USE_STAMINA_VALUE = 1000;				// チャージ攻撃ループから攻撃に切り替わるまでに使用するスタミナ量
		private readonly float CHARGE_ATTACK_LOOP_USE_STAMINA_SEC = 1f;


		#region PUBLIC_METHOD

		public ActionBuster(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, IArmsController _arms): base(
			_info,
			_input,
			_action,
			_player,
			_arms
		)
		{}

		public override void InitState()
		{
			base.InitState();

			timeEnabledGravityForComboA = 0.25f;
			is_shield_processed = false;
			actionInfo.chargePart = CHARGE_PART.ChargeStart;
			is_charge_comp = false;

			// Removes a loop effect still alive from the previous action; does nothing when the ID
			// is already -1.
			remove_charge_attack_effect();
		}

		/// <summary>
		/// 空中コンボ
		/// </summary>
		public override void ActionAirCombo()
		{
			Vector3 b_move_delta = Vector3.zero;

			// B攻撃ループで、下方向へ移動
			if(actionInfo.currAction == ACTIONS.ACT3_AIR_COMBO
				&& motionPart == SeparatedMotionsPart.Loop)
			{
				// Example: 2000 × a 0.016 s frame = 32 units straight down per frame; outside the
				// B loop the delta stays zero.
				b_move_delta = ACMB_B_MOVE_SPD * Time.deltaTime * Vector3.down;
			}

			// Set every frame, zero when not in the B loop, and before the base air combo runs.
			SetAirComboBMoveDelta(b_move_delta);

			base.ActionAirCombo();
		}

		/// <summary>
		/// バスター固有アクション
		/// </summary>
		public override void ActionBladeUnique()
		{
			if(!is_shield_processed)
			{
				ArmsMotion.ARMS_FORM form = armsController.GetCurrentForm();

				// The inner is_shield_processed test repeats the outer one, so only the current
				// form decides the branch.
				if(!is_shield_processed && form == ArmsMotion.ARMS_FORM.Shield)
				{
					is_shield_processed = true;
					armsController.ChangeArmsForm( ArmsMotion.ARMS_FORM.Blade, FORM_CHANGE_SPEED);
				}
				else
				{
					armsController.ChangeArmsForm( ArmsMotion.ARMS_FORM.Shield, FORM_CHANGE_SPEED);
				}
			}
		}

		/// <summary>
		/// チャージ攻撃
		/// </summary>
		public override void ActionChargeAttack()
		{
			// Only one part runs per frame; a part switch made by a handler is dispatched on the
			// next frame.
			switch(actionInfo.chargePart)
			{
				case CHARGE_PART.ChargeStart:
					charge_attack_begin();
					break;
			
				case CHARGE_PART.ChargeLoop:
					charge_attack_loop();
					break;
			
				case CHARGE_PART.Attack:
					charge_attack_attack();
					break;
			
				default:
					break;
			}

			// chargeAttack攻撃パートに移行する場合は、キー離しチェックを行わない
			if(actionInfo.chargePart != CHARGE_PART.Attack)
			{
				// chargePart is read after the switch, so on the frame charge_attack_loop switches
				// to Attack the cancel check and rotation are already skipped.
				check_holding_or_cancel_charge();
				RotatePlayerCtrl();
			}

		}

		private void charge_attack_begin()
		{
			// チャージ踏み込みパート終了したら、ループパートに映る
			if(actionInfo.passedTime >= actionInfo.motionLength)
			{
				actionInfo.chargePart = CHARGE_PART.ChargeLoop;

				// モーション切替
				actionController.EnableMotionChange();

				// 再生位置リセット
				actionInfo.UpdatePassedTime(0f);
			}
		}

		private void charge_attack_loop()
		{
			// チャージ中は抜ける手段を持つ
			enableActionEnd = false;

			if(actionController.isOwnPlayer)
			{
				// Only the own player bills stamina; remote copies skip this.
				this.charge_attack_stamina_elapsed_sec += Time.deltaTime;

				if(this.charge_attack_stamina_elapsed_sec >= CHARGE_ATTACK_LOOP_USE_STAMINA_SEC)
				{
					// Whole seconds are billed and the fraction kept: elapsed 2.3 s gives (int)2.3
					// × 1000 = 2000 stamina, leaving 0.3 s for later frames.
					int use_stamina = (int)(this.charge_attack_stamina_elapsed_sec / CHARGE_ATTACK_LOOP_USE_STAMINA_SEC) * CHARGE_ATTACK_LOOP_USE_STAMINA_VALUE;
					charge_attack_stamina_elapsed_sec = charge_attack_stamina_elapsed_sec % CHARGE_ATTACK_LOOP_USE_STAMINA_SEC;
					playerController.UseStamina(StaminaReduceType.Charge, use_stamina);
				}
			}


			// passedTime was reset to 0 on entering the loop, so completion comes 1.1 s into the
			// loop part; the flag latches so the effect plays once.
			if(!is_charge_comp)
			{
				if(actionInfo.passedTime >= CHARGE_ATTACK_COMP_SEC)
				{
					this.is_charge_comp = true;
					play_charge_attack_comp_effect();
				}

				// Returns until complete, including on the completion frame, so the attack can
				// start on the next frame at the earliest.
				return;
			}

			// 攻撃へ移行
			if(isChargeFinishControlAndOther)
			{
				// 自アクションなら、通信フレームを飛ばす
				if(actionController.isOwnPlayer)
				{
					// The own player sends the skip-frame action before switching to Attack.
					playerController.ReserveSendPlayerAction(ACTIONS.ACT27_MOVE);
				}


				// Switch to Attack, allow the next motion and restart passedTime so the effect
				// timer in charge_attack_attack counts from the attack start.
				actionInfo.chargePart = CHARGE_PART.Attack;
				actionController.EnableMotionChange();
				actionInfo.UpdatePassedTime(0f);
			}
		}
		private void charge_attack_attack()
		{
			// 攻撃開始後、一定時間で消す
			if(effect_id_charge_attack_loop >= 0
					&& actionInfo.passedTime >= CHARGE_ATTACK_LOOP_EFFECT_REMOVE_SEC)
			{
				// The loop effect is removed 1 s into the attack; the ID check limits this to one
				// removal.
				remove_charge_attack_effect();
			}

			// 隠し値：モーションループしてても抜ける
			enableActionEnd = true;
		}

		/// <summary>
		/// チャージのアクション後、HOLDが来たらこの関数を使用する
		/// </summary>
		/// <returns>The switch.</returns>
		public override ACTIONS HoldSwitch()
		{
			ACTIONS hold_action = ACTIONS.ACT_NULL;

			// Hold on SlashVEat maps to SLASH6 after a combo has started and SLASH7 before; hold
			// on SlashHCharge maps to SLASH8 only before a combo; anything else gives ACT_NULL.
			switch(actionInput.button)
			{
			case ACTION_BUTTONS.SlashVEat:
				// コンボ開始済み
				if(actionInfo.isComboStarted)
				{
					hold_action = ACTIONS.ACT10_SLASH6;
				}
				// コンボ前
				else
				{
					hold_action = ACTIONS.ACT11_SLASH7;
				}
				break;
				
			case ACTION_BUTTONS.SlashHCharge:
				// コンボ前
				if(!actionInfo.isComboStarted)
				{
					hold_action = ACTIONS.ACT12_SLASH8;
				}
				break;
				
			default:
				break;
			}
			
			return hold_action;
		}

		#endregion PUBLIC_METHOD
		
		#region PRIVATE_METHOD

		/// <summary>
		/// ホールドが外れたら、チャージを解除する
		/// </summary>
		private void check_holding_or_cancel_charge()
		{
			// ローカル
			if(actionController.isOwnPlayer)
			{
				// ループモーションイベント中でなければ、押されてないときは何もしない
				if(!playerController.IsRunLoopMotionEvent)
				{
					// Outside a loop motion event, a released or releasing button keeps the
					// charge; any other button state, or any state during the event, falls through
					// to cancel.
					if( actionInput.buttonState == ButtonEventState.RELEASE )
					{
						return;
					}
					else if( actionInput.buttonState == ButtonEventState.RELEASING )
					{
						return;
					}
				}

				// チャージを解除するので、通信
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

			// チャージ中止
			actionController.StopAction();
			// Remote copies cancel only when isChargeCancel is set and clear it at once, so one
			// flag causes one cancel; both paths then stop the action and drop the loop effect.
			remove_charge_attack_effect();
		}

		/// <summary>
		/// チャージ完了エフェクト再生
		/// </summary>
		private void play_charge_attack_comp_effect()
		{
			// Removes any earlier loop effect so only the new ID is tracked; the completion flash
			// ID is held only in a local and is just played.
			remove_charge_attack_effect();

			// チャージ攻撃完了時光エフェクト
			int effect_id_comp = playerController.GenerateEffectAttached("ef_ac_bb_chargecrash_Light_NOBA", "Sword_offset", Vector3.zero, Quaternion.identity);

			// チャージ攻撃完了ループエフェクト
			effect_id_charge_attack_loop = playerController.GenerateEffectAttached("ef_ac_bb_chargecrash", "Sword_offset", Vector3.zero, Quaternion.identity);

			EffectManager.Instance.Play(effect_id_comp);
			EffectManager.Instance.Play(effect_id_charge_attack_loop);
		}

		/// <summary>
		/// チャージループエフェクトを削除
		/// </summary>
		private void remove_charge_attack_effect()
		{
			// 生成されていないなら、削除しない
			if(effect_id_charge_attack_loop < 0 ){ return; }


			EffectManager.Instance.Remove(effect_id_charge_attack_loop);
			
			// Back to -1 so later removals skip it.
			effect_id_charge_attack_loop = -1;
		}
		#endregion PRIVATE_METHOD
	}
}
