/*
 * Carries the login request as a byte-keyed parameter dictionary. GetPacket builds the dictionary
 * from Token and Platform under keys 14 and 15, and SetValue fills the same properties back from a
 * received dictionary. PacketCode tags the packet as RequestCode.Login. The PacketParameter
 * attributes and the ParameterCode enum record the same key numbers that the two methods use by
 * hand.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.PacketCode;
    using System;
    using System.Collections.Generic;

    [PacketAutoSerialize]
    public class LoginReq : RequestPacketBase
    {
        private string id;
        private string token;
        private Geo.Common.ApplicationSetting.PlatformType platform;

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Key 14 is read without a presence check, so a dictionary lacking the token throws
            // here, and a non-string value fails the cast.
            this.Token = (string) parameters[14];
            // Platform is optional: when key 15 is absent the property keeps whatever it held,
            // which is the enum default for a new instance.
            if (parameters.ContainsKey(15))
            {
                this.Platform = (Geo.Common.ApplicationSetting.PlatformType) parameters[15];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            // Both keys are always written, even when Token is null, so a round trip through
            // SetValue always finds key 14 present.
            dictionary[14] = this.Token;
            dictionary[15] = this.Platform;
            return dictionary;
        }

        public override RequestCode PacketCode
        {
            get
            {
                return RequestCode.Login;
            }
        }

        [Obsolete]
        public string Id
        {
            get => 
                this.id;
            set => 
                this.id = value;
        }

        [PacketParameter(Code=14, IsOptional=false)]
        public string Token
        {
            get => 
                this.token;
            set => 
                this.token = value;
        }

        [PacketParameter(Code=15, IsOptional=true)]
        public Geo.Common.ApplicationSetting.PlatformType Platform
        {
            get => 
                this.platform;
            set => 
                this.platform = value;
        }

        public LoginReq()
        {
        }

        public LoginReq(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }

        public LoginReq(string _token, Geo.Common.ApplicationSetting.PlatformType _platform) : this()
        {
            this.Token = _token;
            this.Platform = _platform;
        }

        [Obsolete]
        public LoginReq(string _id, string _token, Geo.Common.ApplicationSetting.PlatformType _platform) : this()
        {
            this.Id = _id;
            this.Token = _token;
            this.Platform = _platform;
        }

        public enum ParameterCode : byte
        {
            Id = 11,
            Token = 14,
            Platform = 15
        }
    }
}
