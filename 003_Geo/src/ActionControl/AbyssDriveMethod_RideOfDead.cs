/*
 * Charges the player forward in the Loop part until the distance travelled exceeds a limit or a
 * heavy-attack press is seen. The limit is 500, or 1000 when the equipped drive is level 10 or
 * higher, fixed at construction. Gravity is switched on in every part after Begin, and a heavy
 * press is latched so that a Loop part is forced straight to End.
 */
using UnityEngine;
using Geo.Common;

namespace ActionControl
{
	/// <summary>
	/// 騎行指　コモンクラス
	/// </summary>
	public class AbyssDriveMethod_RideOfDead : AbyssDriveMethodBase
	{
		const float MAX_DISTANCE_LV1 = 500.0f;
		const float MAX_DISTANCE_LV10 = 1000.0f;

		float current_distance;
		bool is_input_heavy_attack;

		readonly float max_distance = 500.0f;
		float move_speed = 3000.0f;

		/// <summary>
		/// 初期化
		/// </summary>
		public AbyssDriveMethod_RideOfDead(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
		: base(_info, _input, _action, _player, _arms)
		{
			// Read only here, so a level change after construction does not alter this instance's
			// limit.
			if(playerController.equipedAbyssDriveID.Level >= 10) { max_distance = MAX_DISTANCE_LV10; }
			motionPart = SeparatedMotionsPart.Begin;
		}

		/// <summary>
		/// ステートの初期化
		/// </summary>
		public override void InitState()
		{
			base.InitState();
			current_distance = 0.0f;
			is_input_heavy_attack = false;
		}

		/// <summary>
		/// アビスドライブをプレイヤー側に反映させる
		/// </summary>
		public override void AbyssDriveUpdate()
		{
			separate_motion_shifter();
			check_input_heavy_attack();

			if(SeparatedMotionsPart.Begin != motionPart)
			{
				playerController.SwitchGravityState(true);
			}

			if(SeparatedMotionsPart.Loop == motionPart)
			{
				float move_this_frame = 0.0f; //このフレームで移動させる量
				// At 3000 units/s and 60 frames/s each frame adds 50; the total is 500 after 10
				// frames, which is not over the limit, so the 11th frame (550) ends the loop.
				move_this_frame = move_speed * Time.deltaTime;
				current_distance += move_this_frame;

				// Moves along the player's current facing, so any turn during Loop bends the path.
				Vector3 move_dir = playerController.transform.forward.normalized;
				actionController.AddDeltaPosition(move_this_frame * move_dir);
			}
		}

		/// <summary>
		/// ヘビー属性が入力されたかのチェック
		/// </summary>
		void check_input_heavy_attack()
		{
			// Once latched, any Loop part is jumped to End here, regardless of what the shifter
			// decided.
			if(is_input_heavy_attack)
			{
				if(SeparatedMotionsPart.Loop == motionPart)
				{
					motionPart = SeparatedMotionsPart.End;
				}

				return;
			}

			// Only a fresh press-down of SlashHCharge latches; holding or other buttons are
			// ignored.
			if(ActionButtons.ACTION_BUTTONS.SlashHCharge != actionInput.button
			|| ButtonEventState.IsPressDown != actionInput.buttonState
			)
			{
				return;
			}

			is_input_heavy_attack = true;
		}

		/// <summary>
		/// ループモーションを終了する（入力あるいは移動距離過多）か否かの判別
		/// </summary>
		protected override bool check_finish_loop()
		{
			// The latch is only cleared in InitState.
			if(is_input_heavy_attack) { return true; }
			return (current_distance > max_distance) ? true : false;
		}
	}
}
