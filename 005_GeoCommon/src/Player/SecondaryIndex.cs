/*
 * Lists the secondary parameters with sequential values, from None at 0 to Max at 44. Max
 * therefore equals the number of entries before it, None included. Inserting a member anywhere
 * shifts every value after it, Max too.
 */
namespace Geo.Common.Player
{
    /// <summary>
    /// 能力確認画面属性表示2次パラメータ列挙
    /// </summary>
    public enum SecondaryIndex : int
    {
        None = 0,

        /// <summary>
        /// Strength through Lucky take 1 to 6, as in PrimaryIndex, so casting a primary value
        /// through int gives the secondary member of the same name; PrimaryIndex.Max, 7, lands on
        /// MaxHp instead.
        /// </summary>
        Strength,
        Blood,
        Skill,
        Physical,
        Speed,
        Lucky,

        /// <summary>
        /// MaxHp starts the derived values at 7, right after Lucky at 6.
        /// </summary>
        MaxHp,
        MaxOracle,
        MaxStamina,

        ApproachAttackPower,
        GunAttackPower,
        PredationPower,

        TraverseSpeed,
        CriticalRate,
        VenomResistance,
        JammingResistance,
        StanResistance,
        LeakResistance,

        HpRecovery,
        OracleRecovery,
        StaminaRecovery,
        BurstTime,
        DropRateAdvantage,
        StepLength,
        AvoidTime,
        
        ExpMagnification,
        ReactionReduction,
        DisadvantageReduction,

        CutoffPower,
        PenetrationPower,
        SmashPower,
        FirePower,
        IcePower,
        ThunderPower,
        GodPower,
        VenomPower,
        HoldPower,
        SealgodPower,
        BasicDefence,

        FireResistance,
        IceResistance,
        ThunderResistance,
        GodResistance,

        Max
    }
}
