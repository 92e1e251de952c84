/*
 * Sends a log export command as a single string under code 0. GetPacket writes Command, SetValue
 * reads it back, and PacketCode tags the message as RequestCode.ExportLog.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// ログの出力リクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class ExportLogReq : RequestPacketBase
    {
        #region # 列挙型
        /// <summary>
        /// パラメータ定番
        /// </summary>
        private enum ParameterCode : byte
        {
            /// <summary>
            /// コマンド文字列
            /// </summary>
            Command,
        }
        #endregion

        #region # 通信

        #region 解析
        /// <summary>
        /// サーバーで受信した情報
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The key must be present, or the indexer throws KeyNotFoundException. The cast
            // accepts a null value but throws InvalidCastException for any object that is not a
            // string.
            this.Command = (string)parameters[(byte)ParameterCode.Command];
            return true;
        }
        #endregion

        #region 生成
        /// <summary>
        /// こちら側で送信した情報
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            // A null Command is written as a null value under the key rather than being left out.
            packet[(byte)ParameterCode.Command] = this.Command;
            return packet;
        }
        /// <summary>
        /// パケットID
        /// </summary>
        public override RequestCode PacketCode { get { return RequestCode.ExportLog; } }
        #endregion

        #region パラメータ
        /// <summary>
        /// コマンド文字列
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Command, IsOptional = false)]
        public string Command { get; set; }
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// ログの出力リクエスト
        /// </summary>
        public ExportLogReq() : base() { }

        /// <summary>
        /// ログの出力リクエスト
        /// </summary>
        /// <param name="command">コマンド文字列</param>
        public ExportLogReq(string command) : this()
        {
            // The command text is stored as given, with no check for null or empty.
            this.Command = command;
        }

        /// <summary>
        /// ログの出力リクエスト
        /// </summary>
        /// <param name="_parameters">受信したRequestPacket</param>
        public ExportLogReq(Dictionary<byte, object> _parameters) : base(_parameters) { }
        #endregion
    }
}
