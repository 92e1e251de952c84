/*
 * Asks for one inventory's contents with a single required byte under key 0; BagListReq builds on
 * it by presetting the bag type.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// インベントリ一覧リクエスト: 一つのインベントリ（GameParameter.InventoryType、キー 0 に byte で送る）の
    /// アイテムを求める。
    /// </summary>
    [PacketAutoSerialize]
    public class InventoryListReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            InventoryType = 0,
        }

        public override RequestCode PacketCode { get { return RequestCode.InventoryList; } }

        /// <summary>
        /// A byte rather than the enum, so callers cast an InventoryType value down, as BagListReq
        /// does.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.InventoryType, IsOptional = false)]
        public byte InventoryType { get; set; }

        public InventoryListReq() : base() { }

        public InventoryListReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
