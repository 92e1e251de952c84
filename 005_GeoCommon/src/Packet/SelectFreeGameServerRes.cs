/*
 * Master-server reply to a free game server selection, carrying a result code, the address of the
 * chosen server and its load level. SetValue and GetPacket map these three fields to codes 0 to 2,
 * and Command tags the packet as a SelectFreeGameServer command.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.LoadBalancing;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{

    /// <summary>
    /// フリーゲームサーバ選択結果パケット
    /// </summary>
    [PacketAutoSerialize]
    public class SelectFreeGameServerRes : PacketContainerBase, Geo.Common.Packet.IMasterServerPacket, ISelectGameServerResponse
    {
        private enum ParameterCode
        {
            Result = 0,
            Address = 1,
            LoadLevel = 2,
        }

        public enum ResultCode : byte
        {
            /// <summary>正常終了</summary>
            Ok = 0,

            /// <summary>システムエラー</summary>
            Fail = 1,

            /// <summary>このゲームサーバは満席である</summary>
            ServerFull = 2,
        }

        /// <summary>
        /// A fixed command value that distinguishes this reply from SelectGameServerRes, whose
        /// fields and codes are the same.
        /// </summary>
        public MasterServerCommandType Command
        {
            get
            {
                return MasterServerCommandType.SelectFreeGameServer;
            }
        }

        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
        public ResultCode Result { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.Address, IsOptional = true)]
        public string Address { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.LoadLevel, IsOptional = true)]
        public FeedbackLevel LoadLevel { get; set; }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // All three codes are optional on read, and a missing key leaves the property
            // unchanged. On a new object, an empty dictionary therefore yields Ok, a null Address
            // and the zero value of FeedbackLevel.
            if (parameters.ContainsKey((byte)ParameterCode.Result))
            {
                Result = (ResultCode)parameters[(byte)ParameterCode.Result];

            }

            if (parameters.ContainsKey((byte)ParameterCode.Address))
            {
                Address = (string)parameters[(byte)ParameterCode.Address];
            }

            if (parameters.ContainsKey((byte)ParameterCode.LoadLevel))
            {
                LoadLevel = (FeedbackLevel)parameters[(byte)ParameterCode.LoadLevel];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            // Result and LoadLevel are always written, and Address only when it is non-null. A
            // reply without an address therefore carries only codes 0 and 2.
            Dictionary<byte, object> _dic = new System.Collections.Generic.Dictionary<byte, object>();
            _dic[(byte)ParameterCode.Result] = this.Result;

            if (this.Address != null)
            {
                _dic[(byte)ParameterCode.Address] = Address;
            }

            _dic[(byte)ParameterCode.LoadLevel] = this.LoadLevel;
            return _dic;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectFreeGameServerRes() : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">生成のためのパラメータ</param>
        public SelectFreeGameServerRes(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }
    }
}
