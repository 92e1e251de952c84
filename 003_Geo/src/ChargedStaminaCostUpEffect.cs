/*
 * Scales the charge stamina multiplier up by this effect's value as a percent, so a value of 25
 * multiplies ChargeReduceRate by 1.25.
 */
using Geo.Common;
using Geo.Common.Battle;
using Geo.Server.MasterData;

public class ChargedStaminaCostUpEffect : AbyssFactorEffect {
    public ChargedStaminaCostUpEffect(int value) : base(AbyssFactorEffect.EffectType.CHARGE_USED_OFFSET, value)
    {
    }

    public override void OnStaminaUseEvent(IStaminaStream _stamina)
    {
        float rate_up = base.Value * 0.01f;
        _stamina.ChargeReduceRate *= 1f + rate_up;
    }
}
