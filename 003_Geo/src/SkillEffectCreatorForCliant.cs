/*
 * Builds client-side abyss factor effects from an effect type and an integer value, using a table
 * of four constructors.
 */
using Geo.Server.MasterData;
using System;
using System.Collections.Generic;

public class SkillEffectCreatorForCliant {
    /// <summary>
    /// Keyed by effect type; each entry passes the value unchanged to the matching effect's
    /// constructor.
    /// </summary>
    private static readonly Dictionary<AbyssFactorEffect.EffectType, Func<int, AbyssFactorEffect>> EffectCraeteTable = new Dictionary<AbyssFactorEffect.EffectType, Func<int, AbyssFactorEffect>>
    {
        {
            AbyssFactorEffect.EffectType.INVINCIBLE_LEVEL,
            (int _e) => new ReduceDamageLevelEffect(_e)
        },
        {
            AbyssFactorEffect.EffectType.CHARGE_USED_OFFSET,
            (int _e) => new ChargedStaminaCostUpEffect(_e)
        },
        {
            AbyssFactorEffect.EffectType.HIT_MELE_HEAL,
            (int _e) => new HealStaminaEffect(_e)
        },
        {
            AbyssFactorEffect.EffectType.USED_OFFSET,
            (int _e) => new ReduceStaminaCostEffect(_e)
        }
    };

    public static AbyssFactorEffect CreateEffect(AbyssFactorEffect.EffectType type, int value)
    {
        // Any type missing from the table yields null, so callers must be ready to skip it.
        if (!SkillEffectCreatorForCliant.EffectCraeteTable.ContainsKey(type))
        {
            return null;
        }
        return SkillEffectCreatorForCliant.EffectCraeteTable[type].Invoke(value);
    }
}
