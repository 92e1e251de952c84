/*
 * Builds the response to a mail goods request. It carries a result code, the kind of goods
 * received and the inventory the goods went to. The three fields use keys 0 to 2 from the private
 * ParameterCode enum, and GetPacket stores them as boxed enum values that SetValue unboxes again.
 * Command returns GetGoods, pairing it with the request.
 */
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class GetMailGoodsRes : MailPacketBase
    {
        /// <summary>
        /// 結果コード
        /// </summary>
        public enum ResultCode:int
        {
            /// <summary>
            /// アイテム受け取り成功
            /// </summary>
            Success         = 0,

            /// <summary>
            /// アイテム受け取り失敗：格納先所持数上限
            /// </summary>
            FullStorage     = 1,
            /// <summary>
            /// アイテム受け取り失敗：受け取り対象なし
            /// </summary>
            NoSuchGoods     = 2,
            /// <summary>
            /// 不明なエラー
            /// </summary>
            UnknownError    = 3,
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Unboxing to an enum only works when the boxed value's underlying type matches the
            // enum's. ResultCode is int, so a boxed ResultCode or a boxed int both work here.
            Result          = (ResultCode)      parameters[(byte)ParameterCode.Result];
            Goods           = (MailGoodsType)   parameters[(byte)ParameterCode.Goods];
            ItemInventory   = (InventoryType)   parameters[(byte)ParameterCode.ItemInventory];
            return true; 
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            // The enum is stored boxed as itself, not as its number. SetValue reads it back with a
            // matching unbox.
            _parameters[(byte)ParameterCode.Result]             = Result;
            _parameters[(byte)ParameterCode.Goods]              = Goods;
            _parameters[(byte)ParameterCode.ItemInventory]      = ItemInventory;
            return _parameters;
        }

        public override MailCommandType Command { get { return MailCommandType.GetGoods; } }

        /// <summary>
        /// 結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional=false)]
        public ResultCode   Result{ get; set; } 

        /// <summary>
        /// 受け取り物の種別
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Goods, IsOptional=false)]
        public MailGoodsType    Goods{ get; set; }

        /// <summary>
        /// 格納先
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ItemInventory, IsOptional=false)]
        public InventoryType    ItemInventory{ get; set; }

        public GetMailGoodsRes()
        {
        }

        /// <summary>
        /// The server side uses this to fill every field in one step before calling GetPacket.
        /// </summary>
        public GetMailGoodsRes( ResultCode _result, MailGoodsType _goods, InventoryType _itemInventory )
        {
            Result          = _result;
            Goods           = _goods;
            ItemInventory   = _itemInventory;
        }

        public GetMailGoodsRes( Dictionary<byte, object> _parameters )
            : base(_parameters)
        {
        }

        /// <summary>
        /// Each key must stay unique and match the Code on the property attributes.
        /// </summary>
        enum ParameterCode : byte
        {
            Result          = 0,
            Goods           = 1,
            ItemInventory   = 2,
        }

    }
}
