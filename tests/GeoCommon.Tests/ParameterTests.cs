/*
 * Checks static parameter data and the ACTIONS and ScriptType enums: branch timing lookups, the
 * action group predicates and arms-mode support, and how many ScriptType values are distinct.
 */
using System.Linq;
using ActionControl;
using Geo.Common.GameParameter;
using Xunit;

public class ParameterTests
{
    [Fact]
    public void OnlyTheBoostHammerChargeHasABranchTiming()
    {
        Assert.Equal(32f / 60f, BranchTimingData.GetBranchTimingAttackSec(ArmsFormCategory.BoostHammer, ACTIONS.ChargeAttack, 0));
        // A lookup with no entry, whether a non-attack action or another arms form, returns 0.
        Assert.Equal(0f, BranchTimingData.GetBranchTimingNonAttackSec(ArmsFormCategory.BoostHammer, ACTIONS.ComboA, 0));
        Assert.Equal(0f, BranchTimingData.GetBranchTimingAttackSec(ArmsFormCategory.LongBlade, ACTIONS.ChargeAttack, 0));
    }

    [Fact]
    public void ComparersSortActionsIntoTheirGroups()
    {
        Assert.True(ACTIONS.ChargeFinish.IsShotAction());
        Assert.False(ACTIONS.ChargeFinish.IsAttackAction());
        Assert.True(ACTIONS.ChargeEat.IsEatingAction() && ACTIONS.ChargeEat.IsChargeAction());
        // An action only one form has is refused in the other; every action suits at least one form.
        Assert.False(ACTIONS.Guard.IsSupportedActionArmsMode(ArmsModeType.Guns));
        Assert.False(ACTIONS.ShotNormal.IsSupportedActionArmsMode(ArmsModeType.Blades));
        // Walks every ACTIONS value, so a newly added action must be supported by the blade form
        // or the gun form.
        foreach (ACTIONS action in System.Enum.GetValues(typeof(ACTIONS)))
        {
            Assert.True(action.IsSupportedActionArmsMode(ArmsModeType.Blades) || action.IsSupportedActionArmsMode(ArmsModeType.Guns));
        }
    }

    [Fact]
    public void LeakAndFatalLeakResistanceDamageAreTwoEffects()
    {
        Assert.NotEqual(ScriptType.FatalLeakResistanceDamage, ScriptType.LeakResistanceDamage);
        // Trap, the alias of SetTrap, is the only member sharing a value.
        Assert.Equal(System.Enum.GetNames(typeof(ScriptType)).Length - 1, System.Enum.GetValues(typeof(ScriptType)).Cast<int>().Distinct().Count());
    }
}
