/*
 * Carries a recovery notice for one field object as a keyed parameter dictionary holding the user
 * object id, recovery type, HP, an optional position array and a Y rotation in degrees. GetPacket
 * builds the dictionary from the properties, and SetValue reads one back, with each value keyed by
 * its ParameterCode byte from 0 to 4. The position is kept as a raw float array, and PositionX,
 * PositionY and PositionZ read it through get_position_index, which gives 0 when the array is
 * absent or too short. The dictionary constructor hands its parameters to the base class, while
 * the five-argument constructor sets every property directly.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common;
    using Geo.Common.GameParameter;
    using Geo.Common.PacketCode;
    using System;               // DateTime
    using System.Collections.Generic;
    using System.Diagnostics;   // Debug
    using System.Xml;           // XmlElement

    /// <summary>
    /// 復活イベントパケット.
    /// </summary>
    [PacketAutoSerialize]
    public class RecoveryEvent : EventPacketBase
    {
        /// <summary>
        /// パケットのパラメータコードを示すenum.
        /// </summary>
        private enum ParameterCode : byte
        {
            /// <summary>User object id.</summary>
            UserObjectId = 0,
            /// <summary>復活タイプ.</summary>
            RecoveryType,
            /// <summary>復活HP.</summary>
            RecoveryHp,
            /// <summary>位置.</summary>
            Position,
            /// <summary>向き.</summary>
            RotateY,
        }
        #region フィールド
        /// <summary>復活オブジェクト.</summary>
        private FieldObjectId userObjectId;
        /// <summary>復活種別.</summary>
        private RecoveryType recoveryType;
        /// <summary>復活ヒットポイント.</summary>
        private int recoveryHp;
        /// <summary>位置情報.</summary>
        private float[] positionPacket;
        /// <summary>Y軸回転角.</summary>
        private float rotateYDegree;
        #endregion
        #region プロパティ
        #region パケットデータ
        /// <summary>復活者.</summary>
        [PacketParameter(Code = (byte)ParameterCode.UserObjectId, IsOptional = true)]
        public FieldObjectId UserObjectId
        {
            get { return this.userObjectId; }
            set { this.userObjectId = value; }
        }
        /// <summary>種別.</summary>
        [PacketParameter(Code = (byte)ParameterCode.RecoveryType, IsOptional = true)]
        public RecoveryType RecoveryType
        {
            get { return this.recoveryType; }
            set { this.recoveryType = value; }
        }
        /// <summary>復活HP.</summary>
        [PacketParameter(Code = (byte)ParameterCode.RecoveryHp, IsOptional = true)]
        public int RecoveryHp
        {
            get { return this.recoveryHp; }
            set { this.recoveryHp = value; }
        }
        /// <summary>位置パケット.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)ParameterCode.Position, IsOptional = true)]
        public float[] PositionPacket
        {
            get { return positionPacket; }
            set { positionPacket = value; }
        }
        /// <summary>Y軸回転角.</summary>
        [PacketParameter(Code = (byte)ParameterCode.RotateY, IsOptional = true)]
        public float RotateYDegree
        {
            get { return rotateYDegree; }
            set { rotateYDegree = value; }
        }
        #endregion
        #region パケット変換用メソッド
        /// <summary>
        /// 位置が無効かどうかを取得します.
        /// </summary>
        public bool IsInvalidPosition
        {
            // Null means no position was received or set. GetPacket leaves the Position key out in
            // that case, so after a round trip the receiver also sees null here.
            get { return this.PositionPacket == null; }
        }
        /// <summary>
        /// X軸上の位置を取得します.
        /// </summary>
        public float PositionX { get { return get_position_index(0); } }
        /// <summary>
        /// Y軸上の位置を取得します.
        /// </summary>
        public float PositionY { get { return get_position_index(1); } }
        /// <summary>
        /// Z軸上の位置を取得します.
        /// </summary>
        public float PositionZ { get { return get_position_index(2); } }
        /// <summary>
        /// 位置情報の取得.
        /// </summary>
        /// <param name="_index">X(0), Y(1), Z(2)</param>
        /// <returns>位置情報.</returns>
        private float get_position_index(int _index)
        {
            // With no array, every axis reads as 0 instead of throwing, so callers must check
            // IsInvalidPosition to tell a missing position from a real 0.
            if (this.IsInvalidPosition) { return 0f; }
            // The length check covers all three axes at once. For example, a two-element array {1,
            // 2} gives 0 for PositionX as well, not just for PositionZ.
            if (this.PositionPacket.Length < 3) { return 0f; }
            // The three getters pass only 0, 1 or 2, so once the length is at least 3 this read
            // stays in range.
            return this.PositionPacket[_index];
        }
        #endregion
        #endregion
        #region 基本メソッド
        /// <summary>
        /// デフォルトコンストラクタ.
        /// </summary>
        public RecoveryEvent()
        {
        }
        /// <summary>
        /// パラメータからコンストラクトする.
        /// </summary>
        /// <param name="_parameters">パラメータ.</param>
        public RecoveryEvent(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }
        /// <summary>
        /// パケットコード値（他のイベントクラスとバッティングしないよう注意）.
        /// </summary>
        public override EventCode PacketCode
        {
            get { return EventCode.Recovery; }
        }
        #region Jsonの設定
        /// <summary>
        /// パラメータをセットします.
        /// </summary>
        /// <param name="parameters">JSonのパラメータ.</param>
        /// <returns>セット情報が有効ならばtrue。()</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Every key here is optional, and an absent key leaves that property as it was, so a
            // reused instance can end up holding old and new values together. The casts unbox, so
            // the id and HP must arrive boxed as int, the rotation as float and the position as
            // float[], or the cast throws InvalidCastException. The id comes in as an int and is
            // wrapped into a new FieldObjectId.
            if (parameters.ContainsKey((byte)ParameterCode.UserObjectId)) { this.UserObjectId = new FieldObjectId((int)parameters[(byte)ParameterCode.UserObjectId]); }
            if (parameters.ContainsKey((byte)ParameterCode.RecoveryType)) { this.RecoveryType = (RecoveryType)parameters[(byte)ParameterCode.RecoveryType]; }
            if (parameters.ContainsKey((byte)ParameterCode.RecoveryHp)) { this.RecoveryHp = (int)parameters[(byte)ParameterCode.RecoveryHp]; }
            if (parameters.ContainsKey((byte)ParameterCode.Position)) { this.PositionPacket = (float[])parameters[(byte)ParameterCode.Position]; }
            if (parameters.ContainsKey((byte)ParameterCode.RotateY)) { this.RotateYDegree = (float)parameters[(byte)ParameterCode.RotateY]; }
            // Returns true whichever keys were present, so a caller cannot use the result to
            // detect an incomplete payload.
            return true;
        }
        /// <summary>
        /// パラメータを取得します.
        /// </summary>
        /// <returns>セットするパラメータ。</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> l_paramter = new Dictionary<byte, object>();

            // The id goes out as its Value, which SetValue reads back as an int and wraps again
            // into a FieldObjectId.
            l_paramter[(byte)ParameterCode.UserObjectId] = this.UserObjectId.Value;
            l_paramter[(byte)ParameterCode.RecoveryType] = this.RecoveryType;
            l_paramter[(byte)ParameterCode.RecoveryHp] = this.RecoveryHp;
            // Position is the only key that can be omitted, which lets the receiver's
            // IsInvalidPosition tell "no position" apart from a real position.
            if (this.PositionPacket != null)
            {
                l_paramter[(byte)ParameterCode.Position] = this.PositionPacket;
            }
            // The rotation is always written, so a packet built by the default constructor sends 0
            // degrees.
            l_paramter[(byte)ParameterCode.RotateY] = this.RotateYDegree;

            return l_paramter;
        }
        #endregion
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public RecoveryEvent(FieldObjectId _object_id, RecoveryType _recovery_type, int _recovery_hp, IVector3 _pos, float _rot_y_degree)
        {
            this.UserObjectId = _object_id;
            this.RecoveryType = _recovery_type;
            this.RecoveryHp = _recovery_hp;
            // The vector is stored as its float array, which is the form GetPacket sends and the
            // axis getters index into.
            this.PositionPacket = _pos.GetFloats();
            this.RotateYDegree = _rot_y_degree;
        }
        #endregion
    } // class RecoveryEvent.
} // namespace Geo.Common.Packet
