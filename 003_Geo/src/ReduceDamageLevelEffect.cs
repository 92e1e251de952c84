/*
 * Reads its value as a DamageLevel and stores it in the target's ReduceStagger only when its rank
 * beats the current one, so among several such effects the highest rank wins in any order.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Server.MasterData;

public class ReduceDamageLevelEffect : AbyssFactorEffect {
    public ReduceDamageLevelEffect(int value) : base(AbyssFactorEffect.EffectType.INVINCIBLE_LEVEL, value)
    {
    }

    public override void OnDamageEvent(ITargetPlayerData _target)
    {
        if (_target == null)
        {
            return;
        }
        DamageLevel damageLevel = (DamageLevel)((byte)base.Value);
        int new_rank = DamageLevelUtility.CalcLevelToRank(damageLevel);
        int current_rank = DamageLevelUtility.CalcLevelToRank(_target.ReduceStagger);
        if (new_rank > current_rank)
        {
            _target.ReduceStagger = damageLevel;
        }
    }
}
