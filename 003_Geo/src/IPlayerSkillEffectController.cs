/*
 * Applies skill effects: precomputes abyss factors per skill effect type and returns reduced
 * stamina use and damage level from base values.
 */
using Geo.Common.GameParameter;
using Geo.Server.MasterData;
using System.Collections.Generic;

internal interface IPlayerSkillEffectController : IPlayerOperationUnit {
    void PreCalculateAbyssFactor(SkillEffectType _type, IEnumerable<AbyssFactorEffect> _effects);
    int ReduceStamina(StaminaReduceType _type, int _use_stamina);
    DamageLevel ReduceDamageLevel(DamageLevel _base);
}
