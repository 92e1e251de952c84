/*
 * Carries the outcome of an item disposal request as a response packet with a single RequestResult
 * stored under parameter key 0. GetPacket and SetValue mirror each other: GetPacket writes Result
 * into a fresh dictionary, and SetValue reads it back from the same key.
 */
using System.Collections.Generic;

using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class DisposeItemRes : ResponsePacketBase
    {
        /// <summary>
        /// パラメータのコード情報。
        /// </summary>
        private const byte ResultParameter = 0;

        // パケットコード
        public override ResponseCode PacketCode
        {
            get
            {
                return ResponseCode.DisposeItem;
            }
        }

        /// <summary>
        /// Reads key 0 and unboxes it to RequestResult. If the key is missing, it throws
        /// KeyNotFoundException rather than returning false, so whenever the method returns, it
        /// returns true.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            Result = (RequestResult)parameters[ResultParameter];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call, so a caller can add to or change the
            // returned map without affecting Result.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[ResultParameter] = Result;
            return parameters;
        }

        [PacketParameter(Code = ResultParameter)]
        public RequestResult Result { get; set; }


        ////////////////////////////////////////////////////////////
        // コンストラクタ
        ////////////////////////////////////////////////////////////

        /// <summary>
        /// デフォルトコンストラクタを定義しておかねば、
        /// JSONからの自動変換ライブラリにかけられん。
        /// </summary>
        public DisposeItemRes() : base()
        {
        }

        /// <summary>
        /// 受信パケットからデータクラスを取得するためのコンストラクタ。
        /// </summary>
        /// <param name="_parameters">受信パケットに書かれているパラメータ</param>
        public DisposeItemRes(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }
        /// <summary>
        /// 送信パケットを作成するためのコンストラクタ。
        /// </summary>
        public DisposeItemRes(RequestResult _result)
        {
            Result = _result;
        }
    }

}
