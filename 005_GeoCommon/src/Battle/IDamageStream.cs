namespace Geo.Common
{
    /// <summary>
    /// An effect (abyss factor, skill) that changes a hit while it is calculated; each hook is
    /// called for its kind of event.
    /// </summary>
    public interface IDamageStream
    {
        void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target);
        void OnMeleeProjectileAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target);
        void OnBulletAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target);
        void OnDamageEvent(ITargetPlayerData _target);
        void OnMotionEvent(Battle.IDamageStreamMotionEffectable _target);
        void OnStaminaUseEvent(Battle.IStaminaStream _stamina);
    }
}

namespace Geo.Common.Battle
{
    /// <summary>
    /// What a motion event may do to the one who moves.
    /// </summary>
    public interface IDamageStreamMotionEffectable
    {
        void LostHitPoint(int _value);
    }

    /// <summary>
    /// Rates the stamina cost of an action is multiplied by (1 leaves it as it is).
    /// </summary>
    public interface IStaminaStream
    {
        float CommonReduceRate { get; set; }
        float ChargeReduceRate { get; set; }
    }
}
