/*
 * Runs a combo whose motion number follows the combo count on each update. Once the count reaches
 * the final step, combo chaining is turned off, and the action stops once the elapsed time passes
 * the motion length.
 */
namespace ActionControl
{
    public class AbyssDriveMethod_PhantomClaw : AbyssDriveMethodBase
    {
        /// <summary>
        /// 確定攻撃の回数.
        /// </summary>
        private const int MAX_COMBO_COUNT = 4;


        public AbyssDriveMethod_PhantomClaw(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
            : base(_info, _input, _action, _player, _arms)
        {
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void InitState()
        {
            base.InitState();
        }

        /// <summary>
        /// アビスドライブ更新処理.
        /// </summary>
        public override void AbyssDriveUpdate()
        {
            actionInfo.motionNo = actionInfo.comboCount;

            // With MAX_COMBO_COUNT at 4, this holds for a comboCount of 3 or more.
            if ( actionInfo.comboCount >= MAX_COMBO_COUNT-1 )
            {
                actionInfo.canConnectCombo = false;
                if ( actionInfo.passedTime > actionInfo.motionLength )
                {
                    // The action stops only after passedTime strictly exceeds motionLength, not
                    // when it equals it.
                    actionController.StopAction();
                }
            }
        }
    }
}
