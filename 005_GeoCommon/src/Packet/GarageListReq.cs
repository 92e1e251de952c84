/*
 * Builds the garage-list request by reusing the inventory-list request and fixing its inventory
 * type to the garage in the parameterless constructor. SetValue and GetPacket both use key 0 for
 * the single InventoryType byte, so a dictionary made by GetPacket can be read back by SetValue.
 */
using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    /// <summary>
    /// ガレージリスト要求
    /// </summary>
	[PacketAutoSerialize]
    public class GarageListReq : InventoryListReq
    {
        /// <summary>
        /// パケットより値を一通り格納。
        /// </summary>
        /// <param name="parameters">パケット</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Unboxing with (byte) needs key 0 to hold a boxed byte. A missing key throws
            // KeyNotFoundException, and any other boxed type throws InvalidCastException.
            InventoryType = (byte)parameters[(byte)0];
            return true;
        }

        /// <summary>
        /// 送信パケットの取得
        /// </summary>
        /// <returns>送信パケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // Key 0 here must match the key that SetValue reads.
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)0] = InventoryType;
            return _parameters;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GarageListReq() { InventoryType = (byte)Geo.Common.GameParameter.InventoryType.Garage; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">元となるパケットインスタンス</param>
        public GarageListReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }	
}
