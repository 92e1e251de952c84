/*
 * Holds the stamina stream and damaged-player status built from one source's abyss factor effects.
 * CalculateAbyssFactor resets both, then passes each effect to both handlers, so results reflect
 * only the latest list. An empty list leaves neutral values, while a null list keeps the previous
 * ones.
 */
using Geo.Common;
using Geo.Common.Battle;
using Geo.Server.MasterData;
using System.Collections.Generic;

public class SkillEffectCalculatorSet {
    public readonly StaminaReduceStream reduceStamina;

    public readonly DamagedPlayerStatus reduceDamage;

    public SkillEffectCalculatorSet()
    {
        this.reduceStamina = new StaminaReduceStream();
        this.reduceDamage = new DamagedPlayerStatus();
    }

    private void reset_parameter()
    {
        this.reduceStamina.InitParameter();
        this.reduceDamage.InitStagger();
    }

    public void CalculateAbyssFactor(IEnumerable<AbyssFactorEffect> _effects)
    {
        if (_effects == null)
        {
            return;
        }
        this.reset_parameter();
        using (IEnumerator<AbyssFactorEffect> enumerator = _effects.GetEnumerator())
            while (enumerator.MoveNext())
            {
                AbyssFactorEffect current = enumerator.Current;
                current.OnStaminaUseEvent(this.reduceStamina);
                current.OnDamageEvent(this.reduceDamage);
            }
    }
}
