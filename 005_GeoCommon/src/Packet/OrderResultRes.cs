/*
 * Carries the outcome of an order command as a network packet: a result code plus optional
 * remuneration maps and arrays of player, event and friendly entries. SetValue reads a byte-keyed
 * dictionary into the fields, and GetPacket writes the fields back out under the same keys 0 to 6.
 * Plain remuneration maps are stored in raw dictionary form, and typed wrappers convert them when
 * read or assigned. Array entries are held as objects and become dictionary arrays only at the
 * wire boundary, so SetValue and GetPacket must agree on which key holds which shape.
 */
namespace Geo.Common.Packet
{
    using Geo.Common.GameParameter;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Garnorex.Photon.Packet;
    
    [PacketAutoSerialize]
    public class OrderResultRes : OrderPacketBase , IOrderRewardPacket
    {
        /// <summary>
        /// The three Dictionary fields below hold remuneration in raw packet form, as it travels on
        /// the wire. The BasicRemuneration, NoDeathRemuneration and SubTargetRemuneration
        /// properties wrap and unwrap them.
        /// </summary>
        private OrderResultCode result;
        private Dictionary<byte, object> basicRemunerationDic;
        /// <summary>
        /// Unlike the maps, the three array fields hold typed objects, which GetPacket flattens
        /// into dictionary arrays.
        /// </summary>
        private OrderPlayerRemuneration[] playerRemuneration;
        private Dictionary<byte, object> noDeathRemunerationDic;
        private Dictionary<byte, object> subTargetRemunerationDic;
        private OrderEventRemuneration[] eventRemuneration;
        private OrderFriendly[] friendly;

        /// <summary>
        /// Wire key numbers used by the PacketParameter attributes. SetValue and GetPacket write
        /// the same numbers as literals, so a change here must be matched there.
        /// </summary>
        private enum ParameterCode
        {
            Result = 0,
            BasicRemunerationDic = 1,
            PlayerRemunerationDic = 2,
            NoDeathRemunerationDic = 3,
            SubTargetRemunerationDic = 4,
            EventRemunerationDic = 5,
            FriendlyDic = 6
        }

        /// <summary>
        /// Marked optional, yet GetPacket always writes key 0, so even an unset default result is
        /// sent.
        /// </summary>
        [PacketParameter(Code=((byte) ParameterCode.Result), IsOptional=true)]
        public OrderResultCode Result
        {
            get
            {
                return this.result;
            }
            set
            {
                this.result = value;
            }
        }

        [PacketParameter(Code=((byte) ParameterCode.BasicRemunerationDic), IsOptional=true)]
        public Dictionary<byte, object> BasicRemunerationDic
        {
            get
            {
                return this.basicRemunerationDic;
            }
            set
            {
                this.basicRemunerationDic = value;
            }
        }

        [PacketParameter(Code=((byte) ParameterCode.PlayerRemunerationDic), IsOptional=true)]
        public OrderPlayerRemuneration[] PlayerRemuneration
        {
            get
            {
                return this.playerRemuneration;
            }
            set
            {
                this.playerRemuneration = value;
            }
        }

        [PacketParameter(Code=((byte) ParameterCode.NoDeathRemunerationDic), IsOptional=true)]
        public Dictionary<byte, object> NoDeathRemunerationDic
        {
            get
            {
                return this.noDeathRemunerationDic;
            }
            set
            {
                this.noDeathRemunerationDic = value;
            }
        }

        [PacketParameter(Code=((byte) ParameterCode.SubTargetRemunerationDic), IsOptional=true)]
        public Dictionary<byte, object> SubTargetRemunerationDic
        {
            get
            {
                return this.subTargetRemunerationDic;
            }
            set
            {
                this.subTargetRemunerationDic = value;
            }
        }

        [PacketParameter(Code=((byte) ParameterCode.EventRemunerationDic), IsOptional=true)]
        public OrderEventRemuneration[] EventRemuneration
        {
            get
            {
                return this.eventRemuneration;
            }
            set
            {
                this.eventRemuneration = value;
            }
        }

        [PacketParameter(Code=((byte) ParameterCode.FriendlyDic), IsOptional=true)]
        public OrderFriendly[] Friendly
        {
            get
            {
                return this.friendly;
            }
            set
            {
                this.friendly = value;
            }
        }

        /// <summary>
        /// Typed view over BasicRemunerationDic. Each read builds a fresh OrderRemuneration from
        /// the stored map, so two reads give two distinct objects. Assigning stores the value's
        /// packet dictionary, and null maps to null in both directions.
        /// </summary>
        public OrderRemuneration BasicRemuneration
        {
            get
            {
                if (this.BasicRemunerationDic == null)
                {
                    return null;
                }
                return new OrderRemuneration(this.BasicRemunerationDic);
            }
            set
            {
                this.BasicRemunerationDic = (value != null) ? ((Dictionary<byte, object>) value.GetPacket()) : null;
            }
        }

        /// <summary>
        /// Same wrapping as BasicRemuneration, applied to NoDeathRemunerationDic.
        /// </summary>
        public OrderRemuneration NoDeathRemuneration
        {
            get
            {
                if (this.NoDeathRemunerationDic == null)
                {
                    return null;
                }
                return new OrderRemuneration(this.NoDeathRemunerationDic);
            }
            set
            {
                this.NoDeathRemunerationDic = (value != null) ? ((Dictionary<byte, object>) value.GetPacket()) : null;
            }
        }

