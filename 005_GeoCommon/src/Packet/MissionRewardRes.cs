/*
 * Holds the server's reply to a mission reward request as four parameters: a response type, item
 * id and count arrays, and a cash-out price. SetValue reads them from a byte-keyed dictionary and
 * GetPacket writes them back under the same keys 0 to 3. Those keys must stay in step with the
 * PacketParameter codes on the properties. GetRewardData passes the whole object to
 * IRewardDataPacketUtility to build reward elements.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.ObjectModel;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class MissionRewardRes : ResponsePacketBase, IRewardDataPacket, IRewardDataCollection
    {
        //  ミッション報酬受取 レスポンス種別
        public enum ResponseType
        {
            /// <summary>
            /// SetValue casts the stored parameter back to this enum, so reordering or renumbering
            /// these values changes how a received Type is read.
            /// </summary>
            RewardDetails = 0, // 確認可能等
            CashOutPrice = 1, // 換金受取値段決定フェイズ
            FinishResult = 2, // 受取完了フェイズ
            InvalidRequest = 3, // 無効リクエスト
            NothingReword = 4,// 何も報酬を設定されていない。
            IgnoreSelection = 5,// 選択せずへ行く場合に問答無用で接続が切れる処理を避けるため
            InventoryFull = 6,
        };

        #region IRewardDataPacket メンバ

        #region Responseパラメータ

        private ResponseType _type;
        /// <summary>
        /// Codes 0 to 3 on these properties are the same keys SetValue and GetPacket use by hand.
        /// </summary>
        [PacketParameter(Code = (byte)0)]
        public MissionRewardRes.ResponseType Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        private int[] _itemId;
        [PacketParameter(Code = (byte)1)]
        public int[] ItemIdPacket {
            get { return this._itemId; }
            set { this._itemId = value; }
        }

        private int[] _count;
        [PacketParameter(Code = (byte)2)]
        public int[] CountPacket {
            get { return this._count; }
            set { this._count = value; }
        }

        private int _cashOutPrice;
        [PacketParameter(Code = (byte)3)]
        public int CashOutPrice {
            get { return this._cashOutPrice; }
            set { this._cashOutPrice = value; }
        }

        #endregion Responseパラメータ

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // All four keys must be present, or the dictionary indexer throws
            // KeyNotFoundException; a value of the wrong type makes the cast throw instead, so the
            // method returns true only on success.
            this.Type = (ResponseType)parameters[(byte)0];
            this.ItemIdPacket = (int[])parameters[(byte)1];
            this.CountPacket = (int[])parameters[(byte)2];
            this.CashOutPrice = (int)parameters[(byte)3];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> datas = new Dictionary<byte, object>();

            // The arrays are put in by reference, so later changes to ItemIdPacket or CountPacket
            // show up in this dictionary.
            datas[(byte)0] = this.Type;
            datas[(byte)1] = this.ItemIdPacket;
            datas[(byte)2] = this.CountPacket;
            datas[(byte)3] = this.CashOutPrice;

            return datas;
        }

        public override ResponseCode PacketCode
        {
            get { return ResponseCode.MissionReward; }
        }

        public ReadOnlyCollection<IRewardDataElement> GetRewardData()
        {
            return IRewardDataPacketUtility.CreateRewardData(this);
        }

        #endregion IRewardDataPacket メンバ

        #region コンストラクタ

        public MissionRewardRes()
            : base()
        {
        }

        public MissionRewardRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        public MissionRewardRes(ResponseType _type)
            :base()
        {
            this.Type = _type;
            // The price starts at -1 instead of the default 0, so a packet built from just a type
            // sends -1 unless CashOutPrice is set later.
            this.CashOutPrice = -1;
        }

        #endregion コンストラクタ
    }
}
