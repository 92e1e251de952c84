/*
 * Server reply to a shop purchase that carries only a RequestResult under code 0. Unlike the other
 * packets, it derives from PacketBase and reports its response code as a literal byte through
 * Code.
 */
using Garnorex.Photon.Packet;
using System.Collections.Generic;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class ShopItemBuyRes : PacketBase
    {
        private enum ParameterCode : byte
        {
            Result = 0,
        }

        /// <summary>実行結果</summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = false)]
        public RequestResult Result { get; set; }
        

        #region 公開メソッドのオーバーライド

        /// <summary>
        /// Dictionaryからパラメータをセットする事で値を設定します
        /// </summary>
        /// <param name="parameters">名前DictionaryのKeyにPacketParamに記載したCode番号、ValueにCodeに対応した値を格納したもの</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Code 0 is required: a dictionary without it makes the indexer throw
            // KeyNotFoundException.
            Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            return true;
        }

        /// <summary>
        /// Dictionaryでパケットを返します
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _dic = new Dictionary<byte, object>();
            _dic[(byte)ParameterCode.Result] = this.Result;
            return _dic;
        }

        /// <summary>レスポンスコードを返します</summary>
        public override byte Code
        {
            // Returned as a fixed byte rather than through a PacketCode enum member, so it has to
            // be kept in step with the receiving side by hand.
            get { return 21; }
        }

        #endregion 公開メソッドのオーバーライド

        #region コンストラクタ

        /// <summary>パラメータ無しのコンストラクタ</summary>
        public ShopItemBuyRes() : base() { }

        /// <summary>Dictionaryのコンストラクタ</summary>
        public ShopItemBuyRes(Dictionary<byte, object> _parameters) : base(_parameters) { }

        /// <summary>SetValueを使用する必要のないパラメータ有りコンストラクタ</summary>
        public ShopItemBuyRes(RequestResult _request_result)
        {
            // Sets the result directly, so the packet is ready for GetPacket without a SetValue
            // call.
            Result = _request_result;

        }

        #endregion コンストラクタ
    }
}
