/*
 * Carries a party's status as eleven byte-keyed values, from a player id and name through member
 * counts, levels, skill and intention. It can be filled by copying any IPartyInfo, by SetValue
 * from a dictionary, or property by property, and GetPacket writes the same keys back. The private
 * ParameterCode enum at the end numbers the keys 0 to 10 in declaration order, so reordering or
 * inserting members shifts every later key for both the reader and the writer.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;

namespace Geo.Common.GameParameter
{
    /* システム用 */
    [PacketAutoSerialize]
    public class PartyInfoStatusPacket : PacketBase, IPartyInfo
    {
        /// <summary>
        /// Reading Code always throws NotImplementedException, so this type cannot serve anywhere a
        /// packet's code is read.
        /// </summary>
        public override byte Code { get { throw new NotImplementedException(); } }

        public PartyInfoStatusPacket() : base() { }
        /// <summary>
        /// Copies all eleven IPartyInfo members one to one; a null argument throws
        /// NullReferenceException at the first read, and the strings are copied as references.
        /// </summary>
        public PartyInfoStatusPacket( IPartyInfo _Party ) : this()
        {
            this.PlayerId     = _Party.PlayerId;
            this.PlayerName   = _Party.PlayerName;
            this.Comment      = _Party.Comment;
            this.Password     = _Party.Password;
            this.ServerId     = _Party.ServerId;
            this.MemberNum    = _Party.MemberNum;
            this.MaxMemberNum = _Party.MaxMemberNum;
            this.LeaderLevel  = _Party.LeaderLevel;
            this.MinimumLevel = _Party.MinimumLevel;
            this.LeaderSkill  = _Party.LeaderSkill;
            this.Intention    = _Party.Intention;
        }
        public PartyInfoStatusPacket( Dictionary<byte, object> _parameters ) : base( _parameters ) { }

        [PacketParameter( Code = (byte)( ParameterCode.PlayerId ) )]
        public int PlayerId { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.PlayerName ) )]
        public string PlayerName { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.Comment ) )]
        public string Comment { get; set; }

        /// <summary>
        /// Sent as a boolean flag, not as text.
        /// </summary>
        [PacketParameter( Code = (byte)( ParameterCode.Password ) )]
        public bool Password { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.ServerId ) )]
        public int ServerId { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.MemberNum ) )]
        public int MemberNum { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.MaxMemberNum ) )]
        public int MaxMemberNum { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.LeaderLevel ) )]
        public int LeaderLevel { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.MinimumLevel ) )]
        public int MinimumLevel { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.LeaderSkill ) )]
        public int LeaderSkill { get; set; }

        [PacketParameter( Code = (byte)( ParameterCode.Intention ) )]
        public int Intention { get; set; }


        /// <summary>
        /// Every key from 0 to 10 must be present. The strings may be null, but a null or non-bool
        /// under key 3, or a non-int under any int key, makes the unboxing throw; properties
        /// assigned before that line keep their new values.
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            this.PlayerId     = ( int )   parameters[ ( byte )ParameterCode.PlayerId ];
            this.PlayerName   = ( string )parameters[ ( byte )ParameterCode.PlayerName ];
            this.Comment      = ( string )parameters[ ( byte )ParameterCode.Comment ];
            this.Password     = ( bool )  parameters[ ( byte )ParameterCode.Password ];
            this.ServerId     = ( int )   parameters[ ( byte )ParameterCode.ServerId ];
            this.MemberNum    = ( int )   parameters[ ( byte )ParameterCode.MemberNum ];
            this.MaxMemberNum = ( int )   parameters[ ( byte )ParameterCode.MaxMemberNum ];
            this.LeaderLevel  = ( int )   parameters[ ( byte )ParameterCode.LeaderLevel ];
            this.MinimumLevel = ( int )   parameters[ ( byte )ParameterCode.MinimumLevel ];
            this.LeaderSkill  = ( int )   parameters[ ( byte )ParameterCode.LeaderSkill ];
            this.Intention    = ( int )   parameters[ ( byte )ParameterCode.Intention ];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // Keys are cast to byte to match the dictionary type; for example MaxMemberNum is the
            // seventh enum member and lands under key 6.
            parameters[ ( byte )ParameterCode.PlayerId ]     = this.PlayerId;
            parameters[ ( byte )ParameterCode.PlayerName ]   = this.PlayerName;
            parameters[ ( byte )ParameterCode.Comment ]      = this.Comment;
            parameters[ ( byte )ParameterCode.Password ]     = this.Password;
            parameters[ ( byte )ParameterCode.ServerId ]     = this.ServerId;
            parameters[ ( byte )ParameterCode.MemberNum ]    = this.MemberNum;
            parameters[ ( byte )ParameterCode.MaxMemberNum ] = this.MaxMemberNum;
            parameters[ ( byte )ParameterCode.LeaderLevel ]  = this.LeaderLevel;
            parameters[ ( byte )ParameterCode.MinimumLevel ] = this.MinimumLevel;
            parameters[ ( byte )ParameterCode.LeaderSkill ]  = this.LeaderSkill;
            parameters[ ( byte )ParameterCode.Intention ]  = this.Intention;
            return parameters;
        }

        /// <summary>
        /// Declared after its users, which C# allows; values count up from PlayerId = 0, so
        /// Intention is 10.
        /// </summary>
        private enum ParameterCode
        {
            PlayerId = 0,
            PlayerName,
            Comment,
            Password,
            ServerId,
            MemberNum,
            MaxMemberNum,
            LeaderLevel,
            MinimumLevel,
            LeaderSkill,
            Intention,
        }

    }
}
