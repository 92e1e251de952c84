using ActionControl;
using Geo.Common.GameParameter;
using Xunit;

public class ParameterTests
{
    [Fact]
    public void OnlyTheBoostHammerChargeHasABranchTiming()
    {
        Assert.Equal(32f / 60f, BranchTimingData.GetBranchTimingAttackSec(ArmsFormCategory.BoostHammer, ACTIONS.ChargeAttack, 0));
        Assert.Equal(0f, BranchTimingData.GetBranchTimingNonAttackSec(ArmsFormCategory.BoostHammer, ACTIONS.ComboA, 0));
        Assert.Equal(0f, BranchTimingData.GetBranchTimingAttackSec(ArmsFormCategory.LongBlade, ACTIONS.ChargeAttack, 0));
    }

    [Fact]
    public void ComparersSortActionsIntoTheirGroups()
    {
        Assert.True(ACTIONS.ChargeFinish.IsShotAction());
        Assert.False(ACTIONS.ChargeFinish.IsAttackAction());
        Assert.True(ACTIONS.ChargeEat.IsEatingAction() && ACTIONS.ChargeEat.IsChargeAction());
        Assert.False(ACTIONS.Max.IsGuardAction());
        Assert.Equal(ACTIONS.Max, ACTIONS.MAX);
    }
}
