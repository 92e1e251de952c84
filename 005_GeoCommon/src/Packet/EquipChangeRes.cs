/*
 * Carries the outcome of an equipment change as a single byte under code 0. The constructor that
 * takes EquipChangeResponseCode converts the enum to that byte, and SetValue and GetPacket move it
 * as a plain byte. ChangeResponse therefore holds the enum's numeric value, for example 0 for
 * Success and 1 for InvalidParameter.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 装備変更の成否
    /// </summary>
    [PacketAutoSerialize]
    public class EquipChangeRes : ResponsePacketBase
    {
        #region # 列挙型
        /// <summary>
        /// 装備変更時の成否状態
        /// </summary>
        public enum EquipChangeResponseCode : byte
        {
            /// <summary>
            /// Success is 0 and InvalidParameter is 1 by declaration order, and EquipOk equals 0.
            /// Inserting members before InvalidParameter would change the numbers sent.
            /// </summary>
            Success,

            InvalidParameter,
            // The same values under the names the client uses.
            EquipOk = Success,
        }
        #endregion

        #region # 通信
        #region 解析
        /// <summary>
        /// 受信したパケットを武器情報へセットする
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The unboxing cast needs the value to be boxed as byte, which GetPacket provides. A
            // boxed int or enum under this key would throw InvalidCastException, and a missing key
            // throws KeyNotFoundException.
            this.ChangeResponse = (byte)parameters[(byte)ParameterCode.EquipChangeResponseCode];

            return true;
        }
        #endregion

        #region 生成
        /// <summary>
        /// 武器情報をパケットへ設定する
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.EquipChangeResponseCode] = this.ChangeResponse;

            return packet;
        }
        /// <summary>
        /// パケットID
        /// </summary>
        public override ResponseCode PacketCode { get { return ResponseCode.EquipChange; } }
        #endregion
        
        /// <summary>変更後の結果</summary>
        [PacketParameter(Code = (byte)ParameterCode.EquipChangeResponseCode)]
        public byte ChangeResponse { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// 武器の成否状態
        /// </summary>
        public EquipChangeRes() : base() { }

        /// <summary>
        /// 武器の成否状態
        /// </summary>
        /// <param name="_response_code">装備変更成否</param>
        public EquipChangeRes(EquipChangeResponseCode _response_code)
            : base()
        {
            // The enum is stored as its numeric value, so InvalidParameter, for example, is stored
            // as 1.
            this.ChangeResponse = (byte)_response_code;
        }

        /// <summary>
        /// 武器の成否状態
        /// </summary>
        /// <param name="_parameters">受信したRequestPacket</param>
        public EquipChangeRes(Dictionary<byte, object> _parameters) : base(_parameters) { }
        #endregion

        private enum ParameterCode
        {
            EquipChangeResponseCode,
        }
    }
}
