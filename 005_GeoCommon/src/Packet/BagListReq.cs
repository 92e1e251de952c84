/*
 * Inventory list request fixed to the bag: the parameterless constructor stores InventoryType.Bag
 * as a byte, while the table constructor leaves the type to the received table.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 手持ち一覧リクエスト: 手持ちのインベントリ一覧の要求。
	/// </summary>
	[PacketAutoSerialize]
    public class BagListReq : InventoryListReq
    {
        public BagListReq() { InventoryType = (byte)Geo.Common.GameParameter.InventoryType.Bag; }

        public BagListReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
