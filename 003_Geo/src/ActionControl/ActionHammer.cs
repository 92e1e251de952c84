/*
 * Hammer blade actions: a B-loop air-combo push that is mostly downward with some forward, and a
 * unique action that expands the hammer gimmick in blade form, turns the player toward input and,
 * once past 3.3 s, reserves the extra boost branch. Hold input maps to slash actions as in the
 * other blades, with SLASH8 also clearing isBoosted.
 */
using UnityEngine;
using static ActionButtons;


namespace ActionControl
{
	/// <summary>
	/// ハンマー アクション
	/// </summary>
	public class ActionHammer : ActionBlade
	{
		#region FIELD
		#region CONST
		private readonly float ACMB_B_MOVE_SPD = 1000f;									// 空中コンボBのXZ方向移動量計算時の速度

		private readonly float AUTO_ACTION_TIME = 3.3f;									// 自動的に時間が伸びるまでの経過時間
		#endregion CONST
		#endregion FIELD
		#region PUBLIC_METHOD

		#region OVERRIDE
		public ActionHammer(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player,IArmsController _arms): base(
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
			
			timeEnabledGravityForComboA = 0.75f;
		}
		#endregion OVERRIDE

		#region ABSTRUCT_OVERRIDE

		/// <summary>
		/// 空中コンボ
		/// </summary>
		public override void ActionAirCombo()
		{
			Vector3 b_move_delta = Vector3.zero;

			// 進行方向と落下方向を加味した方向を算出
			float mix_forward_speed_rate = 0.3f;
			// 0.3 forward + 0.7 down, normalized: with a level forward (0,0,1) this is
			// (0,-0.7,0.3)/0.762 ≈ (0,-0.919,0.394), so about 919 units down and 394 forward per
			// second at speed 1000.
			Vector3 mix_forward_dir = mix_forward_speed_rate * this.playerController.transform.forward + (1f - mix_forward_speed_rate) * Vector3.down;
			mix_forward_dir = mix_forward_dir.normalized;

			// B攻撃ループで、下方向へ移動
			if(actionInfo.currAction == ACTIONS.ACT3_AIR_COMBO
				&& motionPart == SeparatedMotionsPart.Loop)
			{
				b_move_delta = this.ACMB_B_MOVE_SPD * Time.deltaTime * mix_forward_dir;
			}

			SetAirComboBMoveDelta(b_move_delta);
			
			base.ActionAirCombo();
		}

		/// <summary>
		/// ハンマー用固有アクション
		/// </summary>
		public override void ActionBladeUnique()
		{
			// ブレード形態なら、ギミック展開
			if(armsController.GetCurrentForm() == ArmsMotion.ARMS_FORM.Blade)
			{
				// Requested every frame while the form reads Blade.
				armsController.ExpandArmsGimmick(BLADE_TYPE.Hammer, 1f);
			}

			// 一定時間経過したら、ブースト
			if(actionInfo.passedTime > this.AUTO_ACTION_TIME)
			{
				// Past 3.3 s of passedTime the boost branch is reserved every frame instead of
				// turning toward input.
				this.boost_overflow_action();
			}
			else
			{
				playerController.LookAtInputDirection();
			}
		}
		#endregion ABSTRUCT_OVERRIDE

		#region HANLDER_INVOKE
		/// <summary>
		/// Holdが来たら、アクションを切り替える
		/// </summary>
		/// <returns>The switch.</returns>
		public override ACTIONS HoldSwitch()
		{
			ACTIONS hold_action = ACTIONS.ACT_NULL;
			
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
					// Clears the boost state when the charge slash starts before a combo.
					actionInfo.isBoosted = false;
				}
				
				break;
			
			}
			return hold_action;
		}
		#endregion HANLDER_INVOKE

		
		#endregion PUBLIC_METHOD
		#region PRIVATE_METHOD
		/// <summary>
		/// 長時間攻撃ブースト時のアクション
		/// </summary>
		private void boost_overflow_action()
		{		
			actionController.ReserveExtraBranch(ACTIONS.ACT_EXTRA_BOOST);
		}
		#endregion PRIVATE_METHOD
	}
}
