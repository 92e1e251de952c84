/*
 * Announces that a player's stealth field has been turned on or off, carrying the player id and an
 * active flag as a byte-keyed parameter dictionary. GetPacket stores PlayerId under key 0 and
 * IsActive under key 1 from the private ParameterCode enum, and SetValue reads those same keys
 * back. Reordering the enum changes the keys on both sides, so peers built with different enum
 * orders would not match.
 */
using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class StealthFieldEvent : EventPacketBase
    {
        int playerId;
        bool isActive;

        public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.StealthField; } }

        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get { return playerId; } set { playerId = value; } }
        [PacketParameter(Code = (byte)ParameterCode.IsActive, IsOptional = false)]
        public bool IsActive { get { return isActive; } set { isActive = value; } }

        public StealthFieldEvent()
            : base()
        { }
        public StealthFieldEvent(int _player_id, bool _is_active)
        {
            PlayerId = _player_id;
            IsActive = _is_active;
        }

        public StealthFieldEvent(Dictionary<byte, object> _parameters) : base(_parameters) { }



        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both entries are required. A missing key throws KeyNotFoundException, and a value
            // not boxed as exactly int or bool, such as a boxed long, throws InvalidCastException.
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            IsActive = (bool)parameters[(byte)ParameterCode.IsActive];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)ParameterCode.PlayerId] = PlayerId;
            _parameters[(byte)ParameterCode.IsActive] = IsActive;
            return _parameters;
        }

        private enum ParameterCode : byte { PlayerId, IsActive }
    }
}
