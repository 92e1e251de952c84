/*
 * Shotgun actions: a normal shot plays the blowback motion on SHOT1 and does nothing during SHOT2.
 * The unique action records a fire button pressed before 0.66 s; once past that time it fires
 * once, sends the recorded action if the shot succeeds, and plays the blowback motion.
 */
using UnityEngine;


namespace ActionControl
{
	/// <summary>
	/// ショットガンアクション
	/// </summary>
	public class ActionShotGun : ActionGun
	{
		#region FIELD
		#region FIELD_CONST
		private const float RUSH_FIRE_SHOOT_TIMING = 0.66f;			// 途中でボタンを押して弾を発射する判定時間
		#endregion FIELD_CONST


		/// <summary>
		/// ショットガンにおいて、ド級のためにチャージ後に予約したアクションを保存しておく
		/// </summary>
		private ACTIONS rush_fire_shoot_action = ACTIONS.ACT_NULL;
		#endregion FIELD


		#region PUBLIC_METHOD

		#region OVERRIDE
		public ActionShotGun(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, IArmsController _arms): base(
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

			// Clears the recorded action so a press from the previous action does not fire.
			rush_fire_shoot_action = ACTIONS.ACT_NULL;
		}
		#endregion OVERRIDE


		#region 各ガンカテゴリ用の共通オーバーライド処理
		/// <summary>
		/// 通常ショット
		/// </summary>
		public override void ActionShotNormal()
		{
			switch(actionInfo.currAction)
			{
			case ACTIONS.ACT13_SHOT1:
				armsController.PlayBlowBackShootMotion();
				enableActionEnd = true;
				break;

			// 連続射撃中は何もしない
			case ACTIONS.ACT14_SHOT2:
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// ガンの固有コマンド
		/// </summary>
		public override void ActionGunsUnique()
		{
			base.ActionGunsUnique();

			// ショットガンの場合は、モーション再生中に弾発射
			if(playerController.PassedTime < RUSH_FIRE_SHOOT_TIMING )
			{
				switch(actionInput.button)
				{
				case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
				case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
					rush_fire_shoot_action = ACTIONS.ACT13_SHOT1;
					break;
					
				case ActionButtons.ACTION_BUTTONS.ShotAragami:
					rush_fire_shoot_action = ACTIONS.ACT15_SHOT_ARAGAMI;
					break;
				}
			}
			else if(rush_fire_shoot_action != ACTIONS.ACT_NULL)
			{
				// Keep the reserved action for the send, then clear it.
				ACTIONS reserved_action = rush_fire_shoot_action;
				// Cleared before firing so the shot happens on one frame only.
				rush_fire_shoot_action = ACTIONS.ACT_NULL;
				
				// 弾発射
				bool is_success_shot = actionController.ShotBullet();

				// 自プレイヤーは発射して、成功したら、コンボ移行の通信を行う
				// リモートの場合は通信しない
				// 弾発射をしないlosttimeなら、モーション再生で終わりなのでコンボ移行通信しなくて良い
				if(is_success_shot)
				{
					playerController.ReserveSendPlayerAction(reserved_action);
				}
				
				
				// The blowback motion plays even if ShotBullet fails.
				armsController.PlayBlowBackShootMotion();				
			}
		}
		#endregion 各ガンカテゴリ用の共通オーバーライド処理
		#endregion PUBLIC_METHOD
	}
}
