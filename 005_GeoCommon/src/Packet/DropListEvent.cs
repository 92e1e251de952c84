/*
 * Sends a player id and a list of reward material ids as a two-entry dictionary: the player id
 * under the literal key 0 and the materials under key Materials (182). GetPacket and SetValue use
 * the same two keys, and SetValue requires both.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Geo.Common.Enemy;
using Geo.Common.PacketCode;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
	public class DropListEvent : EventPacketBase
	{
		public override EventCode PacketCode
		{
			get
			{
				return EventCode.DropList;
			}
		}
        private enum ParameterCode: byte
        {
            Materials = 182
        }

        private int playerId;
        [PacketParameter(Code = 0)]
        public int PlayerId
        {
            get
            {
                return this.playerId;
            }

            set
            {
                this.playerId = value;
            }
        }

        private int[] rewardMaterialIds;
        [PacketParameter(Code = (byte)ParameterCode.Materials, IsOptional = false)]
        public int[] RewardMaterialIds
        {
            get
            {
                return this.rewardMaterialIds;
            }

            set
            {
                this.rewardMaterialIds = value;
            }
        }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public DropListEvent()
		{
		}
        public DropListEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
        /// <summary>
        /// Stores the given array itself, not a copy, so later changes to the caller's array show
        /// up in the packet.
        /// </summary>
        public DropListEvent(int _player_id, int[] _a_materials)
        {
            PlayerId = _player_id;
            RewardMaterialIds = _a_materials;
        }
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Key 0 is written as a literal rather than through ParameterCode, so it must be kept
            // in step with GetPacket and with the attribute on PlayerId. A missing key throws
            // here.
            PlayerId = (int)parameters[(byte)0];
            RewardMaterialIds = (int[])parameters[(byte)ParameterCode.Materials];
            return true;
        }

        /// <summary>
        /// Interface implementation for Dictionary type dictionary object
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameter = new Dictionary<byte, object>();
            parameter[(byte)0] = this.PlayerId;
            parameter[(byte)ParameterCode.Materials] = this.RewardMaterialIds;
            return parameter;
        }
    }
}