        /// <summary>
        /// Same wrapping as BasicRemuneration, applied to SubTargetRemunerationDic.
        /// </summary>
        public OrderRemuneration SubTargetRemuneration
        {
            get
            {
                if (this.SubTargetRemunerationDic == null)
                {
                    return null;
                }
                return new OrderRemuneration(this.SubTargetRemunerationDic);
            }
            set
            {
                this.SubTargetRemunerationDic = (value != null) ? ((Dictionary<byte, object>) value.GetPacket()) : null;
            }
        }

        /// <summary>
        /// Fixed command kind that tags this packet as the result reply among order packets.
        /// </summary>
        public override OrderCommandType Command
        {
            get
            {
                return OrderCommandType.Result;
            }
        }

        /// <summary>
        /// Parameterless constructor, hidden from editor completion and property grids. It leaves
        /// every field at its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public OrderResultRes()
        {
        }

        /// <summary>
        /// Reply that carries only a result code. All remuneration fields stay null, so GetPacket
        /// emits key 0 alone.
        /// </summary>
        public OrderResultRes(OrderResultCode _result)
        {
            this.Result = _result;
        }

        /// <summary>
        /// Passes the raw map to the base constructor. This class adds no work of its own here.
        /// </summary>
        public OrderResultRes(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }

        /// <summary>
        /// Only keys that are present are read, so absent keys leave the current field values
        /// untouched. Keys 1, 3 and 4 are stored as received. Keys 2, 5 and 6 must hold dictionary
        /// arrays, which are converted element by element. The method returns true on every path
        /// that completes.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            OrderPlayerRemuneration[] remunerationArray;
            int i;
            if (parameters.ContainsKey(0))
            {
                this.Result = (OrderResultCode) parameters[0];
            }
            if (parameters.ContainsKey(1))
            {
                this.BasicRemunerationDic = (Dictionary<byte, object>) parameters[1];
            }
            if (parameters.ContainsKey(2))
            {
                // For example, an array of three player dictionaries yields three
                // OrderPlayerRemuneration objects in the same order.
                Dictionary<byte, object>[] playerPackets = parameters[2] as Dictionary<byte, object>[];
                remunerationArray = new OrderPlayerRemuneration[playerPackets.Length];
                for (i = 0; i < playerPackets.Length; i++)
                {
                    remunerationArray[i] = new OrderPlayerRemuneration(playerPackets[i]);
                }
                this.PlayerRemuneration = remunerationArray;
            }
            if (parameters.ContainsKey(3))
            {
                this.NoDeathRemunerationDic = (Dictionary<byte, object>) parameters[3];
            }
            if (parameters.ContainsKey(4))
            {
                this.SubTargetRemunerationDic = (Dictionary<byte, object>) parameters[4];
            }
            if (parameters.ContainsKey(5))
            {
                Dictionary<byte, object>[] eventPackets = parameters[5] as Dictionary<byte, object>[];
                OrderEventRemuneration[] eventRemunerationArray = new OrderEventRemuneration[eventPackets.Length];
                for (i = 0; i < eventPackets.Length; i++)
                {
                    eventRemunerationArray[i] = new OrderEventRemuneration(eventPackets[i]);
                }
                this.EventRemuneration = eventRemunerationArray;
            }
            if (parameters.ContainsKey(6))
            {
                Dictionary<byte, object>[] friendlyPackets = parameters[6] as Dictionary<byte, object>[];
                OrderFriendly[] friendlyArray = new OrderFriendly[friendlyPackets.Length];
                for (i = 0; i < friendlyPackets.Length; i++)
                {
                    friendlyArray[i] = new OrderFriendly(friendlyPackets[i]);
                }
                this.Friendly = friendlyArray;
            }
            return true;
        }

        /// <summary>
        /// Builds a new map on each call. Null fields are omitted, and each object array is turned
        /// back into an array of its elements' dictionaries, the shape SetValue reads.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            dictionary[0] = this.Result;
            if (this.BasicRemunerationDic != null)
            {
                dictionary[1] = this.BasicRemunerationDic;
            }
            if (this.PlayerRemuneration != null)
            {
                // Two player entries produce a two-element dictionary array under key 2, one
                // GetPacket result per entry in index order.
                Dictionary<byte, object>[] playerPackets = new Dictionary<byte, object>[this.PlayerRemuneration.Length];
                for (int i = 0; i < this.PlayerRemuneration.Length; i++)
                {
                    playerPackets[i] = this.PlayerRemuneration[i].GetPacket();
                }
                dictionary[2] = playerPackets;
            }
            if (this.NoDeathRemunerationDic != null)
            {
                dictionary[3] = this.NoDeathRemunerationDic;
            }
            if (this.SubTargetRemunerationDic != null)
            {
                dictionary[4] = this.SubTargetRemunerationDic;
            }
            if (this.EventRemuneration != null)
            {
                // Same flattening as the player array, here for event entries under key 5.
                Dictionary<byte, object>[] eventPackets = new Dictionary<byte, object>[this.EventRemuneration.Length];
                for (int j = 0; j < this.EventRemuneration.Length; j++)
                {
                    eventPackets[j] = this.EventRemuneration[j].GetPacket();
                }
                dictionary[5] = eventPackets;
            }
            if (this.Friendly != null)
            {
                // Same flattening for friendly entries under key 6.
                Dictionary<byte, object>[] friendlyPackets = new Dictionary<byte, object>[this.Friendly.Length];
                for (int k = 0; k < this.Friendly.Length; k++)
                {
                    friendlyPackets[k] = this.Friendly[k].GetPacket();
                }
                dictionary[6] = friendlyPackets;
            }
            return dictionary;
        }
    }
}
