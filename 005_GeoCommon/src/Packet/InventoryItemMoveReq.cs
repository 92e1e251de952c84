/*
 * Builds a request to move part of a stack of one item between two inventories, sent under request
 * code InventoryItemMove. The main constructor is private, so callers build a move with
 * FromBagToGarage or FromGarageToBag, or rebuild one from a received dictionary. The amount
 * travels as a byte array made by BitConverter, and the read-only MoveAmount property decodes it
 * back to a ushort.
 */
using System;
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class InventoryItemMoveReq : RequestPacketBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InventoryItemMoveReq() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">元となるパケットインスタンス</param>
        public InventoryItemMoveReq( Dictionary<byte, object> _parameters )  : base( _parameters ) { }

        /// <summary>
        /// This constructor is private, so only the two factory methods can set all four fields at
        /// once.
        /// </summary>
        InventoryItemMoveReq(
            InventoryType _src_inventory
            , InventoryType _dst_inventory
            , long _target_item_unique_id
            , ushort _move_amount
        )
        {
            SrcInventory            = _src_inventory;
            DstInventory            = _dst_inventory;
            TargetItemUniqueID      = _target_item_unique_id;
            // GetBytes on a ushort gives two bytes in the machine's byte order. For example, 300
            // on a little-endian machine gives {0x2C, 0x01}.
            MoveAmountPacket        = BitConverter.GetBytes( _move_amount );
        }

        /// <summary>
        /// バッグ・ガレージ間でのアイテム移動
        /// </summary>
        public static InventoryItemMoveReq FromBagToGarage( long _target_item_unique_id, ushort _move_amount )
        {
            // The source is the bag and the destination is the garage. The cast through byte turns
            // the game-parameter value into this packet's InventoryType.
            return new InventoryItemMoveReq(
                (InventoryType)(byte)Geo.Common.GameParameter.InventoryType.Bag
                , (InventoryType)(byte)Geo.Common.GameParameter.InventoryType.Garage
                , _target_item_unique_id, _move_amount
            );
        }

        /// <summary>
        /// バッグ・ガレージ間でのアイテム移動
        /// </summary>
        public static InventoryItemMoveReq FromGarageToBag( long _target_item_unique_id, ushort _move_amount )
        {
            // Same as above with the direction reversed: garage to bag.
            return new InventoryItemMoveReq( 
                (InventoryType)(byte)Geo.Common.GameParameter.InventoryType.Garage
                , (InventoryType)(byte)Geo.Common.GameParameter.InventoryType.Bag
                , _target_item_unique_id, _move_amount
            );
        }

        #region RequestPacketBase

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Keys 0 to 3 must match GetPacket and the property attributes. Each value must be
            // boxed as the exact type it is cast to here.
            SrcInventory        = (InventoryType)   parameters[(byte)0];
            DstInventory        = (InventoryType)   parameters[(byte)1];
            TargetItemUniqueID  = (long)            parameters[(byte)2];
            MoveAmountPacket    = (byte[])          parameters[(byte)3];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)0]           = SrcInventory;
            _parameters[(byte)1]           = DstInventory;
            _parameters[(byte)2]           = TargetItemUniqueID;
            _parameters[(byte)3]           = MoveAmountPacket;
            return _parameters;
        }

        public override Geo.Common.PacketCode.RequestCode PacketCode { get { return Geo.Common.PacketCode.RequestCode.InventoryItemMove; } }

        #endregion // RequestPacketBase

        #region プロパティ

        /// <summary>
        /// 移動元インベントリタイプ
        /// </summary>
        [PacketParameter( Code = (byte)0 )]
        public InventoryType SrcInventory { get; set; }

        /// <summary>
        /// 移動先インベントリタイプ
        /// </summary>
        [PacketParameter( Code = (byte)1 )]
        public InventoryType DstInventory { get; set; }

        /// <summary>
        /// 対象アイテム固有ID
        /// </summary>
        [PacketParameter( Code = (byte)2 )]
        public long TargetItemUniqueID { get; set; }

        /// <summary>
        /// アイテム移動数
        /// </summary>
        [PacketParameter( Code = (byte)3 )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public byte[] MoveAmountPacket { get; set; }
        /// <summary>
        /// MoveAmount is read-only: to change the amount, set MoveAmountPacket or use a factory.
        /// </summary>
        public ushort MoveAmount { 
            get 
            {
                // A request that never had its amount set decodes as 0 instead of throwing.
                if ( MoveAmountPacket == null ) { return 0; }
                // This reads the first two bytes in machine byte order, so {0x2C, 0x01} becomes
                // 300 on little-endian. An array shorter than two bytes throws ArgumentException.
                return BitConverter.ToUInt16( MoveAmountPacket, 0 ); 
            } 
        }

        #endregion // プロパティ
    }
}
