/*
 * Asks for the equipment list of one player and sends that player's ID under code 0. GetPacket
 * writes TargetPlayerID, SetValue reads it back with the same code, and PacketCode marks the
 * message as RequestCode.EquipList.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 装備リストの要求
    /// </summary>
    [PacketAutoSerialize]
    public class EquipListReq : RetryableRequestPacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        private enum ParameterCode : byte
        {
            TargetPlayerID = 0,
        }

        #region # 通信

        /// <summary>
        /// パケット解析
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The key is required and must hold a boxed int. Anything else makes the indexer or
            // the unboxing cast throw, and the method returns true whenever it does not.
            this.TargetPlayerID = (int)parameters[(byte)ParameterCode.TargetPlayerID];

            return true;
        }

        /// <summary>
        /// パケット生成
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.TargetPlayerID] = this.TargetPlayerID;

            return packet;
        }
        /// <summary>
        /// パケットID
        /// </summary>
        public override RequestCode PacketCode { get { return RequestCode.EquipList; } }
        #endregion

        #region パケットに設定された要求情報
        /// <summary>取得したいデータのプレイヤーID</summary>
        [PacketParameter(Code = (byte)ParameterCode.TargetPlayerID)]
        public int TargetPlayerID { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// 装備リストの要求
        /// </summary>
        public EquipListReq() : base() { }

        /// <summary>
        /// 装備リストの要求
        /// </summary>
        /// <param name="_parameters">受信したRequestPacket</param>
        public EquipListReq(Dictionary<byte, object> _parameters) : base(_parameters) { }

        /// <summary>
        /// 装備リストの要求
        /// </summary>
        /// <param name="_target_player_id">要求するプレイヤーのID</param>
        public EquipListReq(int _target_player_id) : base()
        {
            // This constructor chains straight to base() rather than this(), which gives the same
            // result here because the parameterless constructor adds nothing.
            this.TargetPlayerID = _target_player_id;
        }
        #endregion
    }
}
