/*
 * Tells receivers which traps to remove from a field, as an array of FieldObjectId.Value ints plus
 * the field's id. The id-array constructor rejects a null array but accepts an empty one. SetValue
 * requires the id array and reads FieldId only when it is present, while GetPacket always writes
 * both.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// フィールド上のトラップオブジェクトを削除するためのパケット定義
    /// </summary>
    [PacketAutoSerialize]
    public class TrapRemoveEvent : EventPacketBase, IPopObjectPacket
    {
        private enum ParameterCode : int
        {
            /// <summary>
            /// IdArray is key 0 and FieldId is key 1, both taken from declaration order.
            /// </summary>
            IdArray = 0,
            FieldId,
        }

        public override EventCode PacketCode
        {
            get { return EventCode.TrapRemove; }
        }

        private int[] trapIds;
        /// <summary>FieldObjectId.Valueの配列</summary>
        [PacketParameter(Code = (byte)ParameterCode.IdArray)]
        public int[] TrapIds
        {
            get { return this.trapIds; }
            set { this.trapIds = value; }
        }

        private FieldId fieldId;
        /// <summary>トラップの存在しているフィールドのID</summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldId, IsOptional = true)]
        public FieldId FieldId
        {
            get { return this.fieldId; }
            set { this.fieldId = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrapRemoveEvent()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">初期化用のデータ</param>
        public TrapRemoveEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        { }

        /// <summary>
        /// 削除するトラップのIDを指定してトラップイベント作成する
        /// </summary>
        /// <param name="_trap_ids">削除するトラップのインスタンスのFieldObjectId.Valueの配列</param>
        /// <param name="_field_id">トラップの存在しているフィールドのID</param>
        public TrapRemoveEvent(int[] _trap_ids, FieldId _field_id)
        {
            if (_trap_ids == null)
            {
                // Only null is rejected; an empty array is accepted and sent as is.
                throw new ArgumentNullException("_trap_ids", "Nullでは渡さないでください");
            }

            // The array is kept by reference, so later changes to the caller's array show up in
            // the packet.
            this.TrapIds = _trap_ids;
            this.FieldId = _field_id;
        }

        /// <summary>
        /// Dictionaryからポートを設定
        /// </summary>
        /// <param name="parameters">Dictionary形式のパケット</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The id array is required here and the cast expects int[]; a missing key throws
            // KeyNotFoundException.
            TrapIds = (int[])parameters[(byte)ParameterCode.IdArray];
            if (parameters.ContainsKey((byte)ParameterCode.FieldId))
            {
                this.FieldId = new FieldId((int)parameters[(byte)ParameterCode.FieldId]);
            }

            return true;
        }

        /// <summary>
        /// Dictionary形式に変換したパケットを取得
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> result = new Dictionary<byte, object>();
            result[(byte)ParameterCode.IdArray] = TrapIds;
            // FieldId goes out as its int Value and is rebuilt with new FieldId when reading.
            result[(byte)ParameterCode.FieldId] = this.FieldId.Value;

            return result;
        }

    }
}
