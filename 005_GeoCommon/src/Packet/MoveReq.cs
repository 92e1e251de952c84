/*
 * Move request carrying the position and facing of the own player, or of an APC it leads. All five
 * properties are tagged with enum keys and marked required. The APC id uses the same int-backed
 * wrapper as in MotionReq, and the default constructor gives it the invalid id.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 移動リクエスト: 自プレイヤー（または率いる APC）の位置と向き。APC の ID は int の値で運ばれ、
    /// プレイヤーの時は無効な ID。
    /// </summary>
    [PacketAutoSerialize]
    public class MoveReq : RequestPacketBase
    {
        /// <summary>
        /// Keys count up from 0 in order, so reordering the members changes the keys.
        /// </summary>
        private enum ParameterCode : byte
        {
            Position = 0,
            Rotation,
            MuzzleDirection,
            CameraRotationY,
            ApcFieldObjectId,
        }

        public override RequestCode PacketCode { get { return RequestCode.Move; } }

        [PacketParameter(Code = (byte)ParameterCode.Position, IsOptional = false)]
        public float[] Position { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Rotation, IsOptional = false)]
        public float Rotation { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.MuzzleDirection, IsOptional = false)]
        public float MuzzleDirection { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.CameraRotationY, IsOptional = false)]
        public float CameraRotationY { get; set; }
        /// <summary>
        /// The APC id is also required, so a player's own move still carries a value: the invalid
        /// id set by the default constructor.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ApcFieldObjectId, IsOptional = false)]
        public int ApcFieldObjectIdPacket { get; set; }

        /// <summary>
        /// Each read wraps the int in a new FieldObjectId. Each write stores only the Value.
        /// </summary>
        public FieldObjectId ApcFieldObjectId
        {
            get { return new FieldObjectId(this.ApcFieldObjectIdPacket); }
            set { this.ApcFieldObjectIdPacket = value.Value; }
        }

        public MoveReq() : base()
        {
            this.ApcFieldObjectId = FieldObjectId.InvalidFieldObjectId;
        }

        /// <summary>
        /// The base constructor does the decoding; no invalid-id default is applied here.
        /// </summary>
        public MoveReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
