using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// The common part of the responses that change an arms: the result and the changed arms (grade-up,
    /// repair, attribute enhance, skill select and install answer alike).
    /// </summary>
    public abstract class ArmsItemResBase : ResponsePacketBase
    {
        public enum ResultCode : byte
        {
            Success = 0x00,
            InvalidParameter,
            InventoryFull,
            NotEnoughMaterial,
            UnknownError,
            /// <summary>No answer has been read into the packet.</summary>
            WAIT_RESPONSE,
            SUCCESS = Success,
            UNKNOWN = UnknownError,
        }

        private enum ParameterCode : byte
        {
            Result = 0,
            Item = 1,
            InventoryType = 2,
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
        public ResultCode Result { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.Item, IsOptional = true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Dictionary<byte, object> ItemPacket { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.InventoryType, IsOptional = true)]
        public InventoryType InventoryType { get; set; }

        /// <summary>
        /// The arms after the change; a response without one gives null.
        /// </summary>
        protected ItemPacketParameter changed_item { get { return (ItemPacket == null ? null : new ItemPacketParameter(ItemPacket)); } }

        protected ArmsItemResBase() : base() { }

        protected ArmsItemResBase(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
