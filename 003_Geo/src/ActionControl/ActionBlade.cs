/*
 * Implements the blade-side actions: ground and air combos, guarding, the combo and charged eat
 * actions, and the charge attack. Multi-phase actions share separate_motion_shifter. It moves
 * motionPart from Begin to Loop when the first motion has played out, and from Loop to End once
 * end_loop_motion is raised, enabling a motion change at each step; only in End may the action
 * end. The per-frame action methods then act on the current part. The own player reads buttons
 * directly and reserves actions to send, while other players act on cancel/finish flags and
 * requested rotations set from outside. Effects go through EffectManager, and their ids are kept
 * for later removal.
 */
using UnityEngine;

namespace ActionControl
{
    /// <summary>
    /// 大剣アクション
    /// </summary>
    public class ActionBlade : ActionBase
    {
        /// <summary>
        /// Duration passed to ChangeArmsForm when the shield folds back into the blade at guard
        /// end.
        /// </summary>
        const float SHIELD_EXPAND_SPEED = 2f;
        /// <summary>
        /// Seconds of charging, compared with passedTime, before the eat charge counts as full.
        /// </summary>
        const float EAT_CHARGE_TIME     = 1.50f;

        const string EFFECT_NAME_EAT_CHARGING       = "ef_c_eataragami";

        #region Variable.

        /// <summary>
        /// Id of the attached charging effect, kept so it can be removed on cancel or bite; -1
        /// until it is created.
        /// </summary>
        int effect_id_eat_charging = -1;
        /// <summary>
        /// Converts frame counts to seconds: EMIT_TIME_BURST of 120 frames gives a 2-second burst
        /// delay.
        /// </summary>
        readonly float MOTION_FPS = 60f;
        readonly float EMIT_TIME_BURST = 120f;
        /// <summary>
        /// Raised when a looping phase should stop; separate_motion_shifter then moves Loop to End.
        /// </summary>
        bool end_loop_motion;
        /// <summary>
        /// Passed time after which air combo A turns gravity on. InitState sets it to 0, so gravity
        /// returns on the first frame unless a subclass raises it.
        /// </summary>
        public float timeEnabledGravityForComboA { get; protected set; }
        /// <summary>
        /// Movement for the air combo B loop. It is applied once and then zeroed, so a subclass
        /// must set it again each frame through SetAirComboBMoveDelta.
        /// </summary>
        Vector3 aircomboB_move_delta = Vector3.zero;

        /// <summary>
        /// Separate from the base class's private flag of the same name; here it marks that guard
        /// begin has already opened the shield.
        /// </summary>
        bool is_changing;
        /// <summary>
        /// One-shot flags: the eat begin setup and the burst effect each happen once per action,
        /// and is_first_guard_loop snaps the arms to the shield on the first loop frame.
        /// </summary>
        bool is_set_eat_begin_state;
        bool is_burst_emitted;
        bool enable_rotate_guard;
        bool is_first_guard_loop;

        /// <summary>
        /// OFFSET_EAT_EFFECT is the offset given with the player's transform for the burst effect.
        /// OFFSET_EAT_EFFECT_POS is rotated by the player's facing and added to the player's
        /// position for the bite hit effect.
        /// </summary>
        readonly Vector3 OFFSET_EAT_EFFECT      = new Vector3(0, 110, 0);
        static readonly Vector3 OFFSET_EAT_EFFECT_POS = new Vector3(0, 100, 300);


        #endregion //Variable.

        #region Public.
        public ActionBlade(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action,
                           PlayerController _player, IArmsController _arms)
            : base(_info, _input, _action, _player, _arms)
        {
        }

        public override void InitState()
        {
            base.InitState();

            // enable_rotate_guard and is_first_guard_loop are not reset here; guard begin sets
            // both when it opens the shield.
            end_loop_motion = false;
            is_changing = false;
            is_set_eat_begin_state = false;
            is_burst_emitted = false;
            effect_id_eat_charging = -1;
            timeEnabledGravityForComboA = 0f;
        }

