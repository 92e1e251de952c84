/*
 * Announces a trap appearing on a field. It carries the trap definition to use, where and at what
 * Y rotation it appears, a skill-side id, the instance and owner ids, and the field. The full
 * constructor flattens an IVector3 into a float array. SetValue and GetPacket move the values to
 * and from a byte-keyed dictionary, with ObjectId and FieldId optional when reading. FieldObjectId
 * and OwnerObjectId wrap the raw ints as FieldObjectId values.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// トラップオブジェクトの一部の出現に使うパケット定義
    /// </summary>
    [PacketAutoSerialize]
    public class TrapPopEvent : EventPacketBase, IPopObjectPacket
    {
        private enum ParameterCode : int
        {
            /// <summary>
            /// Keys run from TrapId 0 to FieldId 6 in declaration order, and both SetValue and
            /// GetPacket depend on this numbering.
            /// </summary>
            TrapId = 0,
            Position,
            Rotation,
            MasterId,
            ObjectId,
            OwnerId,
            FieldId,
        }

        public override EventCode PacketCode
        {
            get { return EventCode.TrapPop; }
        }

        private int trapId;
        /// <summary>トラップのマスタから取得するのに使用するユニークなID</summary>
        [PacketParameter(Code = (byte)ParameterCode.TrapId, IsOptional = false)]
        public int TrapId
        {
            get { return this.trapId; }
            set { this.trapId = value; }
        }

        /// <summary>
        /// Holds the coordinates as the float array that is sent, stored by reference rather than
        /// copied.
        /// </summary>
        private float[] position;
        /// <summary>トラップの出現位置</summary>
        [PacketParameter(Code = (byte)ParameterCode.Position, IsOptional = false)]
        public float[] Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// RotateY is sent under the Rotation key; only the angle around the Y axis travels.
        /// </summary>
        private float rotateY;
        /// <summary>トラップの出現時のモデル回転角(Y軸)(右手座標系左回りの角度)</summary>
        [PacketParameter(Code = (byte)ParameterCode.Rotation, IsOptional = false)]
        public float RotateY
        {
            get { return this.rotateY; }
            set { this.rotateY = value; }
        }

        private int masterId;
        /// <summary>スキルに設定されたトラップのマスタ判定やり取りに使うID</summary>
        [PacketParameter(Code = (byte)ParameterCode.MasterId, IsOptional = false)]
        public int MasterId
        {
            get { return masterId; }
            set { masterId = value; }
        }

        private int objectId;
        /// <summary>フィールド上のオブジェクトを識別するユニークなID</summary>
        [PacketParameter(Code = (byte)ParameterCode.ObjectId, IsOptional = true)]
        public int ObjectId
        {
            set { this.objectId = value; }
            get { return this.objectId; }
        }

        private int ownerId;
        /// <summary>オブジェクトの所有者のID</summary>
        [PacketParameter(Code = (byte)ParameterCode.OwnerId, IsOptional = false)]
        public int OwnerId
        {
            set { this.ownerId = value; }
            get { return this.ownerId; }
        }

        private FieldId fieldId;
        /// <summary>トラップの存在しているフィールドのID</summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldId, IsOptional = true)]
        public FieldId FieldId
        {
            get { return this.fieldId; }
            set { this.fieldId = value; }
        }

        /// <summary>トラップインスタンスの持つ固有ID</summary>
        public FieldObjectId FieldObjectId
        {
            // A new FieldObjectId is built from the current ObjectId on each read; with ObjectId
            // unset it wraps 0.
            get { return new FieldObjectId(this.ObjectId); }
        }
        /// <summary>トラップオブジェクトの所有者のID</summary>
        public FieldObjectId OwnerObjectId
        {
            get { return new FieldObjectId(this.OwnerId); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrapPopEvent()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">初期化用のデータ</param>
        public TrapPopEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        { }

        /// <summary>
        /// トラップオブジェクトの一部の出現イベント
        /// </summary>
        /// <param name="_trap_id">出現するトラップのマスタ</param>
        /// <param name="_master_id">スキルに設定されたトラップのマスタ判定などに使うID</param>
        /// <param name="_position">出現位置</param>
        /// <param name="_rotate_y">出現時モデルの回転角(Y軸)</param>
        /// <param name="_object_id">出現したトラップオブジェクトのユニークなID(所有者IDを含む)</param>
        /// <param name="_owner_id">所有者のユニークなID</param>
        /// <param name="_field_id">フィールドのユニークなID</param>
        public TrapPopEvent(int _trap_id, int _master_id, IVector3 _position, float _rotate_y, int _object_id, int _owner_id, FieldId _field_id)
        {
            this.TrapId = _trap_id;
            this.MasterId = _master_id;
            // The vector is flattened once here, and a null _position throws
            // NullReferenceException.
            this.Position = _position.GetFloats();
            this.RotateY = _rotate_y;
            this.ObjectId = _object_id;
            this.OwnerId = _owner_id;
            this.FieldId = _field_id;
        }

        /// <summary>
        /// Dictionaryからポートを設定
        /// </summary>
        /// <param name="parameters">Dictionary形式のパケット</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // TrapId, Position, Rotation, MasterId and OwnerId are required. A missing key throws
            // KeyNotFoundException and a mismatched type throws InvalidCastException.
            TrapId = (int)parameters[(byte)ParameterCode.TrapId];
            Position = (float[])parameters[(byte)ParameterCode.Position];
            RotateY = (float)parameters[(byte)ParameterCode.Rotation];
            MasterId = (int)parameters[(byte)ParameterCode.MasterId];

            // An absent ObjectId keeps the current value, which is 0 on a new instance.
            if (parameters.ContainsKey((byte)ParameterCode.ObjectId))
            {
                this.ObjectId = (int)parameters[(byte)ParameterCode.ObjectId];
            }

            OwnerId = (int)parameters[(byte)ParameterCode.OwnerId];

            if (parameters.ContainsKey((byte)ParameterCode.FieldId))
            {
                // FieldId arrives as a plain int and is wrapped again, the reverse of writing
                // FieldId.Value in GetPacket.
                this.FieldId = new FieldId((int)parameters[(byte)ParameterCode.FieldId]);
            }

            return true;
        }

        /// <summary>
        /// Dictionary形式に変換したパケットを取得
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.TrapId] = TrapId;
            parameters[(byte)ParameterCode.Position] = Position;
            parameters[(byte)ParameterCode.Rotation] = RotateY;
            parameters[(byte)ParameterCode.MasterId] = MasterId;
            // ObjectId and FieldId are always written even though reading treats them as optional,
            // so a sender built on this method cannot leave them out.
            parameters[(byte)ParameterCode.ObjectId] = ObjectId;
            parameters[(byte)ParameterCode.OwnerId] = OwnerId;
            parameters[(byte)ParameterCode.FieldId] = this.FieldId.Value;

            return parameters;
        }

    }
}
