/*
 * Carries a request to dispose of one item, named by its unique ID and the inventory it sits in,
 * as a dictionary keyed by byte parameter codes. GetPacket writes both properties under their
 * codes, SetValue reads them back with the same codes, and PacketCode tags the message as
 * RequestCode.DisposeItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Garnorex.Photon.Packet;

using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// アイテムを破棄するリクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class DisposeItemReq : RequestPacketBase
    {
        /// <summary>
        /// Both keys are required, since a missing key makes the dictionary indexer throw
        /// KeyNotFoundException. Each unboxing cast needs the boxed value to be exactly long or
        /// InventoryType, so an ID boxed as int would throw InvalidCastException. The method
        /// returns true whenever it does not throw.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.ItemUniqueID = (long)parameters[(byte)ParameterCode.ItemUidParameter];
            this.InventoryType = (InventoryType)parameters[(byte)ParameterCode.SourceInventoryTypeParameter];
            return true;
        }

        /// <summary>
        /// A new dictionary is built on every call, so changing the result does not change this
        /// request.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.ItemUidParameter] = this.ItemUniqueID;
            packet[(byte)ParameterCode.SourceInventoryTypeParameter] = this.InventoryType;

            return packet;
        }

        /// <summary>
        /// Codes follow declaration order: ItemUidParameter is 0, DisposeAmountParameter is 1 and
        /// SourceInventoryTypeParameter is 2. The obsolete member has to stay, because removing it
        /// would renumber the inventory type key to 1, and packets built with code 2 would no
        /// longer match.
        /// </summary>
        private enum ParameterCode : byte
        {
            ItemUidParameter,

            [Obsolete]
            DisposeAmountParameter,

            SourceInventoryTypeParameter,
        }

        public override RequestCode PacketCode { get { return RequestCode.DisposeItem; } }

        #region Parameters
        /// <summary>処分するアイテムのユニークID</summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.ItemUidParameter)]
        public Int64 ItemUniqueID { get; set; }

        /// <summary>処分元のインベントリタイプ</summary>
        [PacketParameterAttribute(Code = (byte)ParameterCode.SourceInventoryTypeParameter)]
        public InventoryType InventoryType { get; set; }
        #endregion

        #region Constructors
        /// <summary>アイテムの処分リクエスト</summary>
        /// <remarks>アイテムは重複不可</remarks>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public DisposeItemReq() : base()
        { }

        /// <summary>アイテムの処分リクエスト</summary>
        /// <param name="_parameters">パラメータ</param>
        /// <remarks>アイテムは重複不可</remarks>
        public DisposeItemReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        { }

        /// <summary>アイテムの処分リクエスト</summary>
        /// <param name="_item_unique_id">アイテムId</param>
        /// <param name="_src_inventory_type">処分するアイテムのインベトリタイプ</param>
        /// <remarks>アイテムは重複不可</remarks>
        public DisposeItemReq(
            long _item_unique_id,
            InventoryType _src_inventory_type)
            : this()
        {
            this.ItemUniqueID = _item_unique_id;
            this.InventoryType = _src_inventory_type;
        }
        #endregion
    }
}
