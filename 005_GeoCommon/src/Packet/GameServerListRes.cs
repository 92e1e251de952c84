/*
 * Sends the master server's list of game server states, holding them as GameServerStatePacket
 * objects in memory and as an array of nested dictionaries on the wire. GetPacket converts each
 * state with its own GetPacket, and SetValue rebuilds each state from its dictionary, keeping
 * order. The list is optional: it is left out of the packet when null and left unchanged when
 * absent from incoming parameters.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Garnorex.Buffers;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class GameServerListRes : PacketContainerBase, IMasterServerPacket
    {
        private enum ParameterCode : byte
        {
            ServerState = 0,
        }

        [PacketParameter(Code = (byte)ParameterCode.ServerState, IsOptional = true)]
        public GameServerStatePacket[] GameServerStates { get; set; }

        [PacketContainerCtor]
        public GameServerListRes() { }

        public GameServerListRes(Dictionary<byte, object> parameters)
            : base(parameters) { }

		/// <summary>
		/// Not an override: it comes from IMasterServerPacket and marks this packet as the
		/// game-server-list command.
		/// </summary>
		public MasterServerCommandType Command
		{
			get { return MasterServerCommandType.GameServerList; }
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
        {
            if (parameters.ContainsKey((byte)ParameterCode.ServerState))
            {
                // The as cast gives null for any value that is not a Dictionary<byte, object>[],
                // so the stored value must have exactly that array type.
                Dictionary<byte, object>[] alist = parameters[(byte)ParameterCode.ServerState] as Dictionary<byte, object>[];
                GameServerStatePacket[] arr = new GameServerStatePacket[alist.Length];
                for (int i = 0; i < alist.Length; i++)
				{
                    arr[i] = new GameServerStatePacket(alist[i]);
                }
                this.GameServerStates = arr;
            }

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parms = new Dictionary<byte, object>();

            // A null list omits the key entirely, while an empty array is sent as an empty
            // dictionary array. Every element must be non-null for GetPacket to be called on it.
            if (this.GameServerStates != null)
            {
                Dictionary<byte, object>[] alist = new Dictionary<byte, object>[this.GameServerStates.Length];
                for (int i = 0; i < this.GameServerStates.Length; i++)
                {
                    alist[i] = this.GameServerStates[i].GetPacket();
                }
                parms[(byte)ParameterCode.ServerState] = alist;
            }

            return parms;
        }
    }
}
