/*
 * Applies precalculated abyss factor effects to a player's stamina costs and incoming damage
 * levels. Two calculator sets are kept, one for AbyssGear and one for AbyssDrive.
 * PreCalculateAbyssFactor refills one of them from an effect list. ReduceStamina and
 * ReduceDamageLevel run the gear set first, and pass its result through the drive set only while
 * the action controller reports an active abyss drive. SetReferences must run before either
 * reduction does anything, since until then inputs come back unchanged.
 */
using ActionControl;
using Geo.Common;
using Geo.Common.Battle;
using Geo.Common.GameParameter;
using Geo.Server.MasterData;
using System.Collections.Generic;

public class PlayerSkillEffectController : IPlayerOperationUnit, IPlayerSkillEffectController {
    /// <summary>
    /// Compares skill effect types by equality and hashes them by their underlying integer value.
    /// </summary>
    public class SkillEffectTypeComparer : IEqualityComparer<SkillEffectType> {
        public bool Equals(SkillEffectType _a, SkillEffectType _b)
        {
            return _a == _b;
        }

        public int GetHashCode(SkillEffectType _type)
        {
            return (int)_type;
        }
    }

    private readonly PlayerController player_controller;

    private IActCtrlsManager act_ctrl_manager;

    private Dictionary<SkillEffectType, SkillEffectCalculatorSet> dic_skilleffect;

    public OperationUnitType OperationUnitType
    {
        get
        {
            return OperationUnitType.SkillEffectController;
        }
    }

    public bool IsPublic
    {
        get
        {
            return true;
        }
    }

    public PlayerSkillEffectController(PlayerController _player_controller)
    {
        // Both keys are added here, so the indexers in ReduceStamina and ReduceDamageLevel always
        // find their set.
        Dictionary<SkillEffectType, SkillEffectCalculatorSet> dictionary = new Dictionary<SkillEffectType, SkillEffectCalculatorSet>(new PlayerSkillEffectController.SkillEffectTypeComparer());
        dictionary.Add(SkillEffectType.AbyssDrive, new SkillEffectCalculatorSet());
        dictionary.Add(SkillEffectType.AbyssGear, new SkillEffectCalculatorSet());
        this.dic_skilleffect = dictionary;
        this.player_controller = _player_controller;
    }

    public void SetReferences()
    {
        this.act_ctrl_manager = this.player_controller.GetOperationUnit<IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
    }

    /// <summary>
    /// Types other than AbyssDrive and AbyssGear are ignored without error.
    /// </summary>
    public void PreCalculateAbyssFactor(SkillEffectType _type, IEnumerable<AbyssFactorEffect> _effects)
    {
        if (!this.dic_skilleffect.TryGetValue(_type, out var value))
        {
            return;
        }
        value.CalculateAbyssFactor(_effects);
    }

    public int ReduceStamina(StaminaReduceType _type, int _use_stamina)
    {
        if (this.act_ctrl_manager == null)
        {
            return _use_stamina;
        }
        // Gear and drive stack multiplicatively: with a gear common rate of 0.8 and a drive rate
        // of 0.5, a cost of 100 becomes 80 and then 40.
        int reduced_stamina = this.dic_skilleffect[SkillEffectType.AbyssGear].reduceStamina.CalcReduce(_type, _use_stamina);
        if (this.act_ctrl_manager.IsCurrentAbyssDrive())
        {
            reduced_stamina = this.dic_skilleffect[SkillEffectType.AbyssDrive].reduceStamina.CalcReduce(_type, reduced_stamina);
        }
        return reduced_stamina;
    }

    public DamageLevel ReduceDamageLevel(DamageLevel _base)
    {
        // SYSTEM_MAX bypasses every reduction, even before references are set.
        if (_base == DamageLevel.SYSTEM_MAX)
        {
            return DamageLevel.SYSTEM_MAX;
        }
        if (this.act_ctrl_manager == null)
        {
            return _base;
        }
        DamageLevel damageLevel = this.dic_skilleffect[SkillEffectType.AbyssGear].reduceDamage.CalcDamageLevel(_base);
        if (this.act_ctrl_manager.IsCurrentAbyssDrive())
        {
            damageLevel = this.dic_skilleffect[SkillEffectType.AbyssDrive].reduceDamage.CalcDamageLevel(damageLevel);
        }
        return damageLevel;
    }
}
