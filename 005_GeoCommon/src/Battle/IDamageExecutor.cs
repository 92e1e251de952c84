using System.Collections.Generic;
using Geo.Common.Packet;

namespace Geo.Common
{
    /// <summary>
    /// Applies a calculated damage and gives the events that tell the players about it.
    /// </summary>
    public interface IDamageExecutor
    {
        IEnumerable<EventPacketBase> Execute();
    }

    /// <summary>
    /// Anything that turns one hit into an IDamageExecutor.
    /// </summary>
    public interface IBattleDamageCalculator
    {
        IDamageExecutor Calculate();
    }

    /// <summary>
    /// A calculator for a player hitting an enemy.
    /// </summary>
    public interface IPlayerAttackCalculator : IBattleDamageCalculator
    {
        IAttakerPlayerData Attaker { get; }
        ITargetEnemyData Target { get; }
        bool IsCritical { get; }
        EfficiencyType DamageEfficiencyType { get; }
    }

    /// <summary>
    /// A calculator for an enemy hitting a player.
    /// </summary>
    public interface IEnemyAttackCalculator : IBattleDamageCalculator
    {
        void ResetTarget(ITargetPlayerData _target);
    }

    /// <summary>
    /// One damage kind of a melee hit (one element), computed from attacker and target.
    /// </summary>
    public interface IPlayerMeleeAttackDamage
    {
        float Calculate(IAttakerPlayerData _attaker, ITargetEnemyData _target);
    }

    /// <summary>
    /// One damage kind of a bullet hit, computed from attacker, target and the bullet's master.
    /// </summary>
    public interface IPlayerProjectileBulletDamage
    {
        float Calculate(IAttakerPlayerData _attaker, ITargetEnemyData _target, MasterData.IPlayerProjectileDataMaster _master);
    }
}
