using System.Collections.Generic;

namespace Geo.Common
{
    /// <summary>
    /// The attacking player as a damage calculator reads it. Calculators work on a Clone.
    /// </summary>
    public interface IAttakerPlayerData
    {
        FieldObjectId ObjectId { get; }
        int Level { get; }
        int BurstLevel { get; }
        int ComboCount { get; }
        bool IsBladeBroken { get; }
        bool IsDebugFullDamage { get; }
        float DamageRate { get; set; }
        float MotionMagnification { get; set; }
        float AdditionalDamageBonusRate { get; set; }
        IEnumerable<IDamageStream> EnchantDamageStream { get; }
        MasterData.IBulletDataMaster Bullet { get; }
        PlayerStatusSet Status { get; }
        VolatileCondition Condition { get; }
        IAttakerPlayerData Clone();
    }

    /// <summary>
    /// What decides whether and how far an enemy breaks.
    /// </summary>
    public interface IBattleEnemyData
    {
        bool CanPartsBreak { get; }
        bool IsPartsBroken { get; }
        bool IsNeverPartsBroken { get; }
        int SpeciesId { get; }
    }

    /// <summary>
    /// The enemy being hit as a damage calculator reads it.
    /// </summary>
    public interface ITargetEnemyData : IBattleEnemyData
    {
        FieldObjectId ObjectId { get; }
        short AngerType { get; }
        int Level { get; }
        int MaxHp { get; }
        int BaseMaxHp { get; }
        float DamageRate { get; set; }
        bool EnableMeleeDamage { get; }
        bool EnableEatingDamage { get; }
        bool EnableBulletDamage { get; }
        bool IsDefenseDown { get; }
        bool IsTumble { get; }
        Enemy.EnemySize Size { get; }
        int GetResistance(EnemyResistanceId _id);
    }

    /// <summary>
    /// Whatever can be hit: its guard, its defence and the effects that work on damage taken.
    /// </summary>
    public interface IDamageReceiver
    {
        float DamageRate { get; set; }
        GameParameter.GuardLevel GuardLevel { get; }
        GameParameter.DamageLevel DamageLevel { get; }
        IDefenseBattleStatus DefenseStatus { get; }
        IEnumerable<IDamageStream> GetDefenseEffects();
        IEnumerable<IDamageStream> GetMotionDefenseEffects();
        bool OnAttackCollisionReceive(IBattleDamageCalculator _attacker_parameter);
    }

    /// <summary>
    /// The player being hit as an enemy's damage calculator reads it.
    /// </summary>
    public interface ITargetPlayerData : IDamageReceiver
    {
        int Level { get; }
        PlayerStatusSet Status { get; }
        VolatileCondition Condition { get; }
        /// <summary>
        /// Damage levels at or below this one are taken without staggering.
        /// </summary>
        GameParameter.DamageLevel ReduceStagger { get; set; }
        GameParameter.DamageLevel CalcDamageLevel(GameParameter.DamageLevel _level);
    }
}
