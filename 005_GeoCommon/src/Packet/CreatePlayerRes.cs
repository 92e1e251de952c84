/*
 * Carries the reply to a character-creation request: a RequestResult, the new player's id and its
 * name, exchanged as a byte-keyed dictionary through GetPacket and SetValue. One constructor sets
 * all three values. Another takes only a result and fills in placeholder id and name values, so
 * every key still has a value when the packet is written.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.Player;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize()]
    public class CreatePlayerRes : ResponsePacketBase
    {
        /// <summary>
        /// These placeholders are used by the result-only constructor. The name constant is not
        /// null, so GetPacket writes a string there rather than a null.
        /// </summary>
        private const int INVALID_PLAYER_ID = 0;
        private const String INVALID_PLAYER_NAME = "";

        /// <summary>
        /// This enum is public, has an explicit byte type and is numbered separately from
        /// CreatePlayerReq. Result uses key 126, the same key DeleteOwnPlayerRes uses for its
        /// result.
        /// </summary>
        public enum ParameterCode : byte
        {
            Result = 126,
            Id = 11,
            Name = 91,
        }

        /// <summary>
        /// 成否
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// プレイヤーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = false)]
        public int PlayerId
        {
            get;
            set;
        }

        /// <summary>
        /// プレイヤー名
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Name, IsOptional = false)]
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// All three keys are required, and a missing key throws. The Id value must be boxed
        /// exactly as an int for the cast to succeed.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            this.PlayerId = (int)parameters[(byte)ParameterCode.Id];
            this.Name = (string)parameters[(byte)ParameterCode.Name];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.Result] = this.Result;
            packet[(byte)ParameterCode.Id] = this.PlayerId;
            packet[(byte)ParameterCode.Name] = this.Name;
            return packet;
        }

        public override ResponseCode PacketCode
        {
            get { return ResponseCode.CreatePlayer; }
        }

        public CreatePlayerRes()
            : base()
        {
        }

        public CreatePlayerRes(RequestResult _result, int _playerId, String _playerName)
        {
            this.PlayerId = _playerId;
            this.Result = _result;
            this.Name = _playerName;
        }

        public CreatePlayerRes(RequestResult _result)
        {
            this.Result = _result;
            this.PlayerId = INVALID_PLAYER_ID;
            this.Name = INVALID_PLAYER_NAME;
        }

        public CreatePlayerRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
