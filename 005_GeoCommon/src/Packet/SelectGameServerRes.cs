/*
 * Master-server reply to a game server selection. It uses the same three codes and read and write
 * rules as the free-server reply, but is tagged as a SelectGameServer command. SetValue fills only
 * the fields whose keys are present, and GetPacket always writes Result and LoadLevel, adding
 * Address when it is set.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.LoadBalancing;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// ゲームサーバ選択結果パケット
    /// </summary>
    [PacketAutoSerialize]
    public class SelectGameServerRes : PacketContainerBase, Geo.Common.Packet.IMasterServerPacket, ISelectGameServerResponse
    {
        private enum ParameterCode : byte
        {
            /// <summary>結果</summary>
            Result = 0,

            /// <summary>接続先のサーバ情報</summary>
            Address = 1,

            /// <summary>負荷状態</summary>
            LoadLevel = 2,
        }

        /// <summary>
        /// Because the upper-case names are aliases, ERROR equals Fail and both go on the wire as
        /// 1. With duplicate values, ToString may report either name.
        /// </summary>
        public enum ResultCode : byte
        {
            /// <summary>正常終了</summary>
            Ok = 0,

            /// <summary>システムエラー</summary>
            Fail = 1,

            /// <summary>このゲームサーバは満席である</summary>
            ServerFull = 2,
            // The same values under the names the client uses.
            OK = Ok,
            ERROR = Fail,
            FULL = ServerFull,
        }

        /// <summary>
        /// A fixed command value that distinguishes this reply from SelectFreeGameServerRes.
        /// </summary>
        public MasterServerCommandType Command
        {
            get
            {
                return MasterServerCommandType.SelectGameServer;
            }
        }

        /// <summary>処理結果</summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
        public ResultCode Result { get; set; }

        /// <summary>接続先のゲームサーバ情報</summary>
        [PacketParameter(Code = (byte)ParameterCode.Address, IsOptional = true)]
        public string Address { get; set; }

        /// <summary>サーバの負荷状態</summary>
        [PacketParameter(Code = (byte)ParameterCode.LoadLevel, IsOptional = true)]
        public FeedbackLevel LoadLevel { get; set; }


        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // A missing key leaves the property unchanged. For example, on a new object, a
            // dictionary holding only code 0 with value 2 gives ServerFull and a null Address.
            if (parameters.ContainsKey((byte)ParameterCode.Result))
            {
                this.Result = (ResultCode)parameters[(byte)ParameterCode.Result];
            }

            if (parameters.ContainsKey((byte)ParameterCode.Address))
            {
                this.Address = (string)parameters[(byte)ParameterCode.Address];
            }

            if (parameters.ContainsKey((byte)ParameterCode.LoadLevel))
            {
                this.LoadLevel = (FeedbackLevel)parameters[(byte)ParameterCode.LoadLevel];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _dic = new Dictionary<byte, object>();
            _dic[(byte)ParameterCode.Result] = Result;

            // Address is skipped when it is null, so the receiver's ContainsKey check also leaves
            // its Address null.
            if (Address != null)
            {
                _dic[(byte)ParameterCode.Address] = Address;
            }

            _dic[(byte)ParameterCode.LoadLevel] = LoadLevel;
            return _dic;
        }


        public SelectGameServerRes() : base()
        {
        }

        public SelectGameServerRes(Dictionary<byte, object> parameters) : base(parameters)
        {
        }
    }
}
