/*
 * Carries one friend's status as a keyed packet. It copies an IFriend's values into its
 * properties, GetPacket turns them into a dictionary keyed by byte codes, and SetValue fills them
 * back from such a dictionary. The private ParameterCode enum supplies every key, and both
 * directions use the same key for each field, so a dictionary built by GetPacket can be read back
 * by SetValue on the receiving side.
 */
using Garnorex.Photon.Packet;
using System.Collections.Generic;


using Geo.Common.Packet;

namespace Geo.Common.GameParameter
{
    [PacketAutoSerialize]
    public class FriendStatusPacket : PacketContainerBase,IFriend
    {
        public FriendStatusPacket()
        {
        }

        /// <summary>
        /// Copies all ten IFriend values field by field; a null argument throws
        /// NullReferenceException on the first property read.
        /// </summary>
        public FriendStatusPacket(IFriend _friend)
        {
            PlayerId   = _friend.PlayerId;
            PlayerName = _friend.PlayerName;
            Friendly   = _friend.Friendly;
            Server     = _friend.Server;
            LastLoginTime = _friend.LastLoginTime;
            LoginCondition = _friend.LoginCondition;
            FieldSetId   = _friend.FieldSetId;
            MissionId     = _friend.MissionId;
            OrderId      = _friend.OrderId;
            Level      = _friend.Level;
        }

        public FriendStatusPacket( Dictionary<byte, object> _parameters )
            : base( _parameters )
        {
        }

        /// <summary>
        /// Keys come from declaration order, 0 through 9, and are cast to byte where used;
        /// inserting or reordering a member shifts every later key, so sender and receiver must be
        /// built from the same enum.
        /// </summary>
        enum ParameterCode : int
        {
            PlayerId,
            PlayerName,
            Level,
            Friendly,
            Server,
            LastLoginTime,
            Status,
            FieldId,
            MissionId,
            OrderId
        }


        [PacketParameter(Code = (byte)ParameterCode.PlayerId)]
        public int PlayerId { get ; set ; }
        [PacketParameter( Code = (byte)ParameterCode.PlayerName )]
        public string PlayerName { get; set; }
        [PacketParameter( Code = (byte)ParameterCode.Level )]
        public int Level { get; set; }
        [PacketParameter( Code = (byte)ParameterCode.Friendly )]
        public int Friendly { get ; set ; }
        [ PacketParameter( Code = (byte)ParameterCode.Server )]
        public int Server { get; set; }   
        [PacketParameter( Code = (byte)ParameterCode.LastLoginTime )]
        public long LastLoginTime { get; set; }
        [PacketParameter( Code = (byte)ParameterCode.Status )]
        public LoginCondition LoginCondition { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.FieldId)]
        public int FieldSetId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.MissionId)]
        public int MissionId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.OrderId)]
        public int OrderId { get; set; }

        /// <summary>
        /// Reads every one of the ten keys with the indexer rather than TryGetValue, so a missing
        /// key throws KeyNotFoundException and a value boxed as another type throws
        /// InvalidCastException; when all reads succeed it returns true.
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {

            PlayerId = ( int )parameters[(byte)ParameterCode.PlayerId];
            PlayerName = ( string )parameters[(byte)ParameterCode.PlayerName];
            Level = ( int )parameters[(byte)ParameterCode.Level];
            Friendly = ( int )parameters[(byte)ParameterCode.Friendly];
            Server = ( int )parameters[(byte)ParameterCode.Server];
            LastLoginTime = ( long )parameters[(byte)ParameterCode.LastLoginTime];
            // The Status key holds the LoginCondition value boxed as the enum, which is what
            // GetPacket writes under the same key, so the unboxing cast matches.
            LoginCondition = ( LoginCondition )parameters[(byte)ParameterCode.Status];
            FieldSetId    = ( int )parameters[(byte)ParameterCode.FieldId];
            MissionId     = ( int )parameters[(byte)ParameterCode.MissionId];
            OrderId      = ( int )parameters[(byte)ParameterCode.OrderId];

            return true;
        }

        /// <summary>
        /// Builds a new dictionary on each call with one entry for each of the ten ParameterCode
        /// members, holding the current property values.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();

            packet[( byte )ParameterCode.PlayerId] = PlayerId;
            packet[( byte )ParameterCode.PlayerName] = PlayerName;
            packet[( byte )ParameterCode.Level] = Level;
            packet[( byte )ParameterCode.Friendly] = Friendly;
            packet[( byte )ParameterCode.Server] = Server;
            packet[( byte )ParameterCode.LastLoginTime] = LastLoginTime;
            packet[( byte )ParameterCode.Status] = LoginCondition;
            packet[(byte)ParameterCode.FieldId]   = FieldSetId;
            packet[(byte)ParameterCode.MissionId]     = MissionId;
            packet[(byte)ParameterCode.OrderId]      = OrderId;

            return packet;
        }
    }
}
