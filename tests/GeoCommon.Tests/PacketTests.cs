/*
 * Checks that packets survive their dictionary table form. A request is rebuilt from its own
 * GetPacket output, a packet with null skills is parsed, and ReceivePacketFactory turns a
 * ResponseCode plus a table into the matching response class. The factory returns null for a code
 * it does not know, but for a known code it passes a table that lacks keys on to the response
 * class, which throws KeyNotFoundException.
 */
using System.Collections.Generic;
using Geo.Common.Packet;
using Geo.Common.Packet.LeaderSkill;
using Geo.Common.Packet.LeaderSkill.Response;
using Geo.Common.PacketCode;
using Xunit;

public class PacketTests
{
    [Fact]
    public void RequestGoesToItsTableAndBack()
    {
        // The id is larger than any int, so it checks that the full 64-bit value comes back.
        var table = new ArmsDismantleReq(1234567890123L).GetPacket();
        var read = new ArmsDismantleReq(table);
        Assert.True(read.IsValid);
        Assert.Equal(1234567890123L, read.TargetItemUniqueId);
        Assert.Equal((byte)RequestCode.ArmsDismantle, read.Code);
    }

    [Fact]
    public void ArmsPacketWithoutSkillsIsParsed()
    {
        // The default constructor's packet leaves out the null skills.
        var read = new EquipArmsPacket(new EquipArmsPacket { ItemMasterId = 5 }.GetPacket());
        Assert.Equal(5, read.ItemMasterId);
        // The parsed packet yields an empty skill list, not null.
        Assert.Empty(read.ArmsSkills);
    }

    [Fact]
    public void FactoryBuildsTheResponseClassOfTheCode()
    {
        // Ids and amounts are parallel arrays, so entry 1 pairs id 20 with amount 1.
        var table = ArmsDismantleRes.CreateSuccessPacket(new[] { 10, 20 }, new[] { 3, 1 }).GetPacket();
        var res = Assert.IsType<ArmsDismantleRes>(ReceivePacketFactory.CreateResponse(ResponseCode.ArmsDismantle, table));
        Assert.Equal(ArmsDismantleRes.ResultCode.Success, res.Result);
        Assert.Equal(20, res.GetDismantleItems[1].ItemMasterId);
        Assert.Equal(1, res.GetDismantleItems[1].Amount);
    }

    [Fact]
    public void FactoryPassesAnInvalidTableOnAndKnowsNoOtherCode()
    {
        Assert.Throws<KeyNotFoundException>(() => ReceivePacketFactory.CreateResponse(ResponseCode.MissionList, new Dictionary<byte, object>()));
        // 250 matches no handled code, so the result is null rather than an exception.
        Assert.Null(ReceivePacketFactory.CreateResponse((ResponseCode)250, new Dictionary<byte, object>()));
    }

    [Fact]
    public void SetupLeaderSkillReplyReachesTheClientAsASetup()
    {
        var table = new LeaderSkillRes(new SetupLeaderSkillRes(SetupLeaderSkillRes.ResultCode.Success)).GetPacket();
        var res = Assert.IsType<LeaderSkillRes>(ReceivePacketFactory.CreateResponse(ResponseCode.LeaderSkill, table));
        Assert.Equal(LeaderSkillCommandType.Setup, res.Command);
    }
}
