/*
 * Reply to an inventory item move. It echoes the source and destination inventory, the item's
 * unique id and the moved amount, and adds the result. The amount is kept as raw bytes in
 * MoveAmountPacket and decoded on demand by MoveAmount. The request-based constructor copies every
 * field except Result from the matching request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;

using Geo.Common.GameParameter;


namespace Geo.Common.Packet
{
    /// <summary>
    /// アイテム移動要求（レスポンス用パケットクラス）
    /// </summary>
    [PacketAutoSerialize]
    public class InventoryItemMoveRes : PacketBase
    {
        /// <summary>
        /// Keys follow declaration order, from SrcInventory at 0 through Result at 4.
        /// </summary>
        private enum ParameterCode : byte
        {
            SrcInventory,
            DstInventory,
            TargetItemUniqueID,
            MoveAmount,
            Result,
        }

        [PacketParameter(Code = (byte)ParameterCode.SrcInventory)]
        public InventoryType SrcInventory { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.DstInventory)]
        public InventoryType DstInventory { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.TargetItemUniqueID)]
        public long TargetItemUniqueID { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.MoveAmount)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] MoveAmountPacket { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.Result)]
        public RequestResult Result { get; set; }


        
        /// <summary>
        /// All five keys must be present. Each is read by indexer, which throws
        /// KeyNotFoundException when one is missing.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.SrcInventory = (InventoryType)parameters[(byte)ParameterCode.SrcInventory];
            this.DstInventory = (InventoryType)parameters[(byte)ParameterCode.DstInventory];
            this.TargetItemUniqueID = (long)parameters[(byte)ParameterCode.TargetItemUniqueID];
            this.MoveAmountPacket = (byte[])parameters[(byte)ParameterCode.MoveAmount];
            this.Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameter = new Dictionary<byte, object>();
            parameter[(byte)ParameterCode.SrcInventory] = this.SrcInventory;
            parameter[(byte)ParameterCode.DstInventory] = this.DstInventory;
            parameter[(byte)ParameterCode.TargetItemUniqueID] = this.TargetItemUniqueID;
            // The byte array is written as-is, including null when no amount was set.
            parameter[(byte)ParameterCode.MoveAmount] = this.MoveAmountPacket;
            parameter[(byte)ParameterCode.Result] = this.Result;
            return parameter;
        }

        public override byte Code
        {
            get { return 25; }
        }

        /// <summary>
        /// Reads the first two bytes of MoveAmountPacket as a ushort in machine byte order. For
        /// example, {0x0A, 0x00} gives 10 on a little-endian machine, and a null array gives 0.
        /// </summary>
        public ushort MoveAmount
        {
            get
            {
                if (MoveAmountPacket == null)
                {
                    return 0;
                }
                return BitConverter.ToUInt16(MoveAmountPacket, 0);
            }
        }

        #region public

        public InventoryItemMoveRes()
        {
        }

        public InventoryItemMoveRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Copies the array reference from the request, so the reply and the request share one byte
        /// array.
        /// </summary>
        public InventoryItemMoveRes(RequestResult _result, InventoryItemMoveReq _req)
        {
            this.Result = _result;
            this.SrcInventory = _req.SrcInventory;
            this.DstInventory = _req.DstInventory;
            this.TargetItemUniqueID = _req.TargetItemUniqueID;
            this.MoveAmountPacket = _req.MoveAmountPacket;
        }

        #endregion

    }
}
