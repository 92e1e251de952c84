using ActionControl;
using Geo.Common.Packet;
using Xunit;

public class ActionTests
{
    // The client's names for an action are the action the tables and comparers name: they answer
    // the comparers, and every action travels through the packet byte and reads back the same.
    [Fact]
    public void ClientNamesAnswerTheComparersAndTravelInThePacketByte()
    {
        Assert.True(ACTIONS.GUARD.IsGuardAction() && ACTIONS.AERIAL_GUARD.IsGuardAction());
        Assert.True(ACTIONS.CHARGE_ATTACK.IsChargeAction());
        Assert.True(ACTIONS.COMBO_EAT.IsEatingAction() && ACTIONS.COMBO_EAT.IsComboEatAction());
        Assert.True(ACTIONS.SHOT_NORMAL.IsShotAction() && ACTIONS.PassShot.IsShotAction());
        Assert.True(ACTIONS.STEP_AVOIDANCE.IsAvoidanceAction() && ACTIONS.DODGE_AIM.IsAvoidanceAction());
        Assert.False(ACTIONS.COMBO_ATTACK.IsShotAction());

        foreach (ACTIONS action in System.Enum.GetValues(typeof(ACTIONS)))
        {
            var sent = new MotionEvent { ActionType = action };
            Assert.Equal(action, new MotionEvent(sent.GetPacket()).ActionType);
        }
    }
}
