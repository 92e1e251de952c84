/*
 * Holds one entry about a previously played player and converts it to and from a byte-keyed
 * parameter dictionary. The three constructors fill the fields from an IPlayedElement, from
 * separate values, or from a received dictionary. SetValue reads the dictionary and GetPacket
 * writes it back, each using the same seven codes. The DateTime TimeStamp is carried only as its
 * tick count, so timeStampTicks is the value that travels and TimeStamp is rebuilt from it.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// プレイした経験のあるプレイヤーの情報
    /// </summary>
    [PacketAutoSerialize]
    public class PlayedElement : Geo.Common.Packet.PacketContainerBase, IPlayedElement
    {

        /// <summary>
        /// Codes run from PlayerId = 0 to TimeStamp = 6 in declaration order, so inserting or
        /// reordering a member shifts every later key and breaks agreement with the other side.
        /// </summary>
        private enum ParameterCode : byte
        {
            PlayerId = 0x00,

            Name,

            Level,

            Type,

            OrderId,

            HasCommonFriend,

            TimeStamp
        };

        private int mPlayerId;
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId { get { return mPlayerId; } set { mPlayerId = value; } }

        private string mName;
        [PacketParameter(Code = (byte)ParameterCode.Name, IsOptional = false)]
        public string Name { get { return mName; } set { mName = value; } }

        private int mLevel;
        [PacketParameter(Code = (byte)ParameterCode.Level, IsOptional = false)]
        public int Level { get { return mLevel; } set { mLevel = value; } }

        private PlayedType mType;
        [PacketParameter(Code = (byte)ParameterCode.Type, IsOptional = false)]
        public PlayedType Type { get { return mType; } set { mType = value; } }

        private int mOrderId;
        [PacketParameter(Code = (byte)ParameterCode.OrderId, IsOptional = false)]
        public int OrderId { get { return mOrderId; } set { mOrderId = value; } }

        private bool mHasCommonFriend;
        [PacketParameter(Code = (byte)ParameterCode.HasCommonFriend, IsOptional = false)]
        public bool HasCommonFriend { get { return mHasCommonFriend; } set { mHasCommonFriend = value; } }

        private long timeStampTicks;
        [PacketParameter(Code = (byte)ParameterCode.TimeStamp, IsOptional = false)]
        public long TimeStampTicks { get { return timeStampTicks; } set { timeStampTicks = value; } }

        /// <summary>
        /// Has no PacketParameter attribute, so it is never sent directly; assigning it later
        /// leaves timeStampTicks, and therefore GetPacket's output, unchanged.
        /// </summary>
        private DateTime timeStamp;
        public DateTime TimeStamp { get { return timeStamp; } set { timeStamp = value; } }

        public PlayedElement() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_elem">Iplayedを使用して情報を作成する。</param>
        public PlayedElement(IPlayedElement _elem)
        {
            this.PlayerId = _elem.PlayerId;
            this.Name = _elem.Name;
            this.Level = _elem.Level;
            this.Type = _elem.Type;
            this.TimeStamp = _elem.TimeStamp;
            this.HasCommonFriend = _elem.HasCommonFriend;
            // Derives the transmitted ticks after TimeStamp is copied, so both hold the same
            // instant.
            this.timeStampTicks = this.TimeStamp.Ticks;
            this.OrderId = _elem.OrderId;
        }

        public PlayedElement(int _playerId, string _name, int _level, PlayedType _type, int _orderId, bool _hasCommonFriend, DateTime _timeStamp)
        {
            this.PlayerId = _playerId;
            this.Name = _name;
            this.Level = _level;
            this.Type = _type;
            this.TimeStamp = _timeStamp;
            this.OrderId = _orderId;
            this.HasCommonFriend = _hasCommonFriend;
            this.timeStampTicks = this.TimeStamp.Ticks;
        }

        public PlayedElement(Dictionary<byte, object> _parameteres)
            : base(_parameteres)
        {
            // Rebuilds TimeStamp from the ticks present after base construction; ticks of
            // 10,000,000 give one second after DateTime.MinValue, and ticks still at zero give
            // DateTime.MinValue itself.
            this.TimeStamp = new DateTime(this.timeStampTicks);
        }

        /// <summary>
        /// Unboxes each code with an exact cast, so a missing key throws KeyNotFoundException and a
        /// value of another type throws InvalidCastException. It returns true whenever it finishes,
        /// and it sets only the ticks, not TimeStamp.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            this.Name = (string)parameters[(byte)ParameterCode.Name];
            this.Level = (int)parameters[(byte)ParameterCode.Level];
            this.Type = (PlayedType)parameters[(byte)ParameterCode.Type];
            this.OrderId = (int)parameters[(byte)ParameterCode.OrderId];
            this.HasCommonFriend = (bool)parameters[(byte)ParameterCode.HasCommonFriend];
            this.timeStampTicks = (long)parameters[(byte)ParameterCode.TimeStamp];

            return (true);
        }

        /// <summary>
        /// Builds a new dictionary on each call with keys 0 to 6, sending the ticks rather than the
        /// DateTime.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> toRet = new Dictionary<byte, object>();

            toRet[(byte)ParameterCode.PlayerId] = this.PlayerId;
            toRet[(byte)ParameterCode.Name] = this.Name;
            toRet[(byte)ParameterCode.Level] = this.Level;
            toRet[(byte)ParameterCode.Type] = this.Type;
            toRet[(byte)ParameterCode.OrderId] = this.OrderId;
            toRet[(byte)ParameterCode.HasCommonFriend] = this.HasCommonFriend;
            toRet[(byte)ParameterCode.TimeStamp] = this.timeStampTicks;

            return (toRet);
        }

    }
}
