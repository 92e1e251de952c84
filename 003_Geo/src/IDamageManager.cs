using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// Damage, death and recovery from the dead state are handled behind this interface, and it also
/// carries the operation-unit contract shared by player components.
/// </summary>
public interface IDamageManager : IPlayerOperationUnit {

    //被ダメージ中かどうか調べる
    bool isDamaged { get; }

    //ダメージ死中かどうか調べる
    bool isDead { get; }

    //ダメージレベル取得
    DamageLevel damageLevel { get; }

    // 死体になっているプレイヤーを再度起き上がらせられるかどうか.
    bool canReceiveBody { get; }

    /// <summary>
    /// 演出に利用するリソースをロードさせる
    /// ※ プレイヤーに演出を再生させるタイミング直前にロードを開始させることを想定しています。
    /// </summary>
    void LoadResources();

    //状態ごとの更新処理
    void UpdateDamageManager();
    /// <summary>
    /// ダメージの開始処理を実行する
    /// </summary>
    void StartDamage(DamageLevel _level, Vector3 _direction);

    /// <summary>
    /// ダメージが実行可能かどうか
    /// </summary>
    bool IsCurrentEnableDamage();

    /// <summary>
    /// 死亡開始処理を実行する
    /// </summary>
    void StartDead(bool _force_dead_loop);

    /// <summary>
    /// Puts the damage state machine back to its starting state.
    /// </summary>
    void InitState();

    /// <summary>
    /// 空蝉状態から通常にもどす
    /// </summary>
    void RecoverFromDeadState();

    /// <summary>
    /// Plays the damage reaction motion only. The guard level is passed as its own value, apart
    /// from the damage level.
    /// </summary>
    void PlayDamageEventMotion(DamageLevel _damage_level, GuardLevel _guard_level, Vector3 _direction);
}
