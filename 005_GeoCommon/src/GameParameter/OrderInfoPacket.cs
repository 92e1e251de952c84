/*
 * Carries one order's acceptance data as a dictionary that maps byte codes to boxed values.
 * GetPacket writes every field under its code, and SetValue reads the fields back, treating the
 * remaining-time and limit-date codes as optional. The expiry is stored only in
 * LimitDateParameter, as a 64-bit value from DateTime.ToBinary, and both LimitDate and NonLimit
 * are derived from that one value, where 0 means no expiry.
 */
using System;
using System.Collections.Generic;
using Geo.Common.Packet;
using Garnorex;
using Garnorex.Photon.Packet;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// オーダー受注情報用
    /// </summary>
    [PacketAutoSerialize]
    public class OrderInfoPacket : PacketContainerBase
    {
        /// <summary>
        /// パラメータに使うコード
        /// </summary>
        private enum ParameterCode
        {
            /// <summary>
            /// Codes are implicit ordinals starting at 0 (OrderId is 0, LimitDate is 4), so
            /// inserting or reordering members changes the codes sent on the wire.
            /// </summary>
            OrderId
            , RemainTime
            , QuickMatch
            , EventFlag
            , LimitDate
        }
        
        /// <summary>
        /// オーダーID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.OrderId)]
        public int OrderId { get; set; }
        /// <summary>
        /// 残り時間(秒)
        /// 0はサーバー側の設定で無期限。無期限以外は必ず差し込む
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.RemainTime,
            IsOptional = true)]
        [Obsolete("残り時間ではなく、有効期限の日時を送信する形にします")]
        public int RemainTime { get; set; }
        /// <summary>
        /// クイックマッチ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.QuickMatch)]
        public int QuickMatch { get; set; }
        /// <summary>
        /// イベントフラグ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EventFlag)]
        public int EventFlag { get; set; }

        /// <summary>
        /// 有効期限の日付フィールド
        /// パラメータシリアライズ用
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.LimitDate,
            IsOptional = true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public Int64 LimitDateParameter { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public OrderInfoPacket() { }

        /// <summary>
        /// Builds an order with an expiry; the date goes through LimitDate's setter, so only its
        /// binary encoding is kept.
        /// </summary>
        public OrderInfoPacket(int _orderid, DateTime _limit)
        {
            this.OrderId = _orderid;
            this.LimitDate = _limit;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters"></param>
        public OrderInfoPacket(Dictionary<byte, object> _parameters)
            : base(_parameters) { }

        /// <summary>
        /// 無期限かどうか
        /// falseなら期限あり
        /// </summary>
        public bool NonLimit
        {
            get
            {
                // Zero is the default of the stored long and marks no expiry; any DateTime whose
                // ToBinary is 0, such as default(DateTime), also reads back as no limit.
                return this.LimitDateParameter == 0;
            }
        }
        

        /// <summary>
        /// 有効期限の日付
        /// 日付型を持つプロパティ
        /// </summary>
        public DateTime LimitDate
        {
            get
            {
                // With no expiry the largest DateTime is returned, so a check like now < LimitDate
                // stays true; otherwise FromBinary restores the ticks and the Kind.
                if (this.NonLimit) return DateTime.MaxValue;
                else return DateTime.FromBinary(this.LimitDateParameter);
            }
            internal set
            {
                // ToBinary packs the Kind together with the ticks, so the stored value is meant
                // for FromBinary and is not plain ticks.
                this.LimitDateParameter = value.ToBinary();
            }
        }

        /// <summary>
        /// パラメーターからパケットの値へ変換
        /// </summary>
        /// <param name="parameters">パケット・パラメーター</param>
        /// <returns>変換が成功したかどうか</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // These are required codes: a missing key throws KeyNotFoundException, and a value not
            // boxed as int throws InvalidCastException, because unboxing needs the exact type.
            this.OrderId = (int)parameters[(byte)ParameterCode.OrderId];
            if (parameters.ContainsKey((byte)ParameterCode.RemainTime))
            {
                this.RemainTime = (int)parameters[(byte)ParameterCode.RemainTime];
            }
            this.QuickMatch = (int)parameters[(byte)ParameterCode.QuickMatch];
            this.EventFlag = (int)parameters[(byte)ParameterCode.EventFlag];

            // The expiry is read only when present and must be boxed as long; when it is absent,
            // the stored value is left unchanged.
            if (parameters.ContainsKey((byte)ParameterCode.LimitDate))
            {
                this.LimitDateParameter = (long)parameters[(byte)ParameterCode.LimitDate];
            }

            // Returns true on every path; bad input shows up as an exception instead.
            return true;
        }

        /// <summary>
        /// パケットの値をバイト配列に変換
        /// </summary>
        /// <returns>変換されたパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            // Optional codes are written too, so every dictionary produced here carries all five
            // keys.
            parameters[(byte)ParameterCode.OrderId] = this.OrderId;
            parameters[(byte)ParameterCode.RemainTime] = this.RemainTime;
            parameters[(byte)ParameterCode.QuickMatch] = this.QuickMatch;
            parameters[(byte)ParameterCode.EventFlag] = this.EventFlag;
            parameters[(byte)ParameterCode.LimitDate] = this.LimitDateParameter;

            return parameters;
        }
    }
}
