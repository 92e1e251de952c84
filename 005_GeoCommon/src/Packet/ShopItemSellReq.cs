/*
 * Carries a request to sell one stack of items to a shop: the item's 64-bit unique ID, the count
 * and the inventory it comes from. The count travels as a two-byte array under key 1 and is read
 * back through the Amount property. The ID and the inventory go under keys 0 and 2. GetPacket and
 * SetValue use the same three keys, so a dictionary built by one side is restored by the other.
 */
using System;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// PacketAutoSerialize
    /// </summary>
    [PacketAutoSerialize]
    public class ShopItemSellReq : RequestPacketBase
    {
        override public bool SetValue(Dictionary<byte, object> parameters)
        {
            // All three keys are required. A missing one throws KeyNotFoundException, and a stored
            // value of another boxed type throws InvalidCastException.
            TargetItemUniqueID = (Int64)parameters[(byte)0];
            AmountPacket = (Byte[])parameters[(byte)1];
            InventoryType = (InventoryType)parameters[(byte)2];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)0] = TargetItemUniqueID;
            parameters[(byte)1] = AmountPacket;
            parameters[(byte)2] = InventoryType;

            return parameters;
        }

        public override RequestCode PacketCode
        {
            get { return RequestCode.ShopItemSell; }
        }

        /// <summary>
        /// object_id :
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (Byte)0)]
        public Int64 TargetItemUniqueID { get; set; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Garnorex.Photon.Packet.PacketParameter(Code = (Byte)1)]
        public byte[] AmountPacket { get; set; }
        /// <summary>
        /// 個数 :
        /// </summary>
        public UInt16 Amount
        {
            get
            {
                // The parameterless constructor leaves AmountPacket null, so the count then reads
                // as 0 instead of throwing.
                if (AmountPacket == null )
                {
                    return 0;
                }
                // Reads the first two bytes in the platform's byte order, the same order
                // BitConverter.GetBytes uses in the constructor. For example, 300 on a
                // little-endian machine is stored as {44, 1} and read back as 44 + 1*256 = 300. An
                // array shorter than two bytes throws.
                return BitConverter.ToUInt16(AmountPacket, 0);
            }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (Byte)2)]
        public InventoryType InventoryType { get; set; }

        /// <summary>
        /// / Constructor.
        /// </summary>
        public ShopItemSellReq()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShopItemSellReq(Int64 _target_item_uid, UInt16 _amount, InventoryType _src_inventory_type)
        {
            this.TargetItemUniqueID = _target_item_uid;

            // GetBytes of a UInt16 always yields exactly two bytes, which is what Amount reads.
            this.AmountPacket = BitConverter.GetBytes(_amount);
            this.InventoryType = _src_inventory_type;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShopItemSellReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
