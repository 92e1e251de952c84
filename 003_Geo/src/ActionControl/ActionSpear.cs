/*
 * Spear blade actions: a combo-A gravity time of 0.5 s and a B-loop air-combo push along a
 * direction that is 0.7 forward and 0.3 down.
 */
using UnityEngine;
using static ActionButtons;


namespace ActionControl
{
	/// <summary>
	/// スピア アクション
	/// </summary>
	public class ActionSpear : ActionBlade
	{
		#region FIELD
		#region CONST
		private readonly float ACMB_B_MOVE_SPD = 3000f;                     // 空中コンボBのXZ方向移動量計算時の速度
		#endregion CONST
		#endregion FIELD
		#region PUBLIC_METHOD

		#region OVERRIDE
		public ActionSpear(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player,IArmsController _arms): base(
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

			timeEnabledGravityForComboA = 0.5f;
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
			Vector3 mix_forward_dir = mix_forward_speed_rate * this.playerController.transform.forward + (1f - mix_forward_speed_rate) * Vector3.down;
			// After normalizing, a level forward gives about 0.919 forward and 0.394 down; at 3000
			// units per second and 0.016 s frames that is about 44 forward and 19 down per frame.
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
		#endregion ABSTRUCT_OVERRIDE
		#endregion PUBLIC_METHOD
	}
}
