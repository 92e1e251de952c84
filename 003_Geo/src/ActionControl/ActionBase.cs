/*
 * Holds the state and behaviour shared by the weapon action classes. This includes the injected
 * info, input, manager, player and arms objects, a flag telling callers whether the current action
 * may end, and a Begin/Loop/End motion part for multi-phase actions. InitState resets these for a
 * new action. DataUpdateForBranch recomputes the combo count on a branch, Change starts a timed
 * blade/gun form switch and refreshes the burst effect, and HoldSwitch picks a hold action from
 * the pressed button. Charge cancel/finish flags and a pending rotation are set through public
 * methods and read by subclasses.
 */
using UnityEngine;

namespace ActionControl
{
    public abstract class ActionBase
    {
        /// <summary>
        /// 剣から銃の遷移にかかる秒数。[s]
        /// </summary>
        const float TRANSFORM_SPD_B2G = 2f * 1;

        /// <summary>
        /// 銃から剣の遷移にかかる秒数。[s]
        /// </summary>
        const float TRANSFORM_SPD_G2B = 2f * 1;

        //読み取り専用
        protected readonly ActCtrlInfo actionInfo;
        protected readonly ActCtrlInput actionInput;
        protected readonly ActCtrlsManager actionController;
        protected readonly PlayerController playerController;
        protected readonly IArmsController armsController;

        /// <summary>
        /// Phase of a multi-part motion; InitState puts it back to Begin and subclasses advance it.
        /// </summary>
        protected SeparatedMotionsPart motionPart;

        /// <summary>
        /// Set by Change after its first call so that repeated calls in the same action don't
        /// restart the form transition; only InitState clears it.
        /// </summary>
        private bool is_changing = false;
        /// <summary>
        /// Written through SetChargeCancel/SetChargeFinish and read by subclasses through
        /// isChargeCancel/isChargeFinish; InitState does not reset these two flags.
        /// </summary>
        private bool bis_charge_cancel;
        private bool bis_charge_finish;
        /// <summary>
        /// Rotation passed to RequestRotation, plus a dirty flag meaning it hasn't been applied
        /// yet; a subclass clears the flag after applying it.
        /// </summary>
        private Quaternion req_rotate;
        private bool bis_req_rotate_dirty;

        /// <summary>
        /// Action seen at the previous branch; MAX until the first DataUpdateForBranch call, and
        /// InitState does not reset it.
        /// </summary>
        ACTIONS prev_action = ACTIONS.MAX;

        public ActionBase(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action,
                          PlayerController _player, IArmsController _arms)
        {
            this.actionInfo = _info;
            this.actionInput = _input;
            this.actionController = _action;
            this.playerController = _player;
            this.armsController = _arms;
        }

        /// <summary>
        /// Read by callers to decide whether the current action may be ended; InitState sets it
        /// true, and subclasses lower it during phases that must not be interrupted.
        /// </summary>
        public bool enableActionEnd { get; protected set; }

        public virtual void InitState()
        {
            this.enableActionEnd = true;
            this.motionPart = SeparatedMotionsPart.Begin;
            this.is_changing = false;
        }

        /// <summary>
        /// 連撃数を増やしたりなどのデータの更新をするメソッド。
        /// 分岐入力時、分岐遷移時に呼ばれる。
        /// </summary>
        public void DataUpdateForBranch()
        {
            // The new combo count comes from the blade type, the previous action, the current
            // action and the old count. It then doubles as the motion number below, so a count of
            // 2 also selects motion 2.
            actionInfo.comboCount =
                PlayerBasicActionDataManager.GetComboCount_Branch(playerController.bladeType, prev_action, actionInfo.currAction, actionInfo.comboCount);

            // Air slash B and both guard branches keep the action from ending. A combo eat also
            // sets the eat part to ComboBite. Any other action may end.
            switch (actionInfo.currAction)
            {
                case ACTIONS.Slash02Air:
                case ACTIONS.GuardLandStop:
                case ACTIONS.GuardAir:
                    enableActionEnd = false;
                    break;

                case ACTIONS.Eat_Combo:
                    enableActionEnd = true;
                    actionInfo.eatPart = EAT_PART.ComboBite;
                    break;

                default:
                    enableActionEnd = true;
                    break;
            }
            actionInfo.motionNo = actionInfo.comboCount;

            // Stored after the count update, so the next branch compares against this action.
            prev_action = actionInfo.currAction;

            // Only the hammer tracks boost: its action counts as boosted if the comparer says so
            // or if it is ThrowSwing. Other blade types leave isBoosted as it was.
            if (playerController.bladeType == BLADE_TYPE.Hammer)
            {
                actionInfo.isBoosted =
                    ACTIONSComparer.IsBoostedAction(actionInfo.currAction)
                  || actionInfo.currAction == ACTIONS.ThrowSwing;
            }
        }

