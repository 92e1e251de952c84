/*
 * Abstract base for party packets: reading Code always throws NotImplementedException, and each
 * subclass must supply a PartyCommandType through Command.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.GameParameter
{
    public abstract class PartyPacketBase : PacketBase
    {
        public PartyPacketBase() : base() { }
        public PartyPacketBase( Dictionary<byte, object> _parameters ) : base( _parameters ) { }
        public override byte Code { get { throw new NotImplementedException(); } }

        public abstract PartyCommandType Command { get; }
    }
}
