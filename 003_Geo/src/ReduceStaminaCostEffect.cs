/*
 * Scales the common stamina multiplier down by the value as a percent; 20 multiplies
 * CommonReduceRate by 0.8, and several effects compound.
 */
using Geo.Common;
using Geo.Common.Battle;
using Geo.Server.MasterData;

public class ReduceStaminaCostEffect : AbyssFactorEffect {
    public ReduceStaminaCostEffect(int value) : base(AbyssFactorEffect.EffectType.USED_OFFSET, value)
    {
    }

    public override void OnStaminaUseEvent(IStaminaStream _stamina)
    {
        float reduce_rate = base.Value * 0.01f;
        _stamina.CommonReduceRate *= 1f - reduce_rate;
    }
}
