/*
 * Asks the server to dismantle one arms item, identified by its unique ID. GetPacket sends that ID
 * under key 0, and SetValue reads it back.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 武具分解リクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsDismantleReq : RequestPacketBase
    {
        /// <summary>
        /// ゲームパラメータ用コード
        /// </summary>
        enum ParameterCode : byte
        {
            /// <summary>分解対象の武具のアイテムユニークID. (Long)</summary>
            ItemUniqueId = 0,
        }

        /// <summary>
        /// 初期化用コンストラクタ
        /// </summary>
        public ArmsDismantleReq() : base() { }

        /// <summary>
        /// パケット中のパラメータからインスタンスを初期化します
        /// </summary>
        public ArmsDismantleReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_target_item_unique_id">武器のユニークID</param>
        public ArmsDismantleReq(long _target_item_unique_id)
            : base()
        {
            // This is the only field the request carries.
            this.TargetItemUniqueId = _target_item_unique_id;
        }

        #region パケット変換
        /// <summary>
        /// パケットのパラメータから値を設定します
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            if (parameters.ContainsKey((byte)ParameterCode.ItemUniqueId))
            {
                // The value must be a boxed long; a boxed int would throw InvalidCastException on
                // unboxing. If the key is absent, the ID keeps its prior value (0 on a fresh
                // instance).
                this.TargetItemUniqueId = (long)parameters[(byte)ParameterCode.ItemUniqueId];
            }
            return true;
        }

        /// <summary>
        /// 送信用のパラメータを作成します
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            // Always written, even when the ID is 0.
            packet[(byte)ParameterCode.ItemUniqueId] = this.TargetItemUniqueId;
            return packet;
        }

        /// <summary>
        /// パケットコード
        /// </summary>
        public override RequestCode PacketCode { get { return RequestCode.ArmsDismantle; } }
        #endregion

        #region パラメータ
        /// <summary>
        /// 分解対象の武具のアイテムユニークID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ItemUniqueId, IsOptional = true)]
        public long TargetItemUniqueId { get { return m_TargetItemUniqueId; } set { m_TargetItemUniqueId = value; } }
        /// <summary>
        /// 上記「武具のユニークID」用のワーク変数
        /// </summary>
        private long m_TargetItemUniqueId;
        #endregion
    }
}
