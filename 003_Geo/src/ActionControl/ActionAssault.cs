/*
 * Drives assault-gun firing on top of ActionGun, spacing out repeat shots with a shared
 * last_shoot_time and a 0.3-second gap. ActionShotNormal runs while the current action is
 * WalkGunStop and reacts to the main-shot button's event state. ActionGunsUnique handles a new
 * shot-button event arriving from outside that loop. Both routes fire through shot_bullet, which
 * asks the action manager to fire, reserves the player action to be sent later, and plays the
 * blowback motion. Remote players and APCs read no input: they only replay the motion and let the
 * action end.
 */
using UnityEngine;

namespace ActionControl
{
    public class ActionAssault : ActionGun
    {
        public ActionAssault(ActCtrlInfo _info,
                             ActCtrlInput _input,
                             ActCtrlsManager _action,
                             PlayerController _player,
                             IArmsController _arms)
            : base(_info, _input, _action, _player, _arms)
        {
        }

        /// <summary>
        /// Time of the latest shot or JustDown press, shared by both firing paths; starting at
        /// float.MinValue makes the first 0.3-second check pass at once.
        /// </summary>
        float last_shoot_time = float.MinValue;

        public override void InitState()
        {
            base.InitState();
        }

        /// <summary>
        /// 撃つアクションの上位。基本動作はこのメソッドにあたってる。
        /// </summary>
        public override void ActionShotNormal()
        {
            // Only WalkGunStop does any work; JumpGunStop and every other action leave this method
            // untouched.
            switch (actionInfo.currAction)
            {
                case ACTIONS.WalkGunStop:
                    //撃つのを終了翌フレームに移動に戻す。
                    if (playerController.isOtherPlayerOrApc)
                    {
                        armsController.PlayBlowBackShootMotion();
                        enableActionEnd = true;
                        return;
                    }
                    switch (actionInput.button)
                    {
                        case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
                            switch (actionInput.buttonState)
                            {
                                // A new press stamps the time and plays the motion; if a bullet is
                                // reserved and UseOPWithBullet succeeds, the action is kept from
                                // ending.
                                case ButtonEventState.JustDown:
                                    last_shoot_time = Time.time;
                                    armsController.PlayBlowBackShootMotion();
                                    if (actionController.hasReservedBullet)
                                    {
                                        if (playerController.UseOPWithBullet())
                                        {
                                            enableActionEnd = false;
                                        }
                                    }
                                    break;

                                case ButtonEventState.Down:
                                case ButtonEventState.Hold:
                                    // Down and Hold fire at most every 0.3 seconds: with a shot
                                    // stamped at 10.0, a hold at 10.2 breaks out, and one at 10.35
                                    // fires and restamps. A failed shot lets the action end.
                                    if (Time.time - last_shoot_time < 0.3f)
                                    {
                                        break;
                                    }
                                    last_shoot_time = Time.time;
                                    bool isSuccess = shot_bullet(ACTIONS.WalkGunStop);
                                    if (!isSuccess)
                                    {
                                        enableActionEnd = true;
                                    }
                                    break;

                                // Release or cancel lets the action end, which the manager uses to
                                // go back to movement on the next frame.
                                case ButtonEventState.Up:
                                case ButtonEventState.Cancel:
                                    enableActionEnd = true;
                                    break;
                            }
                            break;

                        // Any other button replays the motion without firing and lets the action
                        // end.
                        default:
                            armsController.PlayBlowBackShootMotion();
                            enableActionEnd = true;
                            break;
                    }
                    break;

                case ACTIONS.JumpGunStop:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 右アバットボタン押下で弾射撃
        /// </summary>
        public override void ActionGunsUnique()
        {
            // Base behaviour runs first for every player; remote players and APCs then stop here
            // because only the local player's input fires.
            base.ActionGunsUnique();
            if (playerController.isOtherPlayerOrApc)
            {
                return;
            }
            // Returns only when the state is not JustDown and the button is also not
            // ShotNormalMain; a ShotNormalMain event in any state, or any button's JustDown,
            // continues.
            if (actionInput.buttonState != ButtonEventState.JustDown
             && actionInput.button != ActionButtons.ACTION_BUTTONS.ShotNormalMain)
            {
                return;
            }
            // Uses the same 0.3-second gap as ActionShotNormal, so a press soon after a held shot
            // is ignored.
            if (Time.time - last_shoot_time < 0.3f)
            {
                return;
            }

            // ACTIONS.MAX means no match; only the three shot buttons set the flag, so any other
            // button leaves without firing or restamping the time.
            ACTIONS test_action = ACTIONS.MAX;
            bool is_maybe_false_input = false;
            switch (actionInput.button)
            {
                case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
                    //撃つ始めの初撃。
                    test_action = ACTIONS.WalkGunStop;
                    is_maybe_false_input = true;
                    break;

                case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
                    test_action = ACTIONS.WalkGunStop;
                    is_maybe_false_input = true;
                    break;

                // The aragami-shot button reserves JumpShot_Stock rather than WalkGunStop as the
                // action to send later.
                case ActionButtons.ACTION_BUTTONS.ShotAragami:
                    //荒神弾発射
                    test_action = ACTIONS.JumpShot_Stock;
                    is_maybe_false_input = true;
                    break;
            }
            if (is_maybe_false_input)
            {
                last_shoot_time = Time.time;
                shot_bullet(test_action);
            }
        }

        /// <summary>
        /// Fires through the action manager and reserves _action only when the shot succeeds; the
        /// blowback motion plays either way. The returned result lets ActionShotNormal end the
        /// action on failure.
        /// </summary>
        bool shot_bullet(ACTIONS _action)
        {
            bool isSuccess = actionController.ShotBullet();
            if (isSuccess)
            {
                //撃つ動作をホールド対応させるために送らずに、デフォルト
                //アクションを送るように予約しておいて、アクション終了時に送る。
                playerController.ReserveSendPlayerAction(_action, 0, false);
            }
            armsController.PlayBlowBackShootMotion();
            return isSuccess;
        }
    }
}
