/*
 * Carries a signed change in a member's money together with the billing system type that made it.
 * The data travels as a two-entry dictionary: GetPacket writes the amount under key 0 and the
 * system under key 1, and SetValue reads the same keys back, so both keys must be present and the
 * two methods must stay in step.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>メンバ所持金変更通知</summary>
    [PacketAutoSerialize]
    public class ChangeMoneyEvent : EventPacketBase
    {
        /// <summary>処理区分別イベントコード</summary>
        public override EventCode PacketCode { get { return EventCode.MoneyData; } }

        /// <summary>変更された金額</summary>
        /// <remarks>増減があるイベントのため+-が必要</remarks>
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int DeltaMoney { get; set; }

        /// <summary>操作した課金システムタイプ</summary>
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public Geo.Common.GameParameter.ItemSystemType System { get; set; }

        /// <summary>コンストラクタ</summary>
        public ChangeMoneyEvent()
        {
        }

        /// <summary>コンストラクタ</summary>
        public ChangeMoneyEvent( Dictionary<byte, object> _parameters)
            : base( _parameters )
        {
        }

        /// <summary>コンストラクタ</summary>
        public ChangeMoneyEvent( int _delta_money, ItemSystemType _system)
        {
            // The delta is kept as given, so -500 stands for a decrease of 500 and 500 for an
            // increase.
            this.DeltaMoney = _delta_money;
            this.System = _system;
        }

        /// <summary>値をコピーする</summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            // The indexer throws if a key is missing and the unboxing cast throws if the entry
            // holds another type, so this method never reaches a false return.
            this.DeltaMoney = (int)parameters[ (byte)0 ];
            this.System = (ItemSystemType)parameters[ (byte)1 ];
            return true;
        }

        /// <summary>パケットデータを取得する</summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet = new Dictionary<byte, object>();
            
            packet [ (byte)0 ] = this.DeltaMoney;
            packet [ (byte)1 ] = this.System;

            return packet;
        }
    }
}
