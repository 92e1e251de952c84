/*
 * Describes one bullet shot as a byte-keyed parameter dictionary. It carries two required ids,
 * plus an optional target field object, a shot position as a float array and a shot type. The
 * private ParameterCode enum fixes the key of each value, and both GetPacket and SetValue cast
 * those codes to byte so that the attributes and the dictionary agree. The convenience constructor
 * turns an IVector3 into floats, so the position only travels as an array.
 */
using System.Collections.Generic;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class ShotBulletReq : RequestPacketBase
    {
        /// <summary>
        /// The values are ints but are used as byte keys, so any new code must stay within 0–255
        /// and must not reuse an existing number.
        /// </summary>
        private enum ParameterCode : int
        {
            BulletUniqueId = 0,
            BulletMasterId = 1,
            ToFieldObjectId = 2,
            ShotPosition = 3,
            ShotType = 4,
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The two ids are required and read with direct unboxing casts. The stored objects
            // must be exactly short and int, because unboxing a different numeric type throws.
            ShotUniqueId = (short) parameters[(byte) ParameterCode.BulletUniqueId];
            ShotMasterId = (int) parameters[(byte) ParameterCode.BulletMasterId];

            // Optional keys are read only when present. A missing one leaves its property at the
            // default: 0, null, or the ShotType value 0.
            if (parameters.ContainsKey((byte) ParameterCode.ToFieldObjectId))
            {
                ToFieldObjectId = (int) parameters[(byte)ParameterCode.ToFieldObjectId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ShotPosition))
            {
                ShotPosition = (float[])parameters[(byte)ParameterCode.ShotPosition];
            }
            if (parameters.ContainsKey((byte) ParameterCode.ShotType))
            {
                RequestType = (ShotType)parameters[(byte)ParameterCode.ShotType];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.BulletUniqueId] = ShotUniqueId;
            parameters[(byte)ParameterCode.BulletMasterId] = ShotMasterId;
            // The target id and the shot type are written even when unset, so they arrive as 0 and
            // the default ShotType. Only the position is left out when it is null.
            parameters[(byte)ParameterCode.ToFieldObjectId] = ToFieldObjectId;
            if (ShotPosition != null)
            {
                parameters[(byte)ParameterCode.ShotPosition] = ShotPosition;
            }
            parameters[(byte) ParameterCode.ShotType] = RequestType;
            return parameters;
        }

        public override RequestCode PacketCode
        {
            get { return RequestCode.ShotBullet; }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.BulletUniqueId, IsOptional = false)]
        public short ShotUniqueId { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.BulletMasterId, IsOptional = false)]
        public int ShotMasterId { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ToFieldObjectId, IsOptional = true)]
        public int ToFieldObjectId { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ShotPosition, IsOptional = true)]
        public float[] ShotPosition { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ShotType,IsOptional = true)]
        public ShotType RequestType { get; set; }

        public ShotBulletReq()
            : base()
        {
        }

        public ShotBulletReq(ShotType _shot_type, short bulletUniqueId, int bulletMasterId, int toFieldObjectId, IVector3 shotPosition = null)
            : base()
        {
            RequestType = _shot_type;
            ShotUniqueId = bulletUniqueId;
            ShotMasterId = bulletMasterId;
            ToFieldObjectId = toFieldObjectId;
            // With no position the array stays null, and GetPacket then omits key 3.
            if (shotPosition != null)
            {
                ShotPosition = shotPosition.ToFloats();
            }
        }

        public ShotBulletReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
