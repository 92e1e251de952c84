/*
 * Immutable records built from single player and enemy attack parameter rows, which the attack
 * parameter manager creates when its tables load. Raw numeric columns are cast to game enums, and
 * a null row leaves every property at its default.
 */
using UnityEngine;

using Geo.Common;
using Geo.MasterData;

/// <summary>
/// プレイヤー情報の攻撃力の
/// マスターデータ
/// </summary>
public class PlayerAttackParamMaster
{
    public PlayerAttackParamMaster(PlayerAttackParameterData _load_data)
    {
        // A null row leaves the id at 0, the multiplier at 0, the flag false and the enum at its
        // zero value.
        if (_load_data == null) { return; }

        attackParamId = _load_data.PlayerAttackParamId;
        motionMagnification = _load_data.MotionMagnification;
        isEatAttack = _load_data.IsEating;
        // The raw column is cast directly; a value outside HitStopLevel stays an unnamed enum
        // value.
        hitStopLevel = (HitStopLevel)_load_data.HitStopLevel;
    }

    /// <summary>攻撃パラメータのID</summary>
    public int attackParamId { get; private set; }

    /// <summary>モーション再生倍率</summary>
    public float motionMagnification { get; private set; }

    /// <summary>食食攻撃フラグ</summary>
    public bool isEatAttack { get; private set; }

    /// <summary>ヒットストップ段階</summary>
    public HitStopLevel hitStopLevel { get; private set; }
}

/// <summary>
/// 敵用のマスターデータ
/// </summary>
public class EnemyAttackParamMaster
{
    /// <summary>
    /// Same null rule as the player record: every stat stays 0.
    /// </summary>
    public EnemyAttackParamMaster(EnemyAttackParameterData _load_data)
    {
        if (_load_data == null) { return; }

        enemyId = _load_data.EnemyId;
        attackParamId = _load_data.EnemyParameterId;
        // The damage level column is cast directly to GameParameter.DamageLevel.
        playerDamageMotionLevel = (GameParameter.DamageLevel)_load_data.DamageLevel;
        criticalRate = _load_data.CriticalRate;
        sunderPower = _load_data.Sunder;
        piercePower = _load_data.Pierce;
        crushPower = _load_data.Crush;
        firePower = _load_data.Fire;
        icePower = _load_data.Ice;
        thunderPower = _load_data.Thunder;
        godPower = _load_data.God;
        venomPower = _load_data.Venom;
        deadlyVenomPower = _load_data.DeadlyVenom;
        leakPower = _load_data.Leak;
        fatalLeakPower = _load_data.FatalLeak;
        jammingPower = _load_data.Jamming;
        stunPower = _load_data.Stun;
        healPower = _load_data.Heal;
    }

    /// <summary>敵ID</summary>
    public int enemyId { get; private set; }

    /// <summary>攻撃パラメータのID</summary>
    public int attackParamId { get; private set; }

    /// <summary>プレイヤーの状態のダメージ種類</summary>
    public GameParameter.DamageLevel playerDamageMotionLevel { get; private set; }

    /// <summary>クリティカル率</summary>
    public int criticalRate { get; private set; }

    /// <summary>スラッシュダメージ力</summary>
    public int sunderPower { get; private set; }

    /// <summary>ピアスダメージ力</summary>
    public int piercePower { get; private set; }

    /// <summary>クラッシュダメージ力</summary>
    public int crushPower { get; private set; }

    /// <summary>ファイアダメージ力</summary>
    public int firePower { get; private set; }

    /// <summary>アイスダメージ力</summary>
    public int icePower { get; private set; }

    /// <summary>サンダーダメージ力</summary>
    public int thunderPower { get; private set; }

    /// <summary>ゴッドダメージ力</summary>
    public int godPower { get; private set; }

    /// <summary>ベノムダメージ力</summary>
    public int venomPower { get; private set; }

    /// <summary>デッドリーベノムダメージ力</summary>
    public int deadlyVenomPower { get; private set; }

    /// <summary>リークダメージ力</summary>
    public int leakPower { get; private set; }

    /// <summary>フェイタルリークダメージ力</summary>
    public int fatalLeakPower { get; private set; }

    /// <summary>ジャミングダメージ力</summary>
    public int jammingPower { get; private set; }

    /// <summary>スタンダメージ力</summary>
    public int stunPower { get; private set; }

    /// <summary>ヒールダメージ力</summary>
    public int healPower { get; private set; }
}
