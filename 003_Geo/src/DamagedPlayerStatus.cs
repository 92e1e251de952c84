/*
 * Describes a player as the receiver of enemy damage, mostly through fixed values, and holds a
 * stagger reduction threshold. CalcDamageLevel uses the ranks from DamageLevelUtility to weaken
 * any incoming level whose rank does not exceed the rank of ReduceStagger.
 */
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.GameParameter;



public class DamagedPlayerStatus : ITargetPlayerData, IDamageReceiver
{
    public DamagedPlayerStatus()
    {
        // Starts ReduceStagger at StaLv0 (rank 0). At that threshold only rank-0 levels qualify,
        // and they come back as themselves: StaLv0 stays StaLv0 and PierceAndStaLv1 stays
        // PierceAndStaLv1.
        InitStagger();
    }


    /// <summary>
    /// 怯みダメージのみ軽減します 敵から発生する吹き飛ばし攻撃によって行動が中断されるのを避けるため
    /// </summary>
    public DamageLevel  ReduceStagger   { get; set; }



    #region IDamageReceiver メンバー

    /// <summary>
    /// ダメージ時の定数加算設定
    /// </summary>
    /// <returns>常に null 。プレイヤーに敵の攻撃由来の補正効果は存在しない</returns>
    public IEnumerable<IDamageStream> GetDefenseEffects()
    {
        return null;
    }

    /// <summary>
    /// ダメージ倍率
    /// </summary>
    public float DamageRate { get; set; }

    /// <summary>
    /// 防御時:固定保持
    /// </summary>
    public GuardLevel GuardLevel
    {
        get { return GuardLevel.NoGuard; }
    }

    /// <summary>
    /// 常に null。
    /// </summary>
    public IDefenseBattleStatus DefenseStatus
    {
        get { return null; }
    }

    public DamageLevel DamageLevel { get; private set; }

    /// <summary>
    /// 常に null 。プレイヤー機体に攻撃軽減はない
    /// </summary>
    /// <returns></returns>
    public IEnumerable<IDamageStream> GetMotionDefenseEffects()
    {
        return null;
    }


    /// <summary>
    /// ダメージ判定結果 true = ダメージを受ける false = 受けない
    /// </summary>
    public bool OnAttackCollisionReceive(IBattleDamageCalculator _attacker_parameter)
    {
        // プレイヤーにはスタミナ制度がないので無条件でダメージを受ける
        return true;
    }

    #endregion


    #region ITargetPlayerData メンバー

    /// <summary>
    /// 常に 0。プレイヤーにレベルは存在しない
    /// </summary>
    public int Level { get { return 0; } }

    /// <summary>
    /// 機体ステータス
    /// </summary>
    public PlayerStatusSet Status { get; set; }

    /// <summary>
    /// 状態
    /// </summary>
    public VolatileCondition Condition { get; set; }

    public void InitStagger()
    {
        ReduceStagger = DamageLevel.StaLv0;
    }

    /// <summary>
    /// Example with ReduceStagger = StaLv2 (rank 2): StaLv2 becomes StaLv0, PierceAndStaLv3 (rank
    /// 2) becomes PierceAndStaLv1, and StaLv3 (rank 3) passes through unchanged.
    /// </summary>
    public DamageLevel  CalcDamageLevel( DamageLevel _level )
    {
        int     ante_rank   = DamageLevelUtility.CalcLevelToRank( _level );
        int     post_rank   = DamageLevelUtility.CalcLevelToRank( ReduceStagger );
        if ( ante_rank <= post_rank ) {
            // Uses the enum's numeric order, so any value from PierceAndStaLv1 to PierceAndStaLv5
            // counts as pierce and keeps its pierce flag at the lowest pierce level.
            if ( DamageLevel.PierceAndStaLv1 <= _level && _level <= DamageLevel.PierceAndStaLv5 ) {
                return DamageLevel.PierceAndStaLv1;
            } else {
                return DamageLevel.StaLv0;
            }
        } else {
            return _level;
        }
    }

    #endregion
}
