/*
 * A retryable request identified only by its RetainPlayerAll code, with no parameters. GetPacket
 * returns an empty dictionary, and SetValue accepts any input and ignores it.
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
    /// 周辺プレイヤーリテインリクエストパケット.
    /// </summary>
    [PacketAutoSerialize]
    public class RetainPlayerAllReq : RetryableRequestPacketBase
    {
        #region プロパティ
        /// <summary>
        /// Jsonのパラメータをセットします.
        /// </summary>
        /// <param name="parameters">JSonのパラメータ.</param>
        /// <returns>常にtrue.</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Nothing is read, so any dictionary, including an empty one, is accepted.
            return true;
        }

        /// <summary>
        /// パケットコード値（他のイベントクラスとバッティングしないよう注意）.
        /// </summary>
        public override RequestCode PacketCode
        {
            // This code alone tells the receiver what is being asked, since the payload is empty.
            get { return RequestCode.RetainPlayerAll; }
        }

        /// <summary>
        /// パラメータをセットします.
        /// </summary>
        /// <returns>パケットデータ。</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new empty dictionary is returned on each call.
            Dictionary<byte, object> l_paramter = new Dictionary<byte, object>();

            return l_paramter;
        }

        #endregion
        #region 基本メソッド
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public RetainPlayerAllReq()
        {
        }

        /// <summary>
        /// パラメータ付きコンストラクタ.
        /// </summary>
        /// <param name="_parameters">パケットパラメータデータ。</param>
        public RetainPlayerAllReq(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }

        #endregion
    } // class RetainPlayerAllReq.
} // namespace Geo.Common.Packet
