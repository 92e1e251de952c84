/*
 * Returns one player's equipment list, pairing the player's ID under code 0 with the equipment
 * data as a nested dictionary under code 1. The sending constructor flattens a
 * PlayerEquipPacketParameter into that dictionary. On the receiving side,
 * ConvertToEquipPacketParameter turns the dictionary back into a PlayerEquipPacketParameter.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 装備リストの応答
    /// </summary>
    [PacketAutoSerialize]
    public class EquipListRes : ResponsePacketBase
    {
        /// <summary>
        /// パラメータコード
        /// </summary>
        private enum ParameterCode : byte
        {
            PlayerId = 0,
            EquipListParameter = 1,
        }

        #region # 通信

        /// <summary>
        /// パケット解析
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both keys are required. The ID must be boxed as int and the list as Dictionary<byte,
            // object>, or the indexer or the cast throws.
            this.PlayerID = (int)parameters[(byte)ParameterCode.PlayerId];
            this.EquipListParameter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.EquipListParameter];

            return true;
        }

        /// <summary>
        /// パケット生成
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.PlayerId] = this.PlayerID;
            packet[(byte)ParameterCode.EquipListParameter] = this.EquipListParameter;

            return packet;
        }
        /// <summary>
        /// パケットID
        /// </summary>
        public override ResponseCode PacketCode { get { return ResponseCode.EquipList; } }
        #endregion

        #region パケットに設定された応答内容
        /// <summary>要求したプレイヤーのID</summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId)]
        public int PlayerID { get; set; }

        /// <summary>要求した装備情報</summary>
        [PacketParameter(Code = (byte)ParameterCode.EquipListParameter)]
        public Dictionary<byte, object> EquipListParameter { get; set; }

        /// <summary>
        /// パケットの装備情報を装備パケット情報へ変換
        /// </summary>
        public PlayerEquipPacketParameter ConvertToEquipPacketParameter()
        {
            // A new PlayerEquipPacketParameter is built on every call, so two calls give two
            // separate objects from the same dictionary.
            return new PlayerEquipPacketParameter(this.EquipListParameter);
        }
        #endregion


        #region Constructors

        /// <summary>
        /// 装備リストの応答
        /// </summary>
        public EquipListRes() : base() { }

        /// <summary>
        /// 装備リストの応答
        /// </summary>
        /// <param name="_parameters">受信したRequestPacket</param>
        public EquipListRes(Dictionary<byte, object> _parameters) : base(_parameters) { }

        /// <summary>
        /// 装備リストの応答
        /// </summary>
        /// <param name="_player_id">プレイヤーのID</param>
        /// <param name="_parameter">プレイヤーの装備情報</param>
        public EquipListRes(int _player_id, PlayerEquipPacketParameter _parameter)
            : this()
        {
            this.PlayerID = _player_id;
            // _parameter must be non-null. What is stored and sent is the dictionary its GetPacket
            // returns, not the parameter object itself.
            this.EquipListParameter = _parameter.GetPacket();
        }
        #endregion
    }
}
