/*
 * Client request to buy a shop item, naming the shop, the inventory type, the display ID of the
 * goods and an amount. The amount travels as a byte array that BitConverter produces from a 16-bit
 * value, and Amount reads it back. SetValue and GetPacket move all five codes, including the
 * obsolete ItemMasterID, between the properties and a byte-keyed dictionary.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    /// ショップアイテム購入リクエストパケット
    /// </summary>
    [PacketAutoSerialize]
    public class ShopItemBuyReq : RequestPacketBase
    {
        /// <summary>
        /// SetValue reads all five codes with the indexer, so a received dictionary must contain
        /// every key, including the obsolete ItemMasterID, or KeyNotFoundException is thrown.
        /// </summary>
        private enum ParameterCode : byte
        {
            ShopID = 0,
            ItemMasterID = 1,
            InventoryType = 2,
            Amount = 3,
            DisplayID = 4,
        }

        /// <summary>ショップID</summary>
        [PacketParameter(Code = (byte)ParameterCode.ShopID)]
        public Int32 ShopID { get; set; }

        /// <summary>商品マスタID</summary>
        [PacketParameter(Code = (byte)ParameterCode.ItemMasterID)]
        [Obsolete("DisplayID指定方式に変更されました")]
        public Int32 ItemMasterID { get; set; }

        /// <summary>
        /// 購入したい商品の種類
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.InventoryType)]
        public InventoryType Type { get; set; }

        /// <summary>数量(指定する場合のみ)</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)ParameterCode.Amount)]
        public Byte[] AmountPacket { get; set; }
        
        /// <summary>
        /// 商品表示ID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.DisplayID)]
        public Int32 DisplayID { get; set; }

        #region プロパティ

        /// <summary>数量</summary>
        public UInt16 Amount
        {
            get
            {
                // A null array, as after the parameterless constructor, reads as 0.
                if (null == AmountPacket)
                {
                    return 0;
                }
                // Decodes the first two bytes in the machine's byte order, the same order GetBytes
                // used. For example, 300 is sent as {0x2C, 0x01} on a little-endian machine and
                // read back as 300.
                return BitConverter.ToUInt16(AmountPacket, 0);
            }
        }

        #endregion プロパティ

        #region 公開メソッドのオーバーライド

        /// <summary>
        /// Dictionaryからパラメータをセットする事で値を設定します
        /// </summary>
        /// <param name="parameters">名前DictionaryのKeyにPacketParamに記載したCode番号、ValueにCodeに対応した値を格納したもの</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            ShopID = (Int32)parameters[(byte)ParameterCode.ShopID];
            // ItemMasterID is still transferred under code 1 next to DisplayID, so both sides keep
            // the same five-key layout.
            ItemMasterID = (Int32)parameters[(byte)ParameterCode.ItemMasterID];
            Type = (InventoryType)parameters[(byte)ParameterCode.InventoryType];
            AmountPacket = (Byte[])parameters[(byte)ParameterCode.Amount];
            DisplayID = (Int32) parameters[(byte)ParameterCode.DisplayID];
            return true;
        }

        /// <summary>
        /// Dictionaryでパケットを返します
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _dic = new Dictionary<byte, object>();
            _dic[(byte)ParameterCode.ShopID] = ShopID;
            _dic[(byte)ParameterCode.ItemMasterID] = ItemMasterID;
            _dic[(byte)ParameterCode.InventoryType] = Type;
            // AmountPacket is stored even when it is null, so the key is always present for
            // SetValue's indexer on the receiving side.
            _dic[(byte)ParameterCode.Amount] = AmountPacket;
            _dic[(byte)ParameterCode.DisplayID] = DisplayID;
            return _dic;
        }

        /// <summary>
        /// リクエストコードを返します
        /// </summary>
        public override PacketCode.RequestCode PacketCode
        {
            get { return Geo.Common.PacketCode.RequestCode.ShopItemBuy; }
        }

        #endregion 公開メソッドのオーバーライド

        #region コンストラクタ

        /// <summary>
        /// パラメータ無しのコンストラクタ
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ShopItemBuyReq() : base() { }

        /// <summary>
        /// Dictionaryのコンストラクタ
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ShopItemBuyReq(Dictionary<byte, object> _parameters) : base(_parameters) { }

        /// <summary>
        /// パラメータ有りのコンストラクタ
        /// </summary>
        /// <param name="_shop_id">ショップID</param>
        /// <param name="_type">リクエストする商品種別</param>
        /// <param name="_display_id">商品表示ID</param>
        /// <param name="_buy_amount">数量(指定する場合のみ)</param>
        public ShopItemBuyReq(Int32 _shop_id, InventoryType _type, Int32 _display_id, UInt16 _buy_amount)
        {
            // ItemMasterID is not set here and stays 0, so GetPacket sends 0 under code 1. The
            // amount is always encoded, giving a two-byte array even for 0.
            ShopID = _shop_id;
            Type = _type;
            AmountPacket = BitConverter.GetBytes(_buy_amount);
            DisplayID = _display_id;
        }

        #endregion コンストラクタ
    }
}
