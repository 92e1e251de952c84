/*
 * Holds one equipped item as a unique ID (long) and a master ID (int) and converts it to and from
 * a two-entry parameter dictionary under codes 0 and 1. It serves only as nested content, because
 * reading its Code property throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// 装備Packetクラス
    /// </summary>
    [PacketAutoSerialize]
    public class EquipPacket
        : PacketBase
    {
        /// <summary>
        /// Packetパラメータコード
        /// </summary>
        private enum ParameterCode
            : byte
        {
            /// <summary>
            /// 装備ID
            /// </summary>
            ItemUniqueID,

            /// <summary>
            /// 装備マスターID
            /// </summary>
            ItemMasterID,

            /// <summary>
            /// Packetパラメータの最大値
            /// </summary>
            MAX_PARAMS_NUM,

        }

        /// <summary>
        /// 装備ID
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemUniqueID, IsOptional = false)]
        public long ItemUniqueID { get; set; }

        /// <summary>
        /// 装備マスターID
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemMasterID, IsOptional = false)]
        public int ItemMasterID { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public EquipPacket()
            : base()
        {
        }

        /// <summary>
        /// 内容リゾルバ用コンストラクタ
        /// </summary>
        /// <param name="parameters">Photon ContentResolver から渡された Paramater</param>
        public EquipPacket(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// パケットパラメータの設定値取得
        /// </summary>
        /// <param name="parameters">抽出後のパラメータ</param>
        /// <returns>設定完了後のパラメータ</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both codes are required: a missing key throws KeyNotFoundException, and the values
            // must be a boxed long and a boxed int respectively, or the casts throw
            // InvalidCastException.
            this.ItemUniqueID = (long)parameters[(byte)ParameterCode.ItemUniqueID];
            this.ItemMasterID = (int)parameters[(byte)ParameterCode.ItemMasterID];

            return true;
        }

        /// <summary>
        /// パケットパラメータの取得
        /// </summary>
        /// <returns>設定後のパケットパラメータ</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            // Both IDs are written on every call with the same boxed types SetValue expects, so
            // the dictionary round-trips unchanged.
            _parameters[(byte)ParameterCode.ItemUniqueID] = ItemUniqueID;
            _parameters[(byte)ParameterCode.ItemMasterID] = ItemMasterID;

            return _parameters;
        }

        /// <summary>
        /// Packetコード
        /// </summary>
        public override byte Code
        {
            // Always throws, so this packet cannot be sent on its own code.
            get { throw new NotSupportedException(); }
        }
    }
}
