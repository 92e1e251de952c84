/*
 * Answers a RetainPlayerAll request with a result, the last player id, an optional slot capacity
 * and one nested parameter dictionary per player. SetPlayerParameters turns RetainPlayerRes
 * objects into those nested dictionaries for sending. GetPlayerParameters builds new
 * RetainPlayerRes objects back from them after receipt. GetPacket and SetValue map the four
 * properties to the keys in ParameterCode.
 */
using System;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class RetainPlayerAllRes : ResponsePacketBase, IErrorDispatch
    {
        /// <summary>
        /// These byte values are the dictionary keys that both GetPacket and SetValue use, so
        /// changing one changes the key the packet is written and read under.
        /// </summary>
        public enum ParameterCode : byte
        {
            Result = 0x7E,
            Id = 0x0B,
            PlayerParameter = 0xB3,
            PlayerSlotCapacity = 0xB4
        }
        
        private RequestResult result;
        private Int32 lastPlayerId;
        private Dictionary<byte, object>[] playerParameters;
        private Int32 playerSlotCapacity;


        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            LastPlayerId = (Int32)parameters[(byte)ParameterCode.Id];
            // Stores the received array as is, without copying it. A missing key throws instead of
            // leaving the array null.
            PlayerParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.PlayerParameter];

            // Slot capacity is optional: when the key is absent, the property keeps whatever value
            // it already had, 0 if nothing set it.
            if (parameters.ContainsKey((byte)ParameterCode.PlayerSlotCapacity))
            {
                PlayerSlotCapacity = (Int32)parameters[(byte)ParameterCode.PlayerSlotCapacity];
            }

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet_data = new Dictionary<byte, object>();

            packet_data[(byte)ParameterCode.Result] = Result;
            packet_data[(byte)ParameterCode.Id] = LastPlayerId;
            // Written even if SetPlayerParameters was never called, in which case the entry is
            // null. Capacity is always written, although SetValue treats it as optional.
            packet_data[(byte)ParameterCode.PlayerParameter] = PlayerParameters;
            packet_data[(byte)ParameterCode.PlayerSlotCapacity] = PlayerSlotCapacity;
            
            return packet_data;
        }

        public override ResponseCode PacketCode
        {
            get
            {
                return ResponseCode.RetainPlayerAll;
            }
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestResult Result
        {
            get { return result; }
            set { result = value; }
        }

        [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = false)]
        public Int32 LastPlayerId
        {
            get { return lastPlayerId; }
            set { lastPlayerId = value; }
        }

        [PacketParameter(Code = (byte)ParameterCode.PlayerParameter, IsOptional = false)]
        public Dictionary<byte, object>[] PlayerParameters
        {
            get { return playerParameters; }
            set { playerParameters = value; }
        }

        [PacketParameter(Code = (byte)ParameterCode.PlayerSlotCapacity, IsOptional = true)]
        public Int32 PlayerSlotCapacity
        {
            get { return playerSlotCapacity; }
            set { playerSlotCapacity = value; }
        }

        public RetainPlayerAllRes()
            : base()
        {
            // Starts a new packet as failed with id 0, so a caller that never sets a result sends
            // Fail.
            Result = RequestResult.Fail;
            LastPlayerId = 0;
        }

        /// <summary>
        /// Chains to this() and then overwrites the defaults it set; player data still has to be
        /// added through SetPlayerParameters.
        /// </summary>
        public RetainPlayerAllRes(RequestResult _result, Int32 _last_player_id, Int32 _player_slot_capacity)
            : this()
        {
            Result = _result;
            LastPlayerId = _last_player_id;
            PlayerSlotCapacity = _player_slot_capacity;
        }

        public RetainPlayerAllRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Serializes each RetainPlayerRes through its own GetPacket, in list order, so a list of
        /// three gives a three-element array. Null or empty input gives a zero-length array, so
        /// after this call the field is never null.
        /// </summary>
        public void SetPlayerParameters(IList<RetainPlayerRes> _player_params)
        {
            if (_player_params != null && _player_params.Count > 0)
            {
                playerParameters = new Dictionary<byte, object>[_player_params.Count];

                for (int i = 0; i < _player_params.Count; ++i)
                {
                    playerParameters[i] = _player_params[i].GetPacket();
                }
            }
            else
            {
                playerParameters = new Dictionary<byte, object>[0];
            }
        }

        /// <summary>
        /// Builds a new list on every call, wrapping each stored dictionary in a new
        /// RetainPlayerRes. A null array yields an empty list rather than null.
        /// </summary>
        public List<RetainPlayerRes> GetPlayerParameters()
        {
            List<RetainPlayerRes> player_params = new List<RetainPlayerRes>();

            if (playerParameters != null)
            {
                for (Int32 i = 0; i < playerParameters.Length; ++i)
                {
                    player_params.Add(new RetainPlayerRes(playerParameters[i]));
                }
            }

            return player_params;
        }
    }
}
