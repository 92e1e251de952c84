/*
 * A retryable request carrying one recovery type under parameter key 0. GetPacket always writes
 * that key, while SetValue reads it only when present and otherwise keeps the current value. The
 * default constructor leaves the type at its default, and the dictionary constructor hands the
 * parameters to RetryableRequestPacketBase.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common;
    using Geo.Common.GameParameter;
    using Geo.Common.PacketCode;
    using System;               // DateTime
    using System.Collections.Generic;
    using System.Diagnostics;   // Debug
    using System.Xml;           // XmlElement

    /// <summary>
    /// 復活リクエストパケット.
    /// </summary>
    [PacketAutoSerialize]
    public class RecoveryReq : RetryableRequestPacketBase
    {
        /// <summary>
        /// This enum is not byte-based, but its only member is 0, so the (byte) casts below give
        /// key 0.
        /// </summary>
        private enum ParameterCode
        {
            /// <summary>
            /// This key number must match the key the receiving side uses for the recovery type.
            /// </summary>
            RecoveryType,
        }
        #region フィールド

        private RecoveryType recoveryType;

        #endregion

        #region プロパティ

        /// <summary>
        /// Jsonのパラメータをセットします.
        /// </summary>
        /// <param name="parameters">プロパティ.</param>
        /// <returns>セット情報が有効ならばtrue.</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // A missing key leaves RecoveryType unchanged. When the key is present, the stored
            // object must unbox to the enum's type, or the cast throws InvalidCastException.
            if (parameters.ContainsKey((byte)ParameterCode.RecoveryType)) { this.RecoveryType = (RecoveryType)parameters[(byte)ParameterCode.RecoveryType]; }
            // Returns true even when the key was absent.
            return true;
        }

        /// <summary>
        /// パケットコード値（他のイベントクラスとバッティングしないよう注意）.
        /// </summary>
        public override RequestCode PacketCode
        {
            get { return RequestCode.Recovery; }
        }

        /// <summary>
        /// パラメータをセットします.
        /// </summary>
        /// <returns>パラメータ.</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> l_paramter = new Dictionary<byte, object>();

            // The key is written even when RecoveryType was never set, so the enum's default value
            // is sent in that case.
            l_paramter[(byte)ParameterCode.RecoveryType] = this.RecoveryType;

            return l_paramter;
        }

        /// <summary>
        /// 復活種別.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.RecoveryType, IsOptional = true)]
        public RecoveryType RecoveryType
        {
            get { return this.recoveryType; }
            set { this.recoveryType = value; }
        }
        #endregion

        #region 基本メソッド
        /// <summary>
        /// デフォルトコンストラクタ.
        /// </summary>
        public RecoveryReq()
        {

        }
        /// <summary>
        /// パラメータからコンストラクトする.
        /// </summary>
        /// <param name="_parameters">パラメータ.</param>
        public RecoveryReq(Dictionary<byte, object> _parameters) : base(_parameters)
        {

        }
        #endregion
    }
}
