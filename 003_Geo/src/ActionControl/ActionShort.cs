/*
 * Short blade actions: the B loop pushes mostly forward, the unique action turns gravity off, and
 * the dodge override sends only jump and sonic evasion through the base dodge, while the SLASH5
 * evasion just turns gravity off.
 */
using UnityEngine;
using static ActionButtons;


namespace ActionControl
{
	/// <summary>
	/// ショートブレード アクション
	/// </summary>
	public class ActionShort : ActionBlade
	{
		#region FIELD
		#region CONST
		private readonly float ACMB_B_MOVE_SPD = 3000f;						// 空中コンボBのXZ方向移動量計算時の速度
		#endregion CONST
		#endregion FIELD
		#region PUBLIC_METHOD

		#region OVERRIDE
		public ActionShort(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player,IArmsController _arms): base(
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
			float mix_forward_speed_rate = 0.7f;
			// 0.7 forward + 0.3 down, normalized: a level forward gives about 0.919 forward and
			// 0.394 down, times 3000 units per second.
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
		/// ブレード固有アクション
		/// </summary>
		public override void ActionBladeUnique()
		{
			// 重力が有効なら、重力オフ
			if(playerController.isEnabledGravity)
			{
				// Checked first so the switch is only made while gravity is on.
				playerController.SwitchGravityState(false);
			}
		}
		#endregion ABSTRUCT_OVERRIDE

		/// <summary>
		/// SHORTの場合も重力オフにしたい！！
		/// </summary>
		public override void ActionDodge()
		{
			// case文で振り分けする場合は、もう一回switch文で振り分けする
			ACTIONS curr_action = actionInfo.currAction;

			switch(curr_action)
			{
			case ACTIONS.ACT19_JUMP_EVASION:
			case ACTIONS.ACT43_SONIC_EVASION:
				base.ActionDodge();
				break;
			case ACTIONS.ACT9_SLASH5:
				
				// チャージ踏み込みスニーク回避が終了したら、重力オフ
				playerController.SwitchGravityState(false);
				
				break;
				
			// Other actions get no dodge handling.
			default:
				break;
			}
		}
		#endregion PUBLIC_METHOD
	}
}