        /// <summary>
        /// dodge_dash, dodge_backstepに対するAction。
        /// </summary>
        public virtual void ActionDodge()
        {
            playerController.SwitchGravityState(true);
        }

        #region Weapon Form Change.

        public void Change()
        {
            // The switch runs once per action. The arms snap to the current mode's form and then
            // transition over the two-second constant to the other form, and the burst effect is
            // refreshed for the target mode. An arms mode other than Blade or Gun changes nothing
            // but still sets is_changing.
            if (!is_changing)
            {
                IPlayerBurst _burst = playerController.GetOperationUnit<IPlayerBurst>(OperationUnitType.PlayerBurst);
                switch (playerController.armsMode)
                {
                    case Geo.Common.GameParameter.ArmsModeType.Blade:
                        armsController.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Blade);
                        armsController.ChangeArmsForm(ArmsMotion.ARMS_FORM.Gun, TRANSFORM_SPD_B2G);
                        _burst.RefreshArmsEffect(Geo.Common.GameParameter.ArmsModeType.Gun);
                        break;

                    case Geo.Common.GameParameter.ArmsModeType.Gun:
                        armsController.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Gun);
                        armsController.ChangeArmsForm(ArmsMotion.ARMS_FORM.Blade, TRANSFORM_SPD_G2B);
                        _burst.RefreshArmsEffect(Geo.Common.GameParameter.ArmsModeType.Blade);
                        break;
                }
                // The change sound plays at the player's position only when isPlaySe is set.
                if (playerController.isPlaySe)
                {
                    PlayerCommonSEList.PlaySE(PlayerCommonSEType.WEAPON_CHANGE, playerController.transform.position);
                }

                is_changing = true;
            }
            // Every call lets the action end, including repeated calls after the change has
            // started.
            enableActionEnd = true;
        }

        public virtual ACTIONS HoldSwitch()
        {
            // MAX means no hold action. It is returned whenever the player is not grounded, and on
            // the ground for unlisted buttons or when no aragami bullet exists.
            ACTIONS test_act = ACTIONS.MAX;

            bool is_ground = playerController.LocationState == PlayerLocationState.Grounded;
            if (!is_ground)
            {
                return test_act;
            }

            switch (actionInput.button)
            {
                case ActionButtons.ACTION_BUTTONS.SlashVEat:
                    // The eat button picks the combo eat once a combo has started, otherwise the
                    // charged eat.
                    if (actionInfo.isComboStarted)
                    {
                        test_act = ACTIONS.Eat_Combo;
                    }
                    else
                    {
                        test_act = ACTIONS.Eat_Charge;
                    }
                    break;

                case ActionButtons.ACTION_BUTTONS.Aim:
                    test_act = ACTIONS.ZoomAction;
                    break;

                case ActionButtons.ACTION_BUTTONS.ShotAragami:
                    if (GameManager.Instance.IsThereAragamiBullet())
                    {
                        test_act = ACTIONS.Burst;
                    }
                    break;
            }
            return test_act;
        }
        #endregion //Weapon Form Change.

        #region Charge
        protected bool isChargeCancel { get { return bis_charge_cancel; } }
        protected bool isChargeFinish { get { return bis_charge_finish; } }

        public void SetChargeCancel(bool _is_cancel)
        {
            bis_charge_cancel = _is_cancel;
        }

        public void SetChargeFinish(bool _is_finish)
        {
            bis_charge_finish = _is_finish;
        }
        #endregion //Charge.

        #region Rotation.
        /// <summary>
        /// Stores the rotation and marks it pending until a subclass applies it; a newer request
        /// overwrites one that hasn't been applied.
        /// </summary>
        public void RequestRotation(ref Quaternion _q_rot)
        {
            req_rotate = _q_rot;
            bis_req_rotate_dirty = true;
        }
        protected bool isRotateRequested { get { return bis_req_rotate_dirty; } set { bis_req_rotate_dirty = value; } }
        protected Quaternion reqRotate { get { return req_rotate; } }
        #endregion //Rotation.
    }
}
