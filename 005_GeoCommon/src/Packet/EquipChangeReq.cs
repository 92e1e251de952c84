/*
 * Requests an equipment change by sending a whole player equipment parameter, nested as one
 * dictionary under code 0. The request holds a PlayerEquipPacketParameter from construction
 * onward. SetEquipItemForCange records items in it by part type, and GetEquipParameter returns
 * that same instance. The EquipPacketParameter property converts it to and from a dictionary on
 * each get and set, which is how GetPacket and SetValue reach it.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 装備変更の依頼
    /// </summary>
    [PacketAutoSerialize]
    public class EquipChangeReq : RetryableRequestPacketBase
    {
        #region # 通信

        /// <summary>
        /// パケット解析
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The key is required. Assigning through the property passes the dictionary to the
            // held parameter's SetValue instead of replacing the object.
            this.EquipPacketParameter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.EquipPacketParameter];

            return true;
        }

        /// <summary>
        /// パケット生成
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            packet[(byte)ParameterCode.EquipPacketParameter] = this.EquipPacketParameter;

            return packet;
        }

        /// <summary>
        /// パケットID
        /// </summary>
        public override RequestCode PacketCode { get { return RequestCode.EquipChange; } }
        #endregion

        #region 装備内容
        /// <summary>装備パラメータ</summary>
        private PlayerEquipPacketParameter equip_packet_parameter = new PlayerEquipPacketParameter();

        /// <summary>送信用のパラメータ</summary>
        [PacketParameter(Code = (byte)ParameterCode.EquipPacketParameter)]
        public Dictionary<byte, object> EquipPacketParameter
        {
            // Every read builds the dictionary from the parameter's current state, so changes made
            // through SetEquipItemForCange or GetEquipParameter show up in the next GetPacket.
            get { return equip_packet_parameter.GetPacket(); }
            set { this.equip_packet_parameter.SetValue(value); }
        }

        /// <summary>変更する装備パラメータを取得する</summary>
        /// <returns></returns>
        public PlayerEquipPacketParameter GetEquipParameter() { return this.equip_packet_parameter; }

        /// <summary>装着部位へセットする</summary>
        /// <param name="_parts_type"></param>
        /// <param name="_src_item_unique_id"></param>
        public void SetEquipItemForCange(EquipPartsType _parts_type, long _src_item_unique_id)
        {
            // Only the unique ID is set on the new EquipPacket, so its other fields keep their
            // defaults when it is stored for the part type.
            EquipPacket new_equip_item = new EquipPacket();
            new_equip_item.ItemUniqueID = _src_item_unique_id;

            // セット
            this.equip_packet_parameter.SetEquipPacket(_parts_type, new_equip_item);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// 装備変更の依頼
        /// </summary>
        public EquipChangeReq() : base() { }

        /// <summary>
        /// 装備変更の依頼
        /// </summary>
        /// <param name="_parameters">受信したRequestPacket</param>
        public EquipChangeReq(Dictionary<byte, object> _parameters) : base(_parameters) { }
        #endregion

        /// <summary>
        /// MAX_PARAMS_NUM equals 1, the number of codes declared before it. It is not a key that
        /// GetPacket writes.
        /// </summary>
        private enum ParameterCode
        {
            /// <summary>装備変更パケット</summary>
            EquipPacketParameter,

            /// <summary>パラメータ数</summary>
            MAX_PARAMS_NUM,
        }
    }
}
