/*
 * On a melee blade hit, adds this effect's value to the attacker's AttackHitHealStamina in its
 * BATTLE_GEAR category; a null attacker is ignored and nothing else is changed.
 */
using Geo.Common;
using Geo.Common.Battle;
using Geo.Server.MasterData;

public class HealStaminaEffect : AbyssFactorEffect {
    public HealStaminaEffect(int value) : base(AbyssFactorEffect.EffectType.HIT_MELE_HEAL, value)
    {
    }

    public override void OnMeleeBladeAttackEvent(IAttakerPlayerData _attaker, ITargetEnemyData _target)
    {
        if (_attaker == null)
        {
            return;
        }
        IntParameter attackHitHealStamina = _attaker.Status.Secondary.AttackHitHealStamina;
        attackHitHealStamina[StatusCategory.BATTLE_GEAR] += base.Value;
    }
}
