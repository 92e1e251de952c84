/*
 * Sends a party's member list and a password as one event. Each member is flattened by
 * PartyMemberStatusPacket into its own byte-keyed dictionary, and the array of these dictionaries
 * plus the password form the packet. SetValue restores only the raw array, and CreatePartyList
 * turns it back into member objects on demand. GetPacket and SetValue share the private
 * ParameterCode keys, PartyParameters as 0 and Password as 1.
 */
using System;
using System.Linq;
using Garnorex.Photon.Packet;
using System.Collections.Generic;
using Geo.Common.DataCarry;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class PartyMemberListEvent : EventPacketBase
    {
        Dictionary<byte, object>[] partyParameters;
        string password;

        public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.PartyMemberList; } }

        [PacketParameter(Code = (byte)ParameterCode.PartyParameters, IsOptional = false)]
        public Dictionary<byte, object>[] PartyParameters { get { return partyParameters; } set { partyParameters = value; } }
        [PacketParameter(Code = (byte)ParameterCode.Password, IsOptional = false)]
        public string Password { get { return password; } set { password = value; } }

        public PartyMemberListEvent() : base() { }

        //生成時に設定
        public PartyMemberListEvent(IEnumerable<IPartyMember> _members, string _password)
        {
            // The array is sized by Count() before the loop fills it, so the sequence is walked
            // twice and must yield the same members both times. With three members, slots 0 to 2
            // receive their dictionaries in enumeration order.
            partyParameters = new Dictionary<byte, object>[_members.Count()];
            int i = 0;
            foreach (IPartyMember _member in _members)
            {
                partyParameters[i] = new PartyMemberStatusPacket(_member).GetPacket();
                i++;
            }
            Password = _password;
        }

        public PartyMemberListEvent(Dictionary<byte, object> _parameters) : base(_parameters) { }

        //仕様時には変換で返す

        /// <summary>
        /// 番号などで操作するのであれば、使わない。Members[i]のPlayerIdとか
        /// </summary>
        public IPartyMember[] CreatePartyList()
        {
            IPartyMember[] _members = new IPartyMember[partyParameters.Length];
            for (int i = 0; i < partyParameters.Length; i++)
            {
                // Each call wraps the stored dictionaries in new PartyMemberStatusPacket objects,
                // so two calls return separate arrays of separate wrappers.
                _members[i] = new PartyMemberStatusPacket(partyParameters[i]);
            }
            return _members;
        }

        /// <summary>
        /// A shared instance with a zero-length member array and a null password. Its properties
        /// have public setters, so any change made to it is seen everywhere EmptyList is used.
        /// </summary>
        public static readonly PartyMemberListEvent EmptyList = new PartyMemberListEvent(new IPartyMember[0], null);

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.partyParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.PartyParameters];
            this.password = (string)parameters[(byte)ParameterCode.Password];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)ParameterCode.PartyParameters] = partyParameters;
            _parameters[(byte)ParameterCode.Password] = password;
            return _parameters;
        }

        private enum ParameterCode : byte { PartyParameters, Password }
    }
}
