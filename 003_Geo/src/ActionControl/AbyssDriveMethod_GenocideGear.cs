/*
 * Runs a repeatable attack whose motion restarts on further input while in its Begin part, up to a
 * cap set by the equipped level. InitState reads the equipped timeline ID, keeps the action from
 * ending, stops the moving-stuck check and counts the first play as attack 1. Each update, Begin
 * allows branching and, when count and input allow, sets next_replay and, for the own player,
 * reserves sending the action with the current count. The begin-replay hook then restarts the
 * motion, increments the count and clears the flag. Loop blocks branching and enables gravity, and
 * End allows branching again.
 */
namespace ActionControl
{
    public class AbyssDriveMethod_GenocideGear : AbyssDriveMethodBase
    {
        //--------------------------------------------------------------------------------
        // 定数.
        //--------------------------------------------------------------------------------
        /// <summary>リプレイする際のフェードタイム.</summary>
        private const float REPLAY_MOTION_FADE_SPAN = 0.0f;

        //--------------------------------------------------------------------------------
        // メンバ変数.
        //--------------------------------------------------------------------------------
        /// <summary>タイムラインID.</summary>
        private PlayerMotionTimelineID timeline_id = null;
        /// <summary>攻撃回数.</summary>
        private int attack_count = 0;
        /// <summary>次のリプレイ要求.</summary>
        private bool next_replay = false;

        public AbyssDriveMethod_GenocideGear(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
            : base(_info, _input, _action, _player, _arms)
        {
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void InitState()
        {
            base.InitState();

            timeline_id = playerController.equipedAbyssDriveID;
            // With nothing equipped, init stops here, so enableActionEnd, the stuck check and
            // attack_count are left as they were.
            if (timeline_id == null)
            {
                return;
            }

            enableActionEnd = false;

            var movingStuckChecker = playerController.GetOperationUnit<IMovingStuckChecker>(OperationUnitType.MovingStuckChecker);
            movingStuckChecker.StopCheck();

            // 初回時のコンボ数を1に設定.
            attack_count = 1;
        }

        /// <summary>
        /// アビスドライブ更新処理.
        /// </summary>
        public override void AbyssDriveUpdate()
        {
            // The shifter runs before the switch, so the switch acts on whatever part motionPart
            // holds after shifting.
            separate_motion_shifter();

            switch (motionPart)
            {
                case SeparatedMotionsPart.Begin:
                    {
                        // アクションキャンセル許可.
                        actionController.EnableBranch();

                        // コンボ回数を確認してリプレイの要求を出す.
                        if (is_can_replay_count() && is_can_replay_input())
                        {
                            // Example: below level 9 the cap is 2, so only attack_count 1 can
                            // request, and after that replay the count is 2. At level 9 or above
                            // the cap is 4, so counts 1 to 3 can each request one replay.
                            request_replay();
                        }
                    }
                    break;
                case SeparatedMotionsPart.Loop:
                    // アクションキャンセル拒否.
                    actionController.DisableBranch();
                    // Called on every update spent in Loop, not only when Loop is entered.
                    playerController.SwitchGravityState(true);
                    break;
                case SeparatedMotionsPart.End:
                    // アクションキャンセル許可.
                    actionController.EnableBranch();
                    break;
            }
        }

        /// <summary>
        /// リプレイ可能な攻撃回数か.
        /// </summary>
        /// <returns>true:可能.</returns>
        private bool is_can_replay_count()
        {
            int level = timeline_id.Level;
            // The cap is a strict upper bound: the count must be below it to allow another replay.
            if (attack_count < can_replay_max_count_from_lv(level))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// リプレイ可能な入力が行えたか.
        /// </summary>
        /// <returns>true:可能.</returns>
        private bool is_can_replay_input()
        {
            // 自プレイヤーの場合.
            if (actionController.isOwnPlayer)
            {
                // Only the DOWN state on this update counts as input for the own player.
                if (actionInput.buttonState == ButtonEventState.DOWN)
                {
                    return true;
                }
            }
            // 追跡者の場合.
            else if (isPursuit && pursuitComboCount >= attack_count)
            {
                // A pursuer needs no button: it replays while the received pursuitComboCount is at
                // least attack_count. For example, a value of 2 allows replays at counts 1 and 2.
                return true;
            }
            return false;
        }

        /// <summary>
        /// アクションのリプレイ.
        /// </summary>
        private void replay_action()
        {
            // A fade span of 0 restarts the motion with no blending.
            actionController.RePlayMotion(REPLAY_MOTION_FADE_SPAN);
            // The increment comes after the restart, so the count matches the number of plays.
            ++attack_count;
            // Clearing the flag makes each request cause exactly one replay.
            next_replay = false;
        }

        /// <summary>
        /// Lvから攻撃可能最大回数を取得.
        /// </summary>
        /// <param name="_lv">アビスドライブレベル</param>
        /// <returns>リプレイ可能最大回数.</returns>
        private int can_replay_max_count_from_lv(int _lv)
        {
            // This value is compared against attack_count, which starts at 1, so a cap of 2 allows
            // one replay and a cap of 4 allows three.
            int count = 2; // 初期回数3回(最初からやり直しで1アニメ消費する為+1)
            if (_lv >= 9) // Lv9以上の場合5回.
            {
                count = 4;
            }
            return count;
        }

        /// <summary>
        /// リプレイを要求.
        /// </summary>
        private void request_replay()
        {
            // The flag is set for both own player and pursuer. The sent count is the value before
            // replay_action increments it.
            next_replay = true;

            // 自プレイヤーの場合.
            if ( actionController.isOwnPlayer )
            {
                // アクションを送信.
                playerController.ReserveSendPlayerAction((ACTIONS)ACTIONSEXTRA.B1_GENOCIDE_ATTACK, attack_count, true);
            }
        }

        //! @name セパレートモーション通常処理.
        //! @{

        /// <summary>
        /// セパレートモーション通常Begin時処理（リプレイ）.
        /// </summary>
        /// <returns>基底処理終了指定.</returns>
        protected override bool separate_motion_shifter_part_begin_replay()
        {
            // Returning true tells the base that its Begin processing is done for this replay.
            if (next_replay)
            {
                replay_action();
                return true;
            }
            return false;
        }

        //! @}
    }
}
