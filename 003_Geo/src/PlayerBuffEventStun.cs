/*
 * Handles the stun buff for one player. StartBuff only reserves the Stun loop motion. Only when
 * that motion actually begins does on_start_motion spawn a stun effect on the head bone and lock
 * stamina recovery. For the own player it also closes the sub menu and cancels any message box.
 * on_cancel_motion removes the effect and releases the lock; it is handed to the loop motion
 * reservation and is also called from EndBuff while Stun is playing. SetController must run first,
 * because every other method uses the references it stores.
 */
using UnityEngine;

/// <summary>
/// スタンしたバフのインターフェース.
/// </summary>
public class PlayerBuffEventStun : IPlayerBuffEffect {

    /// <summary>
    /// バインドするボーン.
    /// </summary>
    private const string TARGET_BONE = "joint_Head";
    /// <summary>
    /// Marks that no stun effect is currently spawned.
    /// </summary>
    private const int INVALID_GENERATED_ID = -1;

    // プレイヤーコントロール.
    private PlayerController player_contoroller;

    // プレイヤースタミナ.
    private IPlayerStamina player_stamina;

    // ループモーションイベント.
    private IPlayerLoopMotionEventController loop_motion_event;

    // バインドするボーン.
    private Transform target_bone;

    // スタンエフェクトのID.
    private int generated_id = INVALID_GENERATED_ID;

    // プレイヤーのID
    private int player_id;

    // 再生中かどうか.
    public bool isAlreadyStart
    {
        get;
        private set;
    }

    public PlayerBuffEventStun() {

    }

    // 複数回入力されても大丈夫な状態にしておく.
    public void SetController(PlayerController _player_controller)
    {
        this.player_contoroller = _player_controller;
        this.loop_motion_event = _player_controller.GetOperationUnit<IPlayerLoopMotionEventController>(OperationUnitType.LoopMotionEvent);
        this.player_stamina = _player_controller.GetOperationUnit<IPlayerStamina>(OperationUnitType.PlayerStamina);

        // プレイヤーモデルを持っていたら、ボーンを取ってくる.
        if (_player_controller.hasModelData)
        {
            var player_model = _player_controller.GetOperationUnit<IPlayerModelController>(OperationUnitType.PlayerModelController);
            // The head bone is fetched only when model data exists; without it target_bone stays
            // null and no effect is spawned, though stamina is still locked.
            this.target_bone = player_model.GetBone(TARGET_BONE);
        }
        this.player_id = _player_controller.PlayerId;
    }

    public void StartBuff(float _remain_time)
    {
        // 死んでいたら開始しない.
        if (player_contoroller.IsDead) {
            // A dead player gets no stun, and isAlreadyStart keeps its previous value.
            return;
        }

        // スタンを再生をリザーブ.
        bool is_success = loop_motion_event.ReserveMotion(LoopMotionEvent.Stun, this.on_start_motion, this.on_cancel_motion);

        // A refused reservation leaves the flag false.
        this.isAlreadyStart = is_success;
    }

    /// <summary>
    /// スタンモーション開始時.
    /// </summary>
    private void on_start_motion() {
        if (this.target_bone != null) {

            // エフェクト生成.
            var param = new EffectManager.GenerateEffectParam(Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(this.player_id), "ef_s_ps_stun",
             this.target_bone, Vector3.zero, false, 1);

            this.generated_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(param);
            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(this.generated_id);
        }

        // スタミナの回復を停止して.
        this.player_stamina.LockRecovery();

        // サブメニューが開いていたら、閉じる.
        if (this.player_contoroller.isOwnPlayer) {
            SingletonMonoBehaviour<SubMenuManager>.Instance.ForceClose();
            SingletonMonoBehaviour<MessageBoxManager>.Instance.Cancel();
        }

    }

    /// <summary>
    /// スタンモーション停止時.
    /// </summary>
    private void on_cancel_motion() {
        // スタンを削除.
        if (this.generated_id != INVALID_GENERATED_ID) {
            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(this.generated_id);
            // Resetting the id makes a second cancel skip the removal.
            this.generated_id = INVALID_GENERATED_ID;
        }
        this.isAlreadyStart = false;

        // スタミナの回復が解除されていなかったら、解除する.
        if (!this.player_stamina.isEnableRecovery) {
            // Recovery is unlocked only when it is still locked.
            this.player_stamina.UnlockRecovery();
        }
    }

    /// <summary>
    /// エフェクト再生終了.
    /// </summary>
    public void EndBuff()
    {
        // スタンモーションイベント中だったら、終わらせる.
        if (loop_motion_event.currentPlayingEvent == LoopMotionEvent.Stun) {
            // If Stun is not the playing event, EndBuff does nothing and isAlreadyStart keeps its
            // value.
            loop_motion_event.EndMotion();
            this.on_cancel_motion();
        }
    }
}
