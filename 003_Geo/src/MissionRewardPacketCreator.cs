/*
 * Gives an empty MissionRewardRes to be filled from each MissionReward response, and registers
 * response handlers under the WorldEntered connection state. MissionCommManager registers this
 * creator in its Start.
 */
using System;
using UnityEngine;

using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.GameParameter;
using Geo.Client.Comm;

class MissionRewardPacketCreator : IResponsePacketCreator
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MissionRewardPacketCreator()
        : base()
    {
    }

    public PacketBase CreateResponsePacket()
    {
       return new MissionRewardRes();
    }

    public static void RegisterResponseDelegate(System.Action<MissionRewardRes> _action)
    {
        CommunicationBehaviour.Instance.RegisterResponseDelegate<MissionRewardRes>( ConnectionState.WorldEntered, PacketCode.ResponseCode.MissionReward, _action );
    }
}
