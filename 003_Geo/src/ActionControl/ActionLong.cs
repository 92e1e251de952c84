/*
 * Long blade actions: the air combo B loop moves forward at 200 and down at 300 units per second,
 * and the unique action restores 500 stamina once per action, with InitState resetting that latch.
 */
using UnityEngine;
using static ActionButtons;


namespace ActionControl
{
	/// <summary>
	/// ロングブレード アクション
	/// </summary>
	public class ActionLong : ActionBlade
	{
		#region CONST
		private const int UNIQUE_ADD_STAMINA = 500;
		#endregion CONST


		#region FIELD
		private bool processed_unique_add_stamina;				// スタミナ回復したか

		private float AIR_COMBO_B_LOOP_FORWARD_SPEED = 200f;	// 空中コンボBループの前進速度
		private float AIR_COMBO_B_LOOP_DOWN_SPEED = 300f;		// 空中コンボBループの下降速度
		#endregion FIELD
		#region PUBLIC_METHOD

		#region OVERRIDE
		public ActionLong(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, IArmsController _arms): base(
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

			timeEnabledGravityForComboA = 0.4f;
			this.processed_unique_add_stamina = false;
		}
		#endregion OVERRIDE

		/// <summary>
		/// 空中コンボ
		/// </summary>
		public override void ActionAirCombo()
		{
			Vector3 b_move_delta = Vector3.zero;
			
			// B攻撃ループで、前方と下方向へ移動
			if(actionInfo.currAction == ACTIONS.ACT3_AIR_COMBO
				&& motionPart == SeparatedMotionsPart.Loop)
			{
				b_move_delta += playerController.transform.forward * this.AIR_COMBO_B_LOOP_FORWARD_SPEED * Time.deltaTime;		// 直進
				b_move_delta += Vector3.down * this.AIR_COMBO_B_LOOP_DOWN_SPEED * Time.deltaTime;								// 下方向直進
				// The delta is applied directly here as well as handed to SetAirComboBMoveDelta.
				// Example: at 0.02 s per frame it is 4 units forward and 6 down.
				actionController.AddDeltaPosition(b_move_delta);
			}
			
			SetAirComboBMoveDelta(b_move_delta);
			
			base.ActionAirCombo();
		}
		
		/// <summary>
		/// ロングブレード固有アクション
		/// </summary>
		public override void ActionBladeUnique()
		{
			// 一度だけスタミナ回復
			if(!this.processed_unique_add_stamina)
			{
				// Latched before the call so later frames of the same action add nothing.
				this.processed_unique_add_stamina = true;

				// スタミナ回復
				IPlayerStamina stamina = playerController.GetOperationUnit<IPlayerStamina>(OperationUnitType.PlayerStamina);
				stamina.AddStamina(ActionLong.UNIQUE_ADD_STAMINA);
			}
		}
		#endregion PUBLIC_METHOD
	}
}
