/*
 * Defines the request and the response for moving stored items, each serialized as a byte-keyed
 * dictionary. The request picks a transfer mode and may carry arrays of store item ids, amounts or
 * history ids; its constructors choose the mode from which arrays they are given. The response
 * carries a result code and, on success, arrays of store ids, master ids and amounts. In both
 * types an array key is written only when the array is non-null and read only when the key is
 * present, so null and absent mean the same thing on either side.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class TransferStoreItemReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            TransferMode = 0,
            ItemStoreIds = 1,
            Amounts = 2,
            HistoryIds = 3,
        }

        /// <summary>
        /// The array constructor chooses SpecifiedItem when amounts are given and SpecifiedItemAll
        /// when they are not. BoxItemAll is set by the parameterless constructor, which fills no
        /// arrays.
        /// </summary>
        public enum TransferModeType : byte
        {
            SpecifiedItem = 0,

            SpecifiedItemAll = 1,

            BoxItemAll = 2,
        }

        public override bool SetValue(Dictionary<Byte, Object> parameters)
        {
            // TransferMode is the only required key, and a request without it throws
            // KeyNotFoundException.
            TransferMode = (TransferModeType)parameters[(byte)ParameterCode.TransferMode];
            if (parameters.ContainsKey((byte)ParameterCode.ItemStoreIds))
            {
                StoreItemIds = (int[])parameters[(byte)ParameterCode.ItemStoreIds];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Amounts))
            {
                Amounts = (int[])parameters[(byte)ParameterCode.Amounts];
            }
            if (parameters.ContainsKey((byte)ParameterCode.HistoryIds))
            {
                HistoryIds = (int[])parameters[(byte)ParameterCode.HistoryIds];
            }

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.TransferMode] = TransferMode;
            // Null arrays are left out rather than written as null, and SetValue then leaves them
            // null on the other side.
            if (StoreItemIds != null)
            {
                parameters[(byte)ParameterCode.ItemStoreIds] = StoreItemIds;
            }
            if (Amounts != null)
            {
                parameters[(byte)ParameterCode.Amounts] = Amounts;
            }
            if (HistoryIds != null)
            {
                parameters[(byte)ParameterCode.HistoryIds] = HistoryIds;
            }

            return parameters;
        }

        public override Geo.Common.PacketCode.RequestCode PacketCode
        {
            get { return Geo.Common.PacketCode.RequestCode.TransferStoreItem; }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.TransferMode, IsOptional = false)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public TransferModeType TransferMode { set; get; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemStoreIds, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public int[] StoreItemIds { set; get; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Amounts, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public int[] Amounts { set; get; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.HistoryIds, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public int[] HistoryIds { set; get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TransferStoreItemReq()
            : base()
        {
            // An instance built this way has mode BoxItemAll and no arrays, so only key 0 is sent.
            TransferMode = TransferModeType.BoxItemAll;
        }

        /// <summary>
        /// Wraps each given value in a one-element array and defers to the array constructor. For
        /// example, (5, amount: 3) gives StoreItemIds {5}, Amounts {3} and mode SpecifiedItem,
        /// while (5) gives mode SpecifiedItemAll with both other arrays null.
        /// </summary>
        public TransferStoreItemReq(int storeItemId, int? historyStoreBoxId = null, int? amount = null)
            : this(new int[] { storeItemId }, historyStoreBoxId.HasValue ? new int[] { historyStoreBoxId.Value } : null, amount.HasValue ? new int[] { amount.Value } : null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TransferStoreItemReq(int[] storeItemIds, int[] historyIds, int[] amounts)
        {
            // History ids and amounts are exclusive, so passing both throws ArgumentException
            // before any property is set.
            if ((historyIds != null) && (amounts != null))
                throw new System.ArgumentException("ヒストリIDと個数は同時に指定できません");

            // The mode follows from the amounts alone. The unused array is set to null, so history
            // ids and amounts never travel together.
            if (amounts != null)
            {
                TransferMode = TransferModeType.SpecifiedItem;
                StoreItemIds = storeItemIds;
                HistoryIds = null;
                Amounts = amounts;
            }
            else
            {
                // Without amounts, the history ids may be present or null. storeItemIds is stored
                // as given, even when it is null.
                TransferMode = TransferModeType.SpecifiedItemAll;
                StoreItemIds = storeItemIds;
                HistoryIds = historyIds;
                Amounts = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public TransferStoreItemReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }

    [PacketAutoSerialize]
    public class TransferStoreItemRes : ResponsePacketBase
    {
        private enum ParameterCode : byte
        {
            Result = 0,
            ItemStoreIds = 1,
            ItemMasterids = 2,
            Amounts = 3,
        }
        /// <summary>
        /// Values follow declaration order from 0, so Success is 0 and UnknownError is 5. Inserting
        /// a member shifts every code after it on the wire.
        /// </summary>
        public enum ResultCode : byte
        {
            Success = 0,             //操作に成功した。
            FullGarage,              //／保管スペースが満杯
            NoSuchItem,              //対象アイテムがない
            LessAmountItem,          //個数が指定数より少ない
            BadStoreRequest,         //不正な保管リクエスト
            UnknownError,            //不明なエラー
        }

        override public bool SetValue(Dictionary<byte, object> parameters)
        {
            // Result is required. The three arrays are optional and stay null when absent, as in a
            // response built from a result code alone.
            Result = (ResultCode)parameters[(byte)ParameterCode.Result];

            if (parameters.ContainsKey((byte)ParameterCode.ItemStoreIds))
            {
                // Store ids come back as long[], while the request sends them as int[], so the two
                // arrays are different types.
                ItemStoreIds = (long[])parameters[(byte)ParameterCode.ItemStoreIds];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ItemMasterids))
            {
                ItemMasterIds = (int[])parameters[(byte)ParameterCode.ItemMasterids];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Amounts))
            {
                Amounts = (int[])parameters[(byte)ParameterCode.Amounts];
            }

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.Result] = Result;

            if (ItemStoreIds != null)
            {
                parameters[(byte)ParameterCode.ItemStoreIds] = ItemStoreIds;
            }
            if (ItemMasterIds != null)
            {
                parameters[(byte)ParameterCode.ItemMasterids] = ItemMasterIds;
            }
            if (Amounts != null)
            {
                parameters[(byte)ParameterCode.Amounts] = Amounts;
            }

            return parameters;
        }

        public override Geo.Common.PacketCode.ResponseCode PacketCode
        {
            get { return Geo.Common.PacketCode.ResponseCode.TransferStoreItem; }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public ResultCode Result { set; get; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemStoreIds, IsOptional = true)]
        public long[] ItemStoreIds { set; get; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemMasterids, IsOptional = true)]
        public int[] ItemMasterIds { set; get; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Amounts, IsOptional = true)]
        public int[] Amounts { set; get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public TransferStoreItemRes()
            : base()
        {
        }

        /// <summary>
        /// Builds a response with only a result code and leaves all arrays null, so only key 0 is
        /// sent.
        /// </summary>
        public TransferStoreItemRes(ResultCode result)
            : base()
        {
            Result = result;
        }

        /// <summary>
        /// Always sets the result to Success. The three arrays are stored as given, and GetPacket
        /// omits any that are null.
        /// </summary>
        public TransferStoreItemRes(long[] itemStoreIds, int[] itemMasterIds, int[] amounts)
        {
            Result = ResultCode.Success;
            ItemStoreIds = itemStoreIds;
            ItemMasterIds = itemMasterIds;
            Amounts = amounts;
        }

        public TransferStoreItemRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }

}
