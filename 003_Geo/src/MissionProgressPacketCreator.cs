/*
 * Gives the packet layer an empty MissionProgressRes to decode each MissionProgress response into,
 * and lets callers register a handler for that response under the WorldEntered connection state.
 */
using System;
using UnityEngine;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;
using Geo.Client.Comm;

class MissionProgressPacketCreator : IResponsePacketCreator
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MissionProgressPacketCreator()
        : base()
    {
    }

    public PacketBase CreateResponsePacket()
    {
       return new MissionProgressRes();
    }

    public static void RegisterResponseDelegate(System.Action<MissionProgressRes> _action)
    {
        CommunicationBehaviour.Instance.RegisterResponseDelegate<MissionProgressRes>( ConnectionState.WorldEntered, PacketCode.ResponseCode.MissionProgress, _action );
    }
}
