/*
 * A retryable request naming one player by id, sent as an int under parameter key 11. GetPacket
 * always writes that key, and SetValue reads it back with no presence check, so a payload without
 * key 11 throws KeyNotFoundException. The default constructor chains to the int constructor with
 * 0, and the dictionary constructor defers to RetryableRequestPacketBase.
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
    /// プレイヤーリテインリクエストパケット.
    /// </summary>
    [PacketAutoSerialize]
    public class RetainPlayerReq : RetryableRequestPacketBase
    {
        /// <summary>ペイロードのキー.</summary>
        private enum ParameterCode : byte
        {
            /// <summary>
            /// プレイヤーID.
            /// </summary>
            Id = 11,
        }
        #region フィールド

        /// <summary>プレイヤーID.</summary>
        private int playerId;
        #endregion
        #region プロパティ
        /// <summary>
        /// プレイヤーID.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = false)]
        public int PlayerId
        {
            get { return this.playerId; }
            set { this.playerId = value; }
        }

        /// <summary>
        /// Jsonのパラメータをセットします.
        /// </summary>
        /// <param name="parameters">JSonのパラメータ.</param>
        /// <returns>常にtrue.</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The key here is 11, not 0 as in the other packets shown, and both directions go
            // through ParameterCode.Id. The value must be boxed as int, or the unbox throws
            // InvalidCastException.
            this.PlayerId = (int)parameters[(byte)ParameterCode.Id];
            // Returns true whenever the read above does not throw.
            return true;
        }

        /// <summary>
        /// パケットコード値（他のイベントクラスとバッティングしないよう注意）.
        /// </summary>
        public override RequestCode PacketCode
        {
            get { return RequestCode.RetainPlayer; }
        }

        /// <summary>
        /// パラメータをセットします.
        /// </summary>
        /// <returns>パケットデータ。</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> l_paramter = new Dictionary<byte, object>();
            // The indexer assignment would overwrite an existing key, but the dictionary is new,
            // so it holds exactly this one entry.
            l_paramter[(byte)ParameterCode.Id] = this.PlayerId;

            return l_paramter;
        }

        #endregion
        #region 基本メソッド
        /// <summary>
        /// デフォルトコンストラクタ.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RetainPlayerReq()
            : this(0)
        {
        }
        /// <summary>
        /// パラメータからコンストラクトする.
        /// </summary>
        /// <param name="playerId">プレイヤーID.</param>
        public RetainPlayerReq(int playerId)
        {

            // Any int is accepted without a range check, including the 0 that the default
            // constructor passes in.
            this.PlayerId = playerId;
        }

        /// <summary>
        /// パラメータ付きコンストラクタ.
        /// </summary>
        /// <param name="_parameters">パケットパラメータデータ。</param>
        public RetainPlayerReq(Dictionary<byte, object> _parameters) : base(_parameters)
        {

        }
        #endregion
    } // class RetainPlayerReq.
} // namespace Geo.Common.Packet
