/*
 * Gives an empty MissionRestTimeEvent for each incoming MissionRestTime event and registers
 * handlers under the WorldEntered connection state. MissionCommManager registers its remaining
 * time update through it.
 */
using System;
using UnityEngine;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Client.Comm;
using Geo.Common.Packet;

class MissionRestTimePacketCreator : IEventPacketCreator
{
    public MissionRestTimePacketCreator()
        :base()
    {
    }

    public PacketBase CreateEventPacket()
    {
       return new MissionRestTimeEvent();
    }

    public static void RegisterEventDelegate(System.Action<MissionRestTimeEvent> _action)
    {
        CommunicationBehaviour.Instance.RegisterEventDelegate<MissionRestTimeEvent>( ConnectionState.WorldEntered, PacketCode.EventCode.MissionRestTime, _action );
    }
}
