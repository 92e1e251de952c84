/*
 * Plays a downward slash abyss drive in Begin, Loop and End parts: Begin blocks branching, Loop
 * switches gravity on and pushes the player down each frame, End allows branching again. The loop
 * ends when the player is grounded.
 */
using Geo.Client;
using Geo.Common;
using UnityEngine;

namespace ActionControl
{
	/// <summary>
	/// 星影：断ち姫　コモンクラス
	/// </summary>
	public class AbyssDriveMethod_HeadBreakSlash : AbyssDriveMethodBase
	{
		PlayerMotionTimelineID timeline_id;

		/// <summary>
		/// 地面に着きながら移動出来る距離
		/// (低いと着地後の移動距離が足りなくなり、アビスドライブがオーバーキルを受けた際の判定に問題がある。
		/// 高いと着地している場所のズレ(特に上り坂等矢印の向き的に入るべきでない方に入る)へのペナルティが大きくなる）
		/// </summary>
		readonly float ACMB_B_MOVE_SPD = 2000.0f;

		/// <summary>
		/// 初期化
		/// </summary>
		public AbyssDriveMethod_HeadBreakSlash(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
		: base(_info, _input, _action, _player, _arms)
		{
			motionPart = SeparatedMotionsPart.Begin;
		}

		/// <summary>
		/// ステートの初期化
		/// </summary>
		public override void InitState()
		{
			base.InitState();

			timeline_id = playerController.equipedAbyssDriveID;

			if(timeline_id == null)
			{
				return;
			}
		}

		/// <summary>
		/// アビスドライブをプレイヤー側に反映させる
		/// </summary>
		public override void AbyssDriveUpdate()
		{
			separate_motion_shifter();

			switch(motionPart)
			{
			case SeparatedMotionsPart.Begin:
				actionController.DisableBranch();
				break;
			case SeparatedMotionsPart.Loop:
				playerController.SwitchGravityState(true);
				// Speed is per second and scaled by frame time: with 2000 and a deltaTime of 0.016
				// the frame adds 32 units downward on top of gravity.
				Vector3 fa_force = ACMB_B_MOVE_SPD * Time.deltaTime * Vector3.down;
				actionController.AddDeltaPosition(fa_force);
				break;
			case SeparatedMotionsPart.End:
				actionController.EnableBranch();
				break;
			}
		}

		/// <summary>
		/// ループモーションを終了する（着地）か否かの判別
		/// </summary>
		protected override bool check_finish_loop()
		{
			// Landing is the only exit from the loop; while airborne the downward push keeps
			// running.
			return playerController.LocationState == PlayerLocationState.Grounded;
		}
	}
}
