/*
 * Returns a block of log text as a response packet whose only parameter, Text, is stored as a
 * string under key 0. GetPacket and SetValue write and read that single key, and PacketCode ties
 * the packet to ResponseCode.ExportLog.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class ExportLogRes : ResponsePacketBase
    {
        /// <summary>
        /// パラメータコード定義
        /// </summary>
        private enum ParameterCode : byte
        {
            Text = 0,
        }

        // パケットコード
        override public ResponseCode PacketCode
        {
            get
            {
                return ResponseCode.ExportLog;
            }
        }

        override public bool SetValue(Dictionary<byte, object> parameters)
        {
            // The string cast passes a null value through unchanged. A dictionary without key 0,
            // however, throws KeyNotFoundException instead of making the method return false.
            Text = (string)parameters[(byte)ParameterCode.Text];
            return true;
        }

        override public Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.Text] = Text;
            return parameters;
        }

        [PacketParameter(Code = (byte)ParameterCode.Text, IsOptional = false)]
        public string Text { get; set; }

        /// <summary>
        /// デフォルトコンストラクタを定義しておかねば、
        /// JSONからの自動変換ライブラリにかけられん。
        /// </summary>
        public ExportLogRes() { }
        public ExportLogRes(string _text)
        {
            Text = _text;
        }
        /// <summary>
        /// 受信パケットからデータクラスを取得するためのコンストラクタ。
        /// </summary>
        /// <param name="_parameters">受信パケットに書かれているパラメータ</param>
        public ExportLogRes(Dictionary<byte, object> _parameters) : base(_parameters) { }
    }
} // namespace Geo.Common.Packet