        /// <summary>
        /// 連続攻撃。
        /// </summary>
        public virtual void ActionCombo()
        {
            actionInfo.motionNo = actionInfo.comboCount;
        }

        /// <summary>
        /// 空中上から攻撃Aと攻撃Bの共通処理
        /// </summary>
        public virtual void ActionAirCombo()
        {
            // Only Slash01Air and Slash02Air are handled; other actions do nothing here.
            switch (actionInfo.currAction)
            {
                case ACTIONS.Slash01Air:
                    act_aircombo_A();
                    break;

                case ACTIONS.Slash02Air:
                    act_aircombo_B();
                    break;
            }
        }

        void act_aircombo_A()
        {
            actionInfo.motionNo = actionInfo.comboCount;

            // Gravity turns on only while it is off and once passed time reaches the threshold.
            // For example, at 0.4 s with a threshold of 0.3 s it turns on, and at 0.2 s it stays
            // off.
            if (!playerController.isEnabledGravity
             && actionInfo.passedTime >= timeEnabledGravityForComboA)
            {
                playerController.SwitchGravityState(true);
            }

            bool isGround = playerController.LocationState == PlayerLocationState.Grounded;
            // Touching the ground stops combo A immediately.
            if (isGround)
            {
                actionController.StopAction();
            }
        }

        void act_aircombo_B()
        {
            // Landing raises end_loop_motion, which the shifter below turns into the End part;
            // until then the loop continues.
            bool isGround = playerController.LocationState == PlayerLocationState.Grounded;
            if (isGround)
            {
                end_loop_motion = true;
            }

            separate_motion_shifter();

            // Gravity is forced on in every part after Begin.
            if (motionPart != SeparatedMotionsPart.Begin)
            {
                playerController.SwitchGravityState(true);
            }

            switch (motionPart)
            {
                case SeparatedMotionsPart.Begin:
                    //空中上からB攻撃:初撃
                    actionInfo.motionNo = 1;
                    break;

                case SeparatedMotionsPart.Loop:
                    //空中上からB攻撃:ループ
                    actionInfo.motionNo = 2;
                    break;

                case SeparatedMotionsPart.End:
                    //空中上からB攻撃:地上に下り着いたとき
                    actionInfo.motionNo = 3;
                    break;

                default:

                    break;
            }

            // The move delta is applied only in the Loop part but cleared every frame, so a value
            // set during Begin or End is dropped.
            if (motionPart == SeparatedMotionsPart.Loop)
            {
                actionController.AddDeltaPosition(aircomboB_move_delta);
            }
            aircomboB_move_delta = Vector3.zero;

            if (motionPart == SeparatedMotionsPart.End)
            {
                // Once in End, leaving the ground again stops the action.
                bool is_arise = playerController.LocationState == PlayerLocationState.Aerial;
                if (is_arise)
                {
                    actionController.StopAction();
                }
            }
        }

        protected void SetAirComboBMoveDelta(Vector3 _delta)
        {
            aircomboB_move_delta = _delta;
        }

        public virtual void ActionBladeUnique()
        {
        }

        public virtual void ActionStepCombo()
        {
        }

        /// <summary>
        /// 大剣の防御。
        /// </summary>
        public virtual void ActionGuard()
        {            
            // The shifter runs first, so a Begin-to-Loop move this frame is handled by the loop
            // code in the same call.
            separate_motion_shifter();

            switch (motionPart)
            {
                case SeparatedMotionsPart.Begin:
                    act_guard_begin();
                    break;

                case SeparatedMotionsPart.Loop:
                    act_guard_loop();
                    break;

                case SeparatedMotionsPart.End:
                    act_guard_end();
                    break;
            }

            // A successful guard forces the knockback phase. The motion restarts in Loop with the
            // shield snapped open, an air guard turns gravity off, and rotation pauses until
            // act_guard_loop sees the knockback motion finish.
            if (actionInfo.isSuccessGuard)
            {
                //防御に成功した。
                actionInfo.isSuccessGuard = false;
                actionInfo.guardPart = GUARD_PART.KnockBack;

                actionController.EnableMotionChange();
                motionPart = SeparatedMotionsPart.Loop;
                armsController.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Shield);
                if (actionInfo.currAction == ACTIONS.GuardAir)
                {
                    playerController.SwitchGravityState(false);
                }
                enable_rotate_guard = false;
            }

