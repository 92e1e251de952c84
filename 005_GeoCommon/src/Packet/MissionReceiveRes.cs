/*
 * Converts a mission-receive response between typed properties and a byte-keyed parameter
 * dictionary, where each code from 0 to 7 maps to one property. SetValue reads the dictionary into
 * the properties, and GetPacket writes them back out. The field is identified in one of two ways:
 * by the legacy two-byte array at code 4 or by the int at code 6. Each full constructor fills only
 * one of these.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class MissionReceiveRes : ResponsePacketBase
    {
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Codes 0, 1, 2, 3 and 5 are required, so the indexer throws KeyNotFoundException if
            // any is missing. The unboxing casts also need each value to be boxed as exactly the
            // expected type.
            Result = (GameParameter.RequestResult)parameters[(byte)0];
            NeedMissionPointCost = (int)parameters[(byte)1];
            MissionPointCurrent = (int)parameters[(byte)2];
            MissionPointMax = (int)parameters[(byte)3];
            // When optional codes 4, 6 or 7 are absent, the property keeps whatever value it
            // already had.
            if (parameters.ContainsKey((byte)4))
            {
                EntrantFieldSetIdPacket = (byte[])parameters[(byte)4];
            }
            ReceivingMissionId = (int)parameters[(byte)5];
            if (parameters.ContainsKey((byte)6))
            {
                FieldIdParameter = (int)parameters[(byte)6];
            }
            if (parameters.ContainsKey((byte)7))
            {
                MissionId = (int)parameters[(byte)7];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var _packetData = new Dictionary<byte, object>();

            _packetData[(byte)0] = Result;
            _packetData[(byte)1] = NeedMissionPointCost;
            _packetData[(byte)2] = MissionPointCurrent;
            _packetData[(byte)3] = MissionPointMax;
            // Code 4 is written only when the array is set. Codes 6 and 7 are always written, even
            // as 0, so a round trip through SetValue restores them unchanged.
            if (EntrantFieldSetIdPacket != null)
            {
                _packetData[(byte)4] = EntrantFieldSetIdPacket;
            }
            _packetData[(byte)5] = ReceivingMissionId;
            _packetData[(byte)6] = FieldIdParameter;
            _packetData[(byte)7] = MissionId;

            return _packetData;
        }

        public override Geo.Common.PacketCode.ResponseCode PacketCode
        {
            get { return Geo.Common.PacketCode.ResponseCode.MissionReceive; }
        }

        [PacketParameter(Code = 0)]
        public GameParameter.RequestResult Result { get; set; }

        [PacketParameter(Code = 1)]
        public int NeedMissionPointCost { get; set; }

        [PacketParameter(Code = 2)]
        public int MissionPointCurrent { get; set; }

        [PacketParameter(Code = 3)]
        public int MissionPointMax { get; set; }

        [Obsolete("Need to use FieldIdParameter")]
        [EditorBrowsable(EditorBrowsableState.Never)]  // For IntelliSense hide
        [PacketParameter(Code = 4, IsOptional = true)] // UInt16として渡してくるがtypeの関係でbyte[]で受け取る。
        public byte[] EntrantFieldSetIdPacket { get; set; }

        [PacketParameter(Code = 5)]
        public int ReceivingMissionId { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]  // For IntelliSense hide
        [PacketParameter(Code = 6, IsOptional = true)]
        public int FieldIdParameter { get; set; }

        [PacketParameter(Code = 7, IsOptional = true)]
        public int MissionId { get; set; }

        #region Setterを使用しないメソッド
        [Obsolete("Need to use FieldId()")]
        public UInt16 EntrantFieldSetId
        {
            get
            {
                if (EntrantFieldSetIdPacket == null)
                {
                    return 0;
                }
                // Reads the first two bytes in machine byte order. For example, on a little-endian
                // machine the bytes {0x2C, 0x01} give 300. An array shorter than two bytes throws
                // ArgumentException.
                return BitConverter.ToUInt16(EntrantFieldSetIdPacket, 0);
            }
        }

        /// <summary>
        /// Built only from code 6. A packet that carries just the legacy array at code 4 yields a
        /// FieldId constructed from 0.
        /// </summary>
        public FieldId FieldId()
        {
            return new FieldId(FieldIdParameter);
        }

        #endregion

        public MissionReceiveRes()
        {
        }

        public MissionReceiveRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        public MissionReceiveRes(GameParameter.RequestResult _request_result)
        {
            Result = _request_result;
        }

        [Obsolete("Need to use FieldId()")]
        public MissionReceiveRes(
            GameParameter.RequestResult _request_result, int _mission_id, int _mp_max, int _mp_current,
            int _mp_cost, UInt16 _field_set_id
            )
        {
            Result = _request_result;
            // Callers pass the maximum before the current points and the cost last. The mission
            // goes into code 7, and ReceivingMissionId stays 0.
            MissionId = _mission_id;
            NeedMissionPointCost = _mp_cost;
            MissionPointCurrent = _mp_current;
            MissionPointMax = _mp_max;
            // GetBytes yields two bytes in machine byte order, matching what EntrantFieldSetId
            // decodes on the same architecture. FieldIdParameter stays 0 here.
            EntrantFieldSetIdPacket = BitConverter.GetBytes(_field_set_id);
        }

        public MissionReceiveRes(
            GameParameter.RequestResult _request_result, int _mission_id, int _mp_max, int _mp_current,
            int _mp_cost, FieldId _field_id
            )
        {
            Result = _request_result;
            MissionId = _mission_id;
            NeedMissionPointCost = _mp_cost;
            MissionPointCurrent = _mp_current;
            MissionPointMax = _mp_max;
            // The legacy array stays null, so GetPacket omits code 4 for packets built this way.
            FieldIdParameter = _field_id.Value;
        }

        /// <summary>
        /// Only Result and code 5 are set here. MissionId and the point values remain 0, but
        /// GetPacket still writes them.
        /// </summary>
        public MissionReceiveRes(GameParameter.RequestResult _request_result, int _receiving_mission_id)
        {
            Result = _request_result;
            ReceivingMissionId = _receiving_mission_id;
        }

    }
}
