using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// Stamina use, recovery, burst effects and forced states.
/// </summary>
public interface IPlayerStamina : IPlayerOperationUnit {
    // 外部参照のみ
    bool isEmpty { get; }
    /// <summary>
    /// Recovery is held by LockRecovery and resumed by UnlockRecovery.
    /// </summary>
    bool isEnableRecovery { get; }

    // 回復量の計算
    void UpdateRecovery(PlayerController.MOVE_STATE _move_state);

    // 回復を止める
    void LockRecovery();

    // 回復を再開
    void UnlockRecovery();

    // 消費
    void UseStamina(StaminaReduceType _type, int _use_stamina);

    // 戦闘中ちょいデバフや BURST 回復等
    void AddStamina(int _add_stamina);

    // 強制的にガス欠度 MAX にする
    void ForceTiredForOtherPlayer();

    // 強制的にガス欠度 を 0 にする
    void ForceRecoveryMax();

    // バーストの影響が、スタミナ消耗に現れる機能
    void SetBurst(BurstLevel _burst_level);

    /// <summary>
    /// Recovery bonus derived from the vitality value.
    /// </summary>
    void SetRecoveryBonus(int _vitality_value);
}
