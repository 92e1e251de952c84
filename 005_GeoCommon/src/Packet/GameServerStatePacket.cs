/*
 * Carries a game server's id, load level and address as a byte-keyed dictionary, and restores them
 * from one, so the answer to a server-selection query can cross the network. GetPacket always
 * writes ServerId and LoadLevel, and writes Address only when it is set. SetValue reads each key
 * only if it is present, so a missing entry leaves that property at its prior value.
 */
using System.Collections.Generic;
using Geo.Common.LoadBalancing;

namespace Geo.Common.Packet
{
    /// <summary>
    /// サーバに飛ばし先を聞いた時のレスポンス
    /// </summary>
    [PacketAutoSerialize]
    public class GameServerStatePacket : PacketContainerBase, ISelectGameServerResponse
    {
        #region implemented abstract members of PacketContainerBase


        /// <summary>
        /// Each key is optional. An absent key leaves its property untouched, so a packet built
        /// without an Address round-trips with Address still null.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            if (parameters.ContainsKey((byte)ParameterCode.ServerId))
            {
                this.ServerId = (int)parameters[(byte)ParameterCode.ServerId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.LoadLevel))
            {
                this.LoadLevel = (FeedbackLevel)parameters[(byte)ParameterCode.LoadLevel];
            }
            if (parameters.ContainsKey((byte)ParameterCode.Address))
            {
                this.Address = (string)parameters[(byte)ParameterCode.Address];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameter = new Dictionary<byte, object>();
            parameter[(byte)ParameterCode.ServerId] = this.ServerId;
            parameter[(byte)ParameterCode.LoadLevel] = this.LoadLevel;

            // Leaving out a null Address keeps the key absent, which matches the ContainsKey check
            // in SetValue.
            if (this.Address != null)
            {
                parameter[(byte)ParameterCode.Address] = this.Address;
            }
            return parameter;
        }
        #endregion

        /// <summary>
        /// The byte keys follow declaration order: ServerId is 0, LoadLevel is 1 and Address is 2.
        /// Reordering them changes the keys written to the dictionary.
        /// </summary>
        private enum ParameterCode : byte
        {
            ServerId,
            LoadLevel,
            Address,
        }

        #region ISelectGameServerResponse Member

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ServerId, IsOptional = true)]
        public int ServerId { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.LoadLevel, IsOptional = true)]
        public FeedbackLevel LoadLevel { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Address, IsOptional = true)]
        public string Address { get; set; }

        #endregion

        public GameServerStatePacket()
        {
        }

        public GameServerStatePacket(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
