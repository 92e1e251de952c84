/*
 * Fire request for an aragami bullet, serialized from its three attributed properties, all marked
 * required. The target travels as its raw int: the three-argument constructor unwraps the given
 * FieldObjectId, and TargetObjectId wraps the int again on each read.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// アラガミバレット発射: バレット、その対象（int の ID）、パスショットかどうか。
    /// </summary>
    [PacketAutoSerialize]
    public class AragamiBulletShotReq : RequestPacketBase
    {
        /// <summary>
        /// Keys count up from 0 in declaration order, so inserting a member here shifts every key
        /// after it and breaks agreement with the other side of the wire.
        /// </summary>
        private enum ParameterCode : byte
        {
            AragamiBulletId = 0,
            TargetObjectId,
            IsPassShot,
        }

        public override RequestCode PacketCode { get { return RequestCode.AragamiBulletShot; } }

        [PacketParameter(Code = (byte)ParameterCode.AragamiBulletId, IsOptional = false)]
        public int AragamiBulletId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.TargetObjectId, IsOptional = false)]
        public int TargetObjectIdPacket { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.IsPassShot, IsOptional = false)]
        public bool IsPassShot { get; set; }

        /// <summary>
        /// Builds a new FieldObjectId on each call; change the target through TargetObjectIdPacket.
        /// </summary>
        public FieldObjectId TargetObjectId { get { return new FieldObjectId(this.TargetObjectIdPacket); } }

        public AragamiBulletShotReq() : base()
        {
        }

        public AragamiBulletShotReq(int _aragami_bullet_id, FieldObjectId _target_object_id, bool _is_pass_shot) : base()
        {
            this.AragamiBulletId = _aragami_bullet_id;
            this.TargetObjectIdPacket = _target_object_id.Value;
            this.IsPassShot = _is_pass_shot;
        }

        public AragamiBulletShotReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
