/*
 * Adds nothing to the base's initialisation. Each update only sets enableActionEnd to true.
 */
namespace ActionControl
{
    /// <summary>
    /// エッジパペット.
    /// </summary>
    public class AbyssDriveMethod_ImpulseEdgePuppet : AbyssDriveMethodBase
    {
        public AbyssDriveMethod_ImpulseEdgePuppet(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, PlayerController _player, ArmsController _arms)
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
            // Set on every update, so any false value set earlier is overwritten while this method
            // runs.
            enableActionEnd = true;
        }
    }
}
