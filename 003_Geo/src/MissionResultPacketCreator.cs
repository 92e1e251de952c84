/*
 * Gives an empty MissionResultEvent for each incoming MissionResult event and registers handlers
 * under the WorldEntered connection state. MissionCommManager registers its success and failure
 * handling through it.
 */
using System;
using UnityEngine;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Client.Comm;
using Geo.Common.Packet;

class MissionResultPacketCreator : IEventPacketCreator
{
    public MissionResultPacketCreator()
        :base()
    {
    }

    public PacketBase CreateEventPacket()
    {
       return new MissionResultEvent();
    }

    public static void RegisterEventDelegate(System.Action<MissionResultEvent> _action)
    {
        CommunicationBehaviour.Instance.RegisterEventDelegate<MissionResultEvent>( ConnectionState.WorldEntered, PacketCode.EventCode.MissionResult, _action );
    }
}
