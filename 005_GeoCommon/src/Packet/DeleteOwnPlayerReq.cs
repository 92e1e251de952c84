/*
 * Asks to delete one of the caller's own players, naming it by a required PlayerId and an optional
 * Name. GetPacket writes the Name key only when Name is not null, and SetValue reads it only when
 * present, so a null Name travels as an absent key.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize()]
    public class DeleteOwnPlayerReq : RequestPacketBase
    {
        private enum ParameterCode : byte
        {
            Id = 11,
            Name = 12,
        }

        [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = false)]
        public int PlayerId
        {
            get;
            set;
        }

        [PacketParameter(Code = (byte)ParameterCode.Name, IsOptional = true)]
        public string Name
        {
            get;
            set;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Id is required, so a missing key throws KeyNotFoundException before the Name key is
            // checked.
            this.PlayerId = (int)parameters[(byte)ParameterCode.Id];

            // オプショナル
            if (parameters.ContainsKey((byte)ParameterCode.Name))
            {
                this.Name = (string)parameters[(byte)ParameterCode.Name];
            }

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.Id] = this.PlayerId;

            // オプショナル
            if (this.Name != null)
            {
                packet[(byte)ParameterCode.Name] = this.Name;
            }

            return packet;
        }

        public override RequestCode PacketCode
        {
            get { return RequestCode.DeleteOwnPlayer; }
        }

        public DeleteOwnPlayerReq()
            : base()
        {
        }

        public DeleteOwnPlayerReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
