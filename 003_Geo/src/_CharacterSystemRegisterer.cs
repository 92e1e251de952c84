/*
 * Supplies creators that each return a new packet object of one response or event type, and a
 * registration routine that hands them to PacketFactory under their response or event codes. Each
 * code is thereby paired with the packet class built for it. The creators hold no fields, so one
 * instance can serve any number of calls.
 */
using System;

using Geo.Client.Comm;
using Geo.Common.Packet;
using Geo.Common.PacketCode;


internal class ChangeOwnMainParameterEventHandler : IEventPacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateEventPacket()
    {
        return new ChangeOwnMainParameterEvent();
    }
}

internal class OwnPlayerStatusPacketCreator : IResponsePacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new OwnPlayerStatusRes();
    }
}

internal class LevelUpAnyoneEventPacketCreator : IEventPacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateEventPacket()
    {
        return new LevelUpAnyoneEvent();
    }
}

/// <summary>
/// Implements both creator interfaces. The response method yields the money data response and the
/// event method yields the money change event, so one object is registered under
/// ResponseCode.MoneyData and EventCode.ChangeMoney.
/// </summary>
internal class MoneyDataPacketCreator : IResponsePacketCreator, IEventPacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new MoneyDataResponse();
    }

    public Garnorex.Photon.Packet.PacketBase CreateEventPacket()
    {
        return new ChangeMoneyEvent();
    }
}

internal class ApplyBaseParameterPacketCreator : IResponsePacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new ApplyBaseParameterRes();
    }
}

internal class MissionReceivePacketCreator : IResponsePacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new MissionReceiveRes();
    }
    /// <summary>
    /// Subscribes a handler for mission receive responses in the world-entered connection state. It
    /// does not register this creator with the factory.
    /// </summary>
    public static void RegisterResponseDelegate(Action<MissionReceiveRes> _action)
    {
        Singleton<CommunicationBehaviour>.Instance.RegisterResponseDelegate<MissionReceiveRes>(ConnectionState.WorldEntered, ResponseCode.MissionReceive, _action); 
    }
}

internal class LearnAbyssFactorCreater : IResponsePacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new LearnAbyssFactorRes();
    }
}

internal class EquipAbyssFactorCreater : IResponsePacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new EquipAbyssFactorRes();
    }
}

/// <summary>
/// Like the money creator, one instance covers both the recovery response and the recovery event,
/// which share the name Recovery in both code sets.
/// </summary>
internal class RecoveryPacketCreator : IResponsePacketCreator, IEventPacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new RecoveryRes();
    }

    public Garnorex.Photon.Packet.PacketBase CreateEventPacket()
    {
        return new RecoveryEvent();
    }
}

internal class GuardSuccessPacketCreator : IEventPacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateEventPacket()
    {
        return new GuardSuccessEvent();
    }
}

internal class GatherPopPacketCreator : IEventPacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateEventPacket()
    {
        return new GatherPopEvent();
    }
}

internal class GatherPacketCreator : IResponsePacketCreator
{
    public Garnorex.Photon.Packet.PacketBase CreateResponsePacket()
    {
        return new GatherItemRes();
    }
}
    

/// <summary>
/// キャラクター系のrpcを登録する
/// </summary>
internal class CharacterSystem
{
    /// <summary>
    /// Pairs each response or event code with its creator. Where a creator implements both
    /// interfaces, the same instance is passed for its response code and its event code.
    /// </summary>
    public static void RegisterPacket()
    {
        PacketFactory.RegisterResponsePacket(ResponseCode.OwnPlayerStatus, new OwnPlayerStatusPacketCreator());
        PacketFactory.RegisterResponsePacket(ResponseCode.ApplyBaseParameter, new ApplyBaseParameterPacketCreator());

        PacketFactory.RegisterEventPacket(EventCode.LevelUpAnyone, new LevelUpAnyoneEventPacketCreator());

        var moneyDataPacketCreator = new MoneyDataPacketCreator();
        PacketFactory.RegisterResponsePacket(ResponseCode.MoneyData, moneyDataPacketCreator);
        PacketFactory.RegisterEventPacket(EventCode.ChangeMoney, moneyDataPacketCreator);
        
        PacketFactory.RegisterResponsePacket(ResponseCode.MissionReceive, new MissionReceivePacketCreator());

        var recoveryPacketCreator = new RecoveryPacketCreator();
        PacketFactory.RegisterEventPacket(EventCode.Recovery, recoveryPacketCreator);
        PacketFactory.RegisterResponsePacket(ResponseCode.Recovery, recoveryPacketCreator);

        PacketFactory.RegisterEventPacket(EventCode.GuardSuccess, new GuardSuccessPacketCreator());

        //採取関連
        PacketFactory.RegisterEventPacket(EventCode.GatherPop, new GatherPopPacketCreator());
        // Gathering uses separate creators: GatherPopPacketCreator for the pop event and
        // GatherPacketCreator for the item response.
        PacketFactory.RegisterResponsePacket(ResponseCode.GatherItem, new GatherPacketCreator());

        //アビスファクター関連
        PacketFactory.RegisterResponsePacket(ResponseCode.LearnAbyssFactor, new LearnAbyssFactorCreater());
        PacketFactory.RegisterResponsePacket(ResponseCode.EquipAbyssFactor, new EquipAbyssFactorCreater());
    }
}
