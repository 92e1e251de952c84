/*
 * Keeps one player's stamina in the shared PlayerParameter between 0 and 10000 and drives the
 * tired state around it. For the own player, UseStamina subtracts an adjusted cost. On reaching 0
 * it enters WaitTired and reserves the Tired loop motion, whose start and cancel callbacks switch
 * the state to Tired or Idle. UpdateRecovery then refills stamina in 0.1 s steps each frame,
 * paused by LockRecovery or by a delay after UnlockRecovery. Other players never spend stamina
 * here: ForceTiredForOtherPlayer enters the same motion, and their update only times how long
 * Tired lasts. SetReferences must run before any cost is spent or tired motion reserved.
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Player;


/// <summary>
/// プレイヤーのスタミナ管理クラス
/// </summary>
public class PlayerStamina : IPlayerOperationUnit, IPlayerStamina
{
    /// <summary>
    /// 状態
    /// </summary>
    private enum RecoveryState
    {
        /// <summary>
        /// Idle, Move and Tired double as indexes 0, 1 and 2 into a_recovery_power_rate, so their
        /// numeric values must stay in this order.
        /// </summary>
        Idle = 0,
        Move = 1,
        Tired = 2,
        RecoveryMax = 3,
        WaitTired = 4,
        None = 5
    }

	const int max_stamina = 10000;
	// 回復時間
    private const float RECOVERY_INTERVAL = 0.1f;

    // 回復量/Interval
    private const int DEFAULT_RECOVERY_POWER = 100;


    /// <summary>
    /// Burst multipliers on stamina cost: LV1 costs the same as no burst, LV2 uses 80% and LV3 60%.
    /// </summary>
    private const float decrease_burst_default = 1f;
    private const float decrease_burst_lv_1 = 1f;
    private const float decrease_burst_lv_2 = 0.8f;
    private const float decrease_burst_lv_3 = 0.6f;

    // シールド種別の消費増加率
    private const float INCREASE_USE_RATE_BACKLER = 0.8f;
    /// <summary>
    /// Multipliers on Jump, Step and ArmsChangeStep costs by shield: Buckler 0.8, Shield 1,
    /// TowerShield 1.2. Unlisted shield types use 1.
    /// </summary>
    private const float INCREASE_USE_RATE_SHIELD = 1f;
    private const float INCREASE_USE_RATE_TOWER_SHIELD = 1.2f;

    // シールド種別の回復増加率
    private const float INCREASE_RECOVERY_RATE_BACKLER = 1f;
    /// <summary>
    /// All three recovery multipliers are 1, so with these values the shield type does not change
    /// recovery speed.
    /// </summary>
    private const float INCREASE_RECOVERY_RATE_SHIELD = 1f;
    private const float INCREASE_RECOVERY_RATE_TOWER_SHIELD = 1f;

    // 回復ディレイ
    private const float DELAY_RECOVERY = 0.5f;

    private readonly PlayerController player_controller;
    private readonly PlayerParameter player_parameter;
	/// <summary>
	/// Fixed at construction and used only to decide whether the UI gauge is updated;
	/// UpdateRecovery instead asks player_controller.isOwnPlayer on each call.
	/// </summary>
	private readonly bool	is_own_player;

    /// <summary>
    /// プレイヤーのForceMotion制御制御クラス
    /// </summary>
    private IPlayerLoopMotionEventController loop_motion_event;

    /// <summary>
    /// プレイヤー能力、武器のストリーム検索クラス
    /// </summary>
    private IPlayerSkillEffectController effect_stream;

    /// <summary>
    /// 状態
    /// </summary>
    private RecoveryState state;

    /// <summary>
    /// 経過時間
    /// </summary>
    private float recovery_sum_time;

    /// <summary>
    /// 回復量
    /// </summary>
	private int recovery_point = DEFAULT_RECOVERY_POWER;


    /// <summary>
    /// 回復倍率
    /// </summary>
	private readonly float[] a_recovery_power_rate =
	{
		1f, 0.5f, 2f
	};

    /// <summary>
    /// 残り回復ディレイ時間
    /// </summary>
    float remaining_delay_time;

    /// <summary>
    /// スタミナ消費増加率
    /// </summary>
    float decrease_rate_for_burst_level = 1.0f;

    /// <summary>
    /// スタミナが回復するかどうか
    /// </summary>
    bool is_enable_recovery = true;


    public PlayerStamina(PlayerController _player_controller, bool _is_own_player, PlayerParameter _player_parameter)
    {
        player_controller = _player_controller;
        player_parameter = _player_parameter;
       
        // Every new instance resets the shared PlayerParameter to full stamina and pushes that
        // value to the gauge.
        player_parameter.stamina = max_stamina;
		is_own_player = _is_own_player;

        update_ui();
    }

    //----------------------------------------------
    // IPlayerOperationUnit 継承
    //----------------------------------------------
    /// <summary>
    /// 操作ユニットの種類
    /// </summary>
    public OperationUnitType OperationUnitType
    {
        get { return OperationUnitType.PlayerStamina; }
    }

    /// <summary>
    /// 外部オブジェクトへの公開の可否
    /// </summary>
    public bool IsPublic
    {
        get { return true; }
    }

    /// <summary>
    /// 操作権を獲得後、他クラスへの参照etc。初期化処理
    /// </summary>
    public void SetReferences()
    {
        // UseStamina and the tired transitions dereference both of these, and they stay null until
        // this runs.
        loop_motion_event = player_controller.GetOperationUnit<IPlayerLoopMotionEventController>(OperationUnitType.LoopMotionEvent);
        effect_stream = player_controller.GetOperationUnit<IPlayerSkillEffectController>(OperationUnitType.SkillEffectController);
    }
    
    /// <summary>
    /// スタミナが回復可能かどうか
    /// </summary>
    public bool isEnableRecovery
    {
        get
        {
            return is_enable_recovery;
        }
    }

    /// <summary>
    /// ゲージが空かどうか
    /// </summary>
    public bool isEmpty
    {
        get
        {
            // Counts as empty while the tired motion is pending or playing, even if stamina has
            // started refilling, and whenever stamina is exactly 0.
            if (state == RecoveryState.Tired || state == RecoveryState.WaitTired || player_parameter.stamina == 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// スタミナゲージの更新
    /// </summary>
    public void UpdateRecovery(PlayerController.MOVE_STATE _move_state)
    {

        // 自分と他プレイヤーとBotでスタミナ更新方法が異なる
        if (player_controller.isOwnPlayer)
        {
			update_control_player(_move_state);
        }
        else
        {
            update_other_player();
        }
    }

    /// <summary>
    /// スタミナ回復のロック
    /// </summary>
    public void LockRecovery()
    {
        is_enable_recovery = false;
    }

    /// <summary>
    /// スタミナ回復のロック解除
    /// </summary>
    public void UnlockRecovery()
    {
        // Unlocking starts a 0.5 s delay, counted down in update_control_player, before recovery
        // resumes.
        is_enable_recovery = true;
        set_delay_time(DELAY_RECOVERY);
    }

    /// <summary>
    /// スタミナの回復
    /// </summary>
    /// <param name="_move_state"></param>
    private void update_control_player(PlayerController.MOVE_STATE _move_state)
    {
        // 息切れモーション終了待ち
        if (state == RecoveryState.WaitTired)
        {
            // While waiting for the tired motion nothing changes, including the delay countdown.
            return;
        }

        RecoveryState recovery_state = decide_recovery_state(_move_state);

        // ディレイ中の処理
        if (remaining_delay_time > 0f)
        {
            remaining_delay_time -= UnityEngine.Time.deltaTime;
            // During a delay the computed state is replaced by None, so no recovery happens. The
            // countdown may dip slightly below zero, which simply ends it.
            recovery_state = RecoveryState.None;
        }

        // 状態の更新
        if (state == RecoveryState.None && recovery_state != RecoveryState.None)
        {
            // Leaving None resets the accumulated time, so recovery starts a fresh 0.1 s interval
            // instead of reusing time left over from before recovery stopped.
            recovery_sum_time = 0;
        }

        if (state != RecoveryState.Tired)
        {
            // Tired is not overwritten, so recovery keeps running at the Tired rate until
            // stop_tired_motion sets Idle, even while locked or delayed.
            state = recovery_state;
        }



        // 回復してはいけない
        if (state == RecoveryState.WaitTired || state == RecoveryState.RecoveryMax)
        {
            return;
        }

        if (state == RecoveryState.None)
        {
            return;
        }

        // At full stamina nothing is added, and a Tired state is ended here so the tired motion
        // stops.
        if (player_parameter.stamina >= max_stamina)
        {
            if (state == RecoveryState.Tired)
            {
                stop_tired_motion();
            }
            return;
        }

		float recoveryShieldRate = get_recovery_rate_shield(player_controller.shieldType);

        // 経過時間に応じて一定間隔ごとに回復
        while (recovery_sum_time >= RECOVERY_INTERVAL)
        {
			// Each whole 0.1 s interval adds floor(recovery_point × state rate × shield rate).
			// With the default 100 points and a shield rate of 1, Idle adds 100, Move 50 and Tired
			// 200 per interval, so a refill from 0 takes 10 s idle, 20 s moving or 5 s tired.
			int recovery_value = Mathf.FloorToInt(recovery_point * a_recovery_power_rate[(int)state] * recoveryShieldRate);
			player_parameter.stamina += recovery_value;
            recovery_sum_time -= RECOVERY_INTERVAL;

            // Reaching the cap clamps stamina to 10000, ends the tired state, reports RECOVERED
            // through the player controller and leaves the loop.
            if (player_parameter.stamina >= max_stamina)
            {
                player_parameter.stamina = max_stamina;
                stop_tired_motion();
                player_controller.ReserveSendPlayerAction(ActionControl.ACTIONS.RECOVERED, 0, false);
                break;
            }
        }
        // Time is added after paying out, so this frame's deltaTime only counts on the next call.
        recovery_sum_time += UnityEngine.Time.deltaTime;
        update_ui();
    }

    /// <summary>
    /// 回復状態を決める
    /// </summary>
    /// <returns></returns>
    private RecoveryState decide_recovery_state(PlayerController.MOVE_STATE _move_state)
    {
        // スタミナ回復ストリームの効果が切れてたら回復しない
        if (!is_enable_recovery)
        {
            // A locked recovery yields None regardless of movement; any move state other than
            // Stand counts as Move.
            return RecoveryState.None;
        }

        // プレイヤーのステートで保持してる移動状態
        if (_move_state == PlayerController.MOVE_STATE.Stand)
        {
            return RecoveryState.Idle;
        }
        else
        {
            return RecoveryState.Move;
        }
    }



    /// <summary>
    /// 他プレイヤーとBOTの処理
    /// </summary>
    private void update_other_player()
    {
        // 息切れ状態でなければ処理終了
        if (state != RecoveryState.Tired)
        {
            // Other players never change stamina here; only a Tired phase is timed, so that their
            // tired motion can end.
            return;
        }

        //回復力計算
        float rate = get_recovery_rate_shield(player_controller.shieldType);
        int recovery_power = Mathf.FloorToInt(recovery_point * a_recovery_power_rate[(int)state] * rate);
        // The duration equals what a refill from zero at the Tired rate would take: with defaults,
        // 200 per interval gives ceil(10000 / 200) = 50 intervals, so 5.0 s.
        int recovery_sum_count = (int)Mathf.Ceil((float)max_stamina / recovery_power); //回復に必要な回数
        float recovery_time = recovery_sum_count * RECOVERY_INTERVAL; //回復完了にかかるDeltaTime

        recovery_sum_time += UnityEngine.Time.deltaTime;
        if (recovery_sum_time >= recovery_time)
        {
            stop_tired_motion();
        }
    }


    /// <summary>
    /// スタミナを消費
    /// </summary>
    /// <param name="_use_stamina"></param>
    public void UseStamina(StaminaReduceType _type, int _use_stamina)
    {
        // 他プレイヤー、APCには処理しない
        if (player_controller.isOtherPlayerOrApc)
        {
            // Only the own player's stamina is spent; other players and APCs return immediately.
            return;
        }
        // The cost is adjusted in order: shield multiplier for Jump, Step and ArmsChangeStep, then
        // burst multiplier, then effect_stream.ReduceStamina, each truncated to int. For example,
        // a 1000 jump with a tower shield becomes 1200, then 960 at burst LV2, before the ability
        // step.
        int use_stamina = _use_stamina;
        // シールド系のジャンプ時スタミナ消費増減
        if (_type == StaminaReduceType.Jump || _type == StaminaReduceType.Step || _type == StaminaReduceType.ArmsChangeStep)
        {
			float rate = get_use_rate_shiled(player_controller.shieldType);
            use_stamina = (int)(use_stamina * rate);
        }
        // バーストレベルでスタミナ消費増幅
        use_stamina = (int)(use_stamina * decrease_rate_for_burst_level);

        // アビリティ反映
        use_stamina = effect_stream.ReduceStamina(_type, use_stamina);
        player_parameter.stamina -= use_stamina;

        if (player_parameter.stamina <= 0)
        {
            player_parameter.stamina = 0;
            // Running out clamps stamina to 0 and enters WaitTired. on_start_recovery_motion and
            // on_cancel_recovery_moton are passed as the reserved motion's callbacks and move the
            // state on to Tired or back to Idle.
            state = RecoveryState.WaitTired;
            loop_motion_event.ReserveMotion(LoopMotionEvent.Tired, on_start_recovery_motion, on_cancel_recovery_moton);
        }

        // 100%以上なら強制的に100にする
        if (player_parameter.stamina > max_stamina)
        {
            // A negative cost, for example one returned by the ability step, adds stamina, so the
            // total is capped at 10000.
            player_parameter.stamina = max_stamina;
        }

        update_ui();
    }



    /// <summary>
    /// 盾種別のスタミナ消費増加率取得
    /// </summary>
    /// <param name="_type">盾種別</param>
    private static float get_use_rate_shiled(SHIELD_TYPE _type)
    {
        switch (_type)
        {
            case SHIELD_TYPE.Buckler:
                return INCREASE_USE_RATE_BACKLER;

            case SHIELD_TYPE.Shield:
                return INCREASE_USE_RATE_SHIELD;

            case SHIELD_TYPE.TowerShield:
                return INCREASE_USE_RATE_TOWER_SHIELD;

            default:
                return INCREASE_USE_RATE_SHIELD;
        }
    }

    /// <summary>
    /// 盾種別のスタミナ回復増加率取得
    /// </summary>
    /// <param name="_type">盾種別</param>
    private static float get_recovery_rate_shield(SHIELD_TYPE _type)
    {
        switch (_type)
        {
            case SHIELD_TYPE.Buckler:
                return INCREASE_RECOVERY_RATE_BACKLER;

            case SHIELD_TYPE.Shield:
                return INCREASE_RECOVERY_RATE_SHIELD;

            case SHIELD_TYPE.TowerShield:
                return INCREASE_RECOVERY_RATE_TOWER_SHIELD;

            default:
                return INCREASE_RECOVERY_RATE_SHIELD;
        }
    }



    /// <summary>
    /// スタミナを追加
    /// </summary>
    /// <param name="_add_stamina"></param>
    public void AddStamina(int _add_stamina)
    {
        player_parameter.stamina += _add_stamina;
        // Clamps into 0..10000 but, unlike UseStamina, does not trigger the tired state when
        // stamina reaches 0.
        if (player_parameter.stamina <= 0)
        {
            player_parameter.stamina = 0;
        }
        if (player_parameter.stamina > max_stamina)
        {
            player_parameter.stamina = max_stamina;
        }
        update_ui();
    }

    /// <summary>
    /// 他プレイヤーのスタミナ切れ連動
    /// </summary>
    public void ForceTiredForOtherPlayer()
    {
        // A player already Tired is left alone. Otherwise this takes the same WaitTired path as an
        // own player's depletion, without touching stamina.
        if (state == RecoveryState.Tired)
        {
            return;
        }

        state = RecoveryState.WaitTired;
        loop_motion_event.ReserveMotion(LoopMotionEvent.Tired, on_start_recovery_motion, on_cancel_recovery_moton);
    }




    private void on_start_recovery_motion()
    {
        // Entering Tired clears the delay and the timer, which also starts update_other_player's
        // timing from zero. The voice and the TIRED action are sent only for the own player.
        remaining_delay_time = 0f;
        recovery_sum_time = 0.0f;
        state = RecoveryState.Tired;

        if (player_controller.isOwnPlayer)
        {
            player_controller.PlaySystemVoice(SystemVoiceId.StaminaRunsOut);
            //息切れによるモーションを再生。
            player_controller.ReserveSendPlayerAction(ActionControl.ACTIONS.TIRED, 0, false);
        }
    }

    private void on_cancel_recovery_moton()
    {
        // A cancelled tired motion returns to Idle with stamina unchanged, possibly still 0.
        state = RecoveryState.Idle;
    }



    /// <summary>
    /// 回復終了処理
    /// </summary>
    public void ForceRecoveryMax()
    {
        // Fills stamina, leaves the tired state, and clears both the recovery lock and any pending
        // delay.
        player_parameter.stamina = max_stamina;
        update_ui();
        stop_tired_motion();

        is_enable_recovery = true;
        remaining_delay_time = 0f;
    }

    
    public void SetBurst(BurstLevel _burst_level)
    {
        // Sets the multiplier applied to later UseStamina costs; unlisted levels keep the previous
        // multiplier.
        switch (_burst_level)
        {
            case BurstLevel.NONE:
                decrease_rate_for_burst_level = decrease_burst_default;
                break;
            case BurstLevel.LV1:
                decrease_rate_for_burst_level = decrease_burst_lv_1;
                break;
            case BurstLevel.LV2:
                decrease_rate_for_burst_level = decrease_burst_lv_2;
                break;
            case BurstLevel.LV3:
                decrease_rate_for_burst_level = decrease_burst_lv_3;
                break;
            default:
                break;
        }
    }
	
	/// <summary>
    /// 体力ボーナス補正を加味した、走行中の回復量のセット
	/// </summary>
	/// <param name="_vitality_value">走行中の回復量</param>
	public void SetRecoveryBonus(int _vitality_value)
	{
		// Replaces the base points paid per interval, which feed both the own-player refill and
		// the other-player tired duration.
		recovery_point = StatusCalculator.CalcStaminaRecovery(_vitality_value);
	}
	

    /// <summary>
    /// ディレイをセット
    /// </summary>
    /// <param name="_delay_time"></param>
    private void set_delay_time(float _delay_time)
    {
        remaining_delay_time = _delay_time;
    }
	
	
	/// <summary>
	/// UIに反映
	/// </summary>
    private	void	update_ui()
	{
		if ( is_own_player )
        {
            float percent_value = (float)player_parameter.stamina / max_stamina;
            // The percentage is rounded up, so any stamina above 0 shows at least 1: 1 of 10000
            // gives 0.01, shown as 1, and 9950 shows as 100.
            int ui_percent_value = Mathf.CeilToInt(percent_value * 100);
            UIBtlStatusBar.Instance.SetGaugeVal(UIBtlStatusBar.GaugeType.st, ui_percent_value);
		}
	}

    /// <summary>
    /// 息切れ状態を抜ける
    /// </summary>
    private void stop_tired_motion()
    {
        // EndMotion is called only for a living player in Tired whose current loop event is Tired;
        // the state becomes Idle in every case.
        if (!player_controller.IsDead && state == RecoveryState.Tired && loop_motion_event.currentPlayingEvent == LoopMotionEvent.Tired)
        {
            loop_motion_event.EndMotion();
        }

        state = RecoveryState.Idle;
    }


}
