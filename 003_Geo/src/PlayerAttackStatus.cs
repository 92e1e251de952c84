/*
 * Holds the parameters of one player attack that damage calculation reads. The default constructor
 * sets a starting state. Clone builds a separate PlayerAttackStatus through the copy constructor,
 * so a single attack can be adjusted without changing the original object.
 */
using System.Collections.Generic;

using Geo.Common;
using Geo.Common.GameParameter;

/// <summary>
/// プレイヤー攻撃情報 NPC への攻撃 とプレイヤーへの範囲攻撃の場合は clone して改変する
/// </summary>
public class PlayerAttackStatus : IAttakerPlayerData
{
    public PlayerAttackStatus()
    {
        // Defaults are a damage rate of 1.0, no bonus rate and a newly created status set; every
        // other member keeps its type default.
        DamageRate              = 1.0f;
        IsDebugFullDamage       = false;
        AdditionalDamageBonusRate = 0.0f;

        Status      = new PlayerStatusSet();
    }

    /// <summary>
    /// 攻撃毎に使い捨てるパラメータを引数から引く
    /// </summary>
    public PlayerAttackStatus( PlayerAttackStatus _original )
    {
        // A null original leaves every member at its type default, so DamageRate is 0 and Status
        // is null, unlike the parameterless constructor.
        if ( _original == null ) {
            return;
        }
        // Members are assigned one by one, and EnchantDamageStream refers to the same sequence as
        // the original's. Bullet is not among the assigned members, so a copy's Bullet is null.
        Status                  = _original.Status;
        DamageRate              = _original.DamageRate;
        ObjectId                = _original.ObjectId;
        Level                   = _original.Level;
        BurstLevel              = _original.BurstLevel;
        ComboCount              = _original.ComboCount;
        IsBladeBroken           = _original.IsBladeBroken;
        AdditionalDamageBonusRate = _original.AdditionalDamageBonusRate;
        EnchantDamageStream     = _original.EnchantDamageStream;
        MotionMagnification     = _original.MotionMagnification;
        IsDebugFullDamage       = _original.IsDebugFullDamage;

        AdditionalDamageBonusRate   = _original.AdditionalDamageBonusRate;


    }


    /// <summary>
    /// オブジェクトID
    /// </summary>
    public FieldObjectId                       ObjectId                    { get; set; }

    /// <summary>
    /// ダメージ時の定数加算設定
    /// </summary>
    public IEnumerable<IDamageStream>          EnchantDamageStream         { get; set; }

    /// <summary>
    /// 弾種
    /// </summary>
    public Geo.Common.MasterData.IBulletDataMaster  Bullet { get; set; }

    /// <summary>
    /// レベル
    /// </summary>
    public int        Level       { get; set; }
    /// <summary>
    /// バーストレベル
    /// </summary>
    public int        BurstLevel  { get; set; }
    /// <summary>
    /// 所持している武器が破損していれば true
    /// </summary>
    public bool       IsBladeBroken { get; set; }
    /// <summary>
    /// 何回目の通常予約斬りか
    /// </summary>
    public int        ComboCount { get; set; }
    /// <summary>
    /// 攻撃力倍率
    /// </summary>
    public float      DamageRate { get; set; }
    /// <summary>
    /// モーション倍率
    /// </summary>
    public float      MotionMagnification { get; set; }
    /// <summary>
    /// デバッグ用フルダメージモードならば true
    /// </summary>
    public bool       IsDebugFullDamage { get; set; }
    /// <summary>
    /// 追加ダメージの倍率ボーナスがあれば、その値
    /// </summary>
    public float      AdditionalDamageBonusRate { get; set; }

    /// <summary>
    /// 機体レベルから算出された各種情報
    /// </summary>
    public PlayerStatusSet       Status { get; set; }
    /// <summary>
    /// 状態 (常に Empty)
    /// </summary>
    public VolatileCondition Condition
    {
        // A fixed value; the class keeps no condition state.
        get { return VolatileCondition.Empty; }
    }


    #region IAttakerPlayerData メンバー

    public IAttakerPlayerData Clone()
    {
        // Goes through the copy constructor, so the copy holds exactly the members that
        // constructor assigns.
        return new PlayerAttackStatus( this );
    }

    #endregion
}