            if (enable_rotate_guard)
            {
                RotatePlayerCtrl();
            }
        }

        void act_guard_begin()
        {
            // The first Begin frame opens the shield at a speed looked up by shield type and
            // action, blocks branching, and stops the action from ending; later Begin frames only
            // watch for a cancel.
            if (!is_changing)
            {
                enableActionEnd = false;//連続斬りを起こさないように。
                actionInfo.guardPart = GUARD_PART.Open;
                armsController.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Blade);
                float _extend_spd = PlayerBasicActionDataManager.Instance.GetShieldExtendSpeed(playerController.shieldType, actionInfo.currAction);
                armsController.ChangeArmsForm(ArmsMotion.ARMS_FORM.Shield, _extend_spd);
                enable_rotate_guard = true;
                actionController.DisableBranch();
                is_changing = true;
                is_first_guard_loop = true;
            }
            else
            {//防御キャンセル確認用
                //地上にいて防御ボタンを離しているなら防御キャンセル
                bool isGround = playerController.LocationState == PlayerLocationState.Grounded;
                bool isCanceled = actionInput.buttonState == ButtonEventState.Up;
                if (isGround && isCanceled)
                {
                    // A grounded release during Begin cancels with the Buckler speed whatever
                    // shield is equipped, handing it to the player before CancelGuard.
                    float _spd = PlayerBasicActionDataManager.Instance.GetShieldExtendSpeed(SHIELD_TYPE.Buckler, actionInfo.currAction);
                    playerController.SetFormChangeSpeed(_spd);
                    
                    playerController.CancelGuard();
                }
            }
        }

        void act_guard_loop()
        {
            // The arms snap to the shield form once, on the first loop frame, whatever the state
            // of the opening transition.
            if (is_first_guard_loop)
            {
                armsController.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Shield);
                is_first_guard_loop = false;
            }

            // When a Landing or KnockBack sub-motion has played its full length, the guard returns
            // to Loop. Landing switches the action to GuardLandStop, knockback turns rotation back
            // on, and both cases enable a motion change and turn gravity on.
            if (actionInfo.guardPart != GUARD_PART.Loop
             && actionInfo.passedTime >= actionInfo.motionLength)
            {
                //着地エフェクト遷移中、ノックバック遷移中であれば、ループへ戻る
                if (actionInfo.guardPart == GUARD_PART.Landing)
                {
                    actionInfo.SelectAction(ACTIONS.GuardLandStop, playerController.bladeType);
                }
                else if (actionInfo.guardPart == GUARD_PART.KnockBack)
                {
                    enable_rotate_guard = true; //直前にRotateを無効にしたので戻す
                }

                actionInfo.guardPart = GUARD_PART.Loop;
                actionController.EnableMotionChange();
                playerController.SwitchGravityState(true);
            }

            // Ending the loop raises end_loop_motion for the shifter on the next call. The own
            // player or APC reserves GuardEnd to send, while other players clear the received
            // cancel flag so it is not seen again.
            if (is_guard_loop_state_finished)
            {
                end_loop_motion = true;
                if (playerController.isOwnPlayer || playerController.isAPCPlayer)
                {
                    //自分(の操作するプレイヤー)が防御を終了するときに送信。
                    playerController.ReserveSendPlayerAction(ACTIONS.GuardEnd, 0, false);
                }
                else
                {
                    //他プレイヤーは受け取った時に消している。ループ中しかキャンセルを予約できない。
                    SetChargeCancel(false);
                }
            }
            else
            {
                //地上にいて待機中であれば、着地エフェクト遷移する。
                if (actionInfo.guardPart != GUARD_PART.Landing)
                {
                    // An air guard that reaches the ground switches to the Landing sub-motion;
                    // this check is skipped while already in Landing.
                    bool isGround = playerController.LocationState == PlayerLocationState.Grounded;
                    if (isGround && actionInfo.currAction == ACTIONS.GuardAir)
                    {
                        actionInfo.guardPart = GUARD_PART.Landing;
                        actionController.EnableMotionChange();
                    }
                }
            }
        }

        /// <summary>
        /// For the own player, the loop ends on a loop motion event, when the current button isn't
        /// Guard, or when its state is anything but Down or Hold. Other players end only when a
        /// cancel has been received.
        /// </summary>
        bool is_guard_loop_state_finished
        {
            get
            {
                if (actionController.isOwnPlayer)
                {
                    if (playerController.IsRunLoopMotionEvent)
                    {
                        return true;
                    }
                    if (actionInput.button != ActionButtons.ACTION_BUTTONS.Guard)
                    {
                        return true;
                    }
                    if (actionInput.buttonState == ButtonEventState.Down)
                    {
                        return false;
                    }
                    if (actionInput.buttonState == ButtonEventState.Hold)
                    {
                        return false;
                    }
                    return true;
                }
                return isChargeCancel;
            }
        }

        void act_guard_end()
        {
            // The shield folds back while branching is reopened. An air guard that is already on
            // the ground stops at once with the blade snapped back.
            actionInfo.guardPart = GUARD_PART.Close;
            armsController.ChangeArmsForm(ArmsMotion.ARMS_FORM.Blade, SHIELD_EXPAND_SPEED);
            actionController.EnableBranch();    //終わり動作中も分岐できるよ〜
            enable_rotate_guard = true;
            bool isGround = playerController.LocationState == PlayerLocationState.Grounded;
            if (isGround && actionInfo.currAction == ACTIONS.GuardAir)
            {
                actionController.StopAction();
                armsController.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Blade);
            }
        }

        /// <summary>
        /// 食いちぎるフレーバー。
        /// </summary>
        public virtual void ActionComboEat()
        {
            // The extraction time is read before the shifter runs; for sword types in Eat_Combo it
            // is 7 frames, about 0.117 s.
            float eat_extract_time = get_eat_extracting_time();
            separate_motion_shifter();
            switch (motionPart)
            {
                // The combo bite has no loop of its own: Begin, or a Loop reached through the
                // shifter, jumps straight to End, and only Begin plays the bite motion.
                case SeparatedMotionsPart.Begin:
                    motionPart = SeparatedMotionsPart.End;
                    armsController.PlayArmsEatMotion(EAT_PART.ComboBite);
                    break;

                case SeparatedMotionsPart.Loop:
                    //ループ中で食成功のとき。
                    motionPart = SeparatedMotionsPart.End;
                    break;

                // In End, a successful eat waits for the extraction time and then plays the
                // ComboBiteHit motion and effects once. After the eat part becomes a hit state,
                // later frames only try emit_burst.
                case SeparatedMotionsPart.End:
                    if (!actionInfo.isSuccessEat)
                    {
                        break;
                    }
                    //食に成功する場合。

                    if (actionInfo.passedTime < eat_extract_time)
                    {
                        break;
                    }

                    if (actionInfo.eatPart == EAT_PART.ComboBiteHit
                     || actionInfo.eatPart == EAT_PART.ComboBiteHitDamaged)
                    {
                        emit_burst();
                        break;
                    }
                    //食いちぎるモーションを起こす。
                    armsController.PlayArmsEatMotion(EAT_PART.ComboBiteHit);
                    actionInfo.eatPart = EAT_PART.ComboBiteHit;
                    actionController.EnableMotionChange();
                    generate_eat_success_effect();

                    break;

            }
        }

        /// <summary>
        /// チャージ攻撃切り替え
        /// </summary>
        public virtual void ActionChargeEat()
        {
            // Unlike the guard and combo eat, this action moves motionPart itself and never calls
            // the shifter.
            switch (motionPart)
            {
                case SeparatedMotionsPart.Begin:
                    charge_eat_begin();
                    break;

                case SeparatedMotionsPart.Loop:
                    charge_eat_loop();
                    break;

                case SeparatedMotionsPart.End:
                    charge_eat_end();
                    break;
            }
            // Other players and APCs never read buttons here. They react only to a received
            // cancel, and the flag is reset so that it acts once.
            if (playerController.isOtherPlayerOrApc)
            {
                if (isChargeCancel)
                {
                    //他プレイヤーはキャンセル予約を受け取ってたらキャンセルする。
                    EffectManager.Instance.Remove(effect_id_eat_charging);
                    set_charge_cancel();

                    //値をリセットしておく
                    SetChargeCancel(false);
                }
                return;
            }

            // While charging, releasing SlashVEat or switching to another button cancels: the
            // charging effect is removed, the action stops, and GuardEnd is reserved to send.
            if (actionInfo.eatPart == EAT_PART.Charge)
            {
                if (!(actionInput.buttonState == ButtonEventState.Down ||
                      actionInput.buttonState == ButtonEventState.Hold) ||
                      actionInput.button != ActionButtons.ACTION_BUTTONS.SlashVEat)
                {
                    EffectManager.Instance.Remove(effect_id_eat_charging);
                    set_charge_cancel();
                    playerController.ReserveSendPlayerAction(ACTIONS.GuardEnd, 0, false);
                }
            }
        }

        public void charge_eat_begin()
        {
            RotatePlayerCtrl();
            // The begin setup runs once per action, attaching the charging effect to a point
            // chosen by blade type; Scythe and unlisted types pass an empty attach name.
            if (!is_set_eat_begin_state)
            {   //チャージ中の武器のピクピクモーションの指定及び突き構えのエフェクトの生成
                set_eat_begin_state();
                string _attach = string.Empty;
                switch (playerController.bladeType)
                {
                    case BLADE_TYPE.Long:
                    case BLADE_TYPE.Short:
                    case BLADE_TYPE.Buster:
                        _attach = "Sword_offset";
                        break;

                    case BLADE_TYPE.Hammer:
                    case BLADE_TYPE.Spear:
                        _attach = "Pole_offset";
                        break;
                    case BLADE_TYPE.Scythe:
                        _attach = string.Empty;
                        break;
                }
                effect_id_eat_charging = playerController.GenerateEffectAttached(EFFECT_NAME_EAT_CHARGING, _attach, Vector3.zero, Quaternion.identity);
                EffectManager.Instance.Play(effect_id_eat_charging);
            }
            // Once passedTime reaches EAT_CHARGE_TIME (for example 1.6 against 1.5), the loop part
            // starts. The ready effect is generated only once, because the part changes in the
            // same call.
            bool isFull = check_eat_full_charge();
            if (isFull)
            {
                //チャージが満タンになった
                motionPart = SeparatedMotionsPart.Loop;
                generate_eat_full_charge_effect();
            }
        }

        public void charge_eat_loop()
        {
            RotatePlayerCtrl();
            // In the loop, the bite starts on button release for the own player or on a received
            // finish flag for others. The bite sets the eat part to ChargeBite, which moves the
            // part to End and removes the charging effect in the same frame.
            if (isChargeFinishControlAndOther)
            {
                on_button_up_with_charge_limited();
            }
            if (actionInfo.eatPart == EAT_PART.ChargeBite)
            {
                motionPart = SeparatedMotionsPart.End;
                EffectManager.Instance.Remove(effect_id_eat_charging);
            }
        }

        public void charge_eat_end()
        {
            if (!actionInfo.isSuccessEat)
            {
                return;
            }

            // As with the combo eat, the hit plays once after the extraction time, 15 frames or
            // 0.25 s for sword types, and later frames only try the burst.
            float eat_extract_time = get_eat_extracting_time();
            if (actionInfo.passedTime >= eat_extract_time)
            {
                if (actionInfo.eatPart == EAT_PART.ChargeBiteHit
                 || actionInfo.eatPart == EAT_PART.ChargeBiteHitDamaged)
                {
                    emit_burst();
                    return;
                }

                armsController.PlayArmsEatMotion(EAT_PART.ChargeBiteHit);
                actionInfo.eatPart = EAT_PART.ChargeBiteHit;
                actionController.EnableMotionChange();
                generate_eat_success_effect();
            }
        }

        void on_button_up_with_charge_limited()
        {
            // Starting the bite resets passed time to zero, so the extraction and burst timings
            // count from the bite rather than from the start of the charge.
            actionInfo.eatPart = EAT_PART.ChargeBite;
            enableActionEnd = true;
            actionInfo.UpdatePassedTime(0f);
            actionController.EnableMotionChange();
            armsController.PlayArmsEatMotion(EAT_PART.ChargeBite);
            // The own player reserves Eat_Success to send; others clear the received finish flag
            // so the bite does not start again.
            if (actionController.isOwnPlayer)
            {
                playerController.ReserveSendPlayerAction(ACTIONS.Eat_Success, 0, false);
            }
            else
            {
                SetChargeFinish(false);
            }
        }

        public bool isChargeFinishControlAndOther
        {
            get
            {
                if (actionController.isOwnPlayer)
                {
                    return actionInput.buttonState == ButtonEventState.Up;
                }
                return isChargeFinish;
            }
        }

        /// <summary>
        /// Shared by both cancel paths: lets the action end, stops it, and snaps the arms back to
        /// the blade.
        /// </summary>
        void set_charge_cancel()
        {
            enableActionEnd = true;
            actionController.StopAction();
            armsController.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Blade);
        }

        void set_eat_begin_state()
        {
            is_set_eat_begin_state = true;
            enableActionEnd = false;
            armsController.PlayArmsEatMotion(EAT_PART.Charge);
            actionInfo.eatPart = EAT_PART.Charge;
        }

        bool check_eat_full_charge()
        {
            if (actionInfo.passedTime < EAT_CHARGE_TIME)
            {
                return false;
            }
            return true;
        }
        void generate_eat_full_charge_effect()
        {
            // The ready effect is generated with the player's transform and a (0, 60, 0) offset,
            // and its sound plays at the player's position.
            string _name = "ef_c_eatingready";
            Transform _trans = playerController.transform;
            Vector3 _target_pos = new Vector3(0, 60, 0);
            int _id = EffectManager.Instance.GenerateEffect(new EffectManager.GenerateEffectParam(
                    Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(playerController.PlayerId),
                    _name, _trans, _target_pos));
            EffectManager.Instance.Play(_id);
            PlayerCommonSEList.PlaySE(PlayerCommonSEType.EAT_CHARGE_READY, playerController.transform.position);
        }

        void generate_eat_screen_effect()
        {
            // Screen effects are created only for the local player, not for other players or APCs.
            if (playerController.isOtherPlayerOrApc)
            {
                return;
            }

            string _name = "ef_c_eattingscreen";
            Vector2 _target_pos = new Vector2(0, 0);
            int _id = EffectManager.Instance.GenerateScreenEffect(_name, _target_pos);
            EffectManager.Instance.Play(_id);
        }

        void generate_eat_success_effect()
        {
            Vector3 _player_pos = playerController.transform.position;
            // The hit effect is placed by rotating (0, 100, 300) by the player's facing; with no
            // rotation that is 300 units forward along +Z and 100 up. The effect is turned to face
            // along the line from the player to that point.
            Vector3 _target_pos = _player_pos + (playerController.transform.rotation * OFFSET_EAT_EFFECT_POS);
            int _id = EffectManager.Instance.GenerateEffect(new EffectManager.GenerateEffectParam(
                Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(playerController.PlayerId),
                "ef_c_eatinghit", null, _target_pos, Quaternion.LookRotation(_target_pos - _player_pos)));
            EffectManager.Instance.Play(_id);
            generate_eat_screen_effect();
        }

        protected void RotatePlayerCtrl()
        {
            // The own player turns toward the input direction. For others, a pending
            // RequestRotation is applied once through their unique operation unit and the flag is
            // cleared.
            if (actionController.isOwnPlayer)
            {
                playerController.LookAtInputDirection();
            }
            else
            {
                if (isRotateRequested)
                {
                    Quaternion _znq = reqRotate;
                    IOthersPlayerBase other =
                        playerController.GetOperationUnit<IOthersPlayerBase>(OperationUnitType.UniqueOperation);
                    other.SetRotationDirect(ref _znq);
                    isRotateRequested = false;
                }
            }
        }

        /// <summary>
        /// チャージ武器攻撃
        /// </summary>
        public virtual void ActionChargeAttack()
        {
            // The base charge attack does nothing except let the action end.
            enableActionEnd = true;
        }
        #endregion //Public.

        #region Private.
        void separate_motion_shifter()
        {
            switch (motionPart)
            {
                // Begin blocks ending and moves to Loop once passed time exceeds a positive motion
                // length; a motion length of zero keeps it in Begin.
                case SeparatedMotionsPart.Begin:
                    enableActionEnd = false;
                    //モーション切りかわり
                    if (actionInfo.passedTime > actionInfo.motionLength && actionInfo.motionLength > 0f)
                    {
                        motionPart = SeparatedMotionsPart.Loop;
                        actionController.EnableMotionChange();
                    }
                    break;

                case SeparatedMotionsPart.Loop:
                    if (end_loop_motion)
                    {
                        motionPart = SeparatedMotionsPart.End;

                        //モーション切り替わりを有効に。
                        actionController.EnableMotionChange();
                    }
                    break;

                case SeparatedMotionsPart.End:
                    enableActionEnd = true;
                    break;
            }
        }

        float get_eat_extracting_time()
        {
            // Frames until the bite counts as extracted, chosen by blade type and by combo versus
            // charge eat, then divided by 60 fps; for example, a Hammer or Spear combo eat gives
            // 6/60 = 0.1 s. Unlisted blade types give 0, so the hit follows at once.
            float _frame = 0;
            ACTIONS act = actionInfo.currAction;
            switch (playerController.bladeType)
            {
                case BLADE_TYPE.Short:
                case BLADE_TYPE.Long:
                case BLADE_TYPE.Buster:
                    _frame = act == ACTIONS.Eat_Combo ? 7 : 15;
                    break;

                case BLADE_TYPE.Hammer:
                case BLADE_TYPE.Spear:
                    _frame = act == ACTIONS.Eat_Combo ? 6 : 11;
                    break;

                case BLADE_TYPE.Scythe:
                    _frame = act == ACTIONS.Eat_Combo ? 7 : 15;
                    break;
            }

            return _frame / MOTION_FPS;
        }

        void emit_burst()
        {   //バースト演出を生成する
            // The burst is emitted once per action, and only after passed time reaches 2 seconds
            // (120 frames at 60 fps).
            if (is_burst_emitted)
            {
                return; //終了。
            }

            float _emit_time = EMIT_TIME_BURST / MOTION_FPS; //  emit_time[s]

            float _passed_time = actionInfo.passedTime;
            if (_passed_time < _emit_time)
            {
                return; //終了。
            }

            is_burst_emitted = true;

            Transform _trans = playerController.transform;
            int _id = EffectManager.Instance.GenerateEffect(new EffectManager.GenerateEffectParam(
                    Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(playerController.PlayerId),
                    "ef_c_eating", _trans, OFFSET_EAT_EFFECT, true));
            EffectManager.Instance.Play(_id);
        }
        #endregion //Private.
    }
}
