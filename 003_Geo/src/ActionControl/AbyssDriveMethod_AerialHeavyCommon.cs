/*
 * Drives an aerial heavy abyss drive through its Begin, Loop and End motion parts. Each update
 * first lets the inherited shifter move the part on, then blocks branching in Begin, switches
 * gravity on in Loop and allows branching again in End; the Loop part is finished once the player
 * is grounded.
 */
using UnityEngine;
using Geo.Common;
using Geo.Client;

namespace ActionControl
{
	/// <summary>
	/// エアリアルヘビー　コモンクラス
	/// </summary>
	public class AbyssDriveMethod_AerialHeavyCommon : AbyssDriveMethodBase
	{
		PlayerMotionTimelineID timeline_id;

		/// <summary>
		/// 初期化
		/// </summary>
		public AbyssDriveMethod_AerialHeavyCommon(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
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
			// The shifter runs before the switch, so the switch acts on whatever part the shifter
			// leaves for this frame.
			separate_motion_shifter();

			switch(motionPart)
			{
			case SeparatedMotionsPart.Begin:
				actionController.DisableBranch();
				break;
			case SeparatedMotionsPart.Loop:
				playerController.SwitchGravityState(true);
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
			return playerController.LocationState == PlayerLocationState.Grounded;
		}
	}
}
