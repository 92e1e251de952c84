/*
 * Describes a motion request that the own player, or an APC it leads, sends to start an action.
 * Each field is a property tagged with a key from the private enum and marked optional, and the
 * class is marked for automatic serialization. The APC id is stored as a raw int in
 * ApcFieldObjectIdPacket and is exposed through a FieldObjectId wrapper.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Motion request: an action the own player (or an APC it leads) starts. Object ids travel as their
    /// int values.
    /// </summary>
    [PacketAutoSerialize]
    public class MotionReq : RequestPacketBase
    {
        /// <summary>
        /// The keys count up from 0 in declaration order. Inserting or reordering a member shifts
        /// every later key, and the two sides would then disagree.
        /// </summary>
        private enum ParameterCode : byte
        {
            ActionIndex = 0,
            MotionId,
            TargetObjectId,
            RotationY,
            IsAbyssDrive,
            ComboCount,
            CurrentPosition,
            CurrentRotationAngleY,
            ApcFieldObjectId,
        }

        /// <summary>
        /// RequestPacketBase turns this into the byte operation code, through its sealed Code
        /// property.
        /// </summary>
        public override RequestCode PacketCode { get { return RequestCode.Motion; } }

        /// <summary>
        /// Every parameter in this packet is flagged optional, so none of them is required to be
        /// present.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ActionIndex, IsOptional = true)]
        public byte ActionIndex { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.MotionId, IsOptional = true)]
        public int MotionId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.TargetObjectId, IsOptional = true)]
        public int TargetObjectId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.RotationY, IsOptional = true)]
        public float RotationY { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.IsAbyssDrive, IsOptional = true)]
        public bool IsAbyssDrive { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ComboCount, IsOptional = true)]
        public byte ComboCount { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.CurrentPosition, IsOptional = true)]
        public float[] CurrentPosition { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.CurrentRotationAngleY, IsOptional = true)]
        public float CurrentRotationAngleY { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ApcFieldObjectId, IsOptional = true)]
        public int ApcFieldObjectIdPacket { get; set; }

        /// <summary>
        /// The APC the action is for; the invalid id when the own player acts.
        /// </summary>
        public FieldObjectId ApcFieldObjectId
        {
            // Wraps the stored int in a new FieldObjectId on each read. Only the int is carried in
            // the packet.
            get { return new FieldObjectId(this.ApcFieldObjectIdPacket); }
            set { this.ApcFieldObjectIdPacket = value.Value; }
        }

        public MotionReq() : base()
        {
            // Set through the wrapper so that a locally built request names no APC unless the
            // caller sets one.
            this.ApcFieldObjectId = FieldObjectId.InvalidFieldObjectId;
        }

        /// <summary>
        /// Leaves all decoding to the base constructor. The invalid-id default is not applied on
        /// this path.
        /// </summary>
        public MotionReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
