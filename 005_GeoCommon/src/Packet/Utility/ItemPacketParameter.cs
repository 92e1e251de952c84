/*
 * Describes one owned item for the wire. The unique ID, master ID and amount are always present,
 * and the optional armament data consists of parallel skill-ID and skill-level arrays, a
 * durability value, an embedded attribute-enhance packet and an expiration date stored as a
 * DateTime binary long. GetPacket flattens the nested ArmsAttributeEnhancePacketParameter into its
 * own dictionary, and SetValue rebuilds it from that dictionary. ArmsSkill and armsSkillSlotCount
 * read the two skill arrays together by slot index and treat a missing array as no skills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.Item;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// Packetアイテムクラス
    /// </summary>
    [PacketAutoSerialize]
    public class ItemPacketParameter
        : PacketContainerBase
    {
        /// <summary>
        /// パケット用パラメータ定義
        /// </summary>
        private enum ParameterCode
            : byte
        {
            /// <summary>
            /// アイテム固有ID
            /// </summary>
            ItemUniqueID,
            /// <summary>
            /// アイテムマスタID
            /// </summary>
            ItemMasterID,
            /// <summary>
            /// アイテム所持数
            /// </summary>
            Amount,
            /// <summary>
            /// スキル配列
            /// </summary>
            ArmsSkill,
            /// <summary>
            /// スキルLv配列
            /// </summary>
            ArmsSkillLv,
            /// <summary>
            /// armsの耐久値
            /// </summary>
            [Obsolete]
            ArmsHP,
            /// <summary>
            /// armsの属性強化値
            /// </summary>
            ArmsAttributeEnhance,

            /// <summary>
            /// 有効期限日付
            /// </summary>
            ExpirationDate,
        }

        #region Property
        /// <summary>
        /// アイテム固有ID
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemUniqueID)]
        public long ItemUniqueID { get; set; }

        /// <summary>
        /// アイテムマスタID
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemMasterID)]
        public int ItemMasterID { get; set; }

        /// <summary>
        /// アイテム所持数
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Amount)]
        public int Amount { get; set; }

        /// <summary>
        /// スキル配列
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ArmsSkill, IsOptional = true)]
        public int[] ArmsSkillsPacket { get; set; }

        /// <summary>
        /// スキルLv配列
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ArmsSkillLv, IsOptional = true)]
        public byte[] ArmsSkillLvsPacket { get; set; }

        /// <summary>
        /// 欠落状態では以下の値が帰ってくる。
        /// skissId = 0 skillLv = 0 armsSkillSlotCount = 0 になる
        /// </summary>
        /// <param name="_slot_index"></param>
        /// <returns></returns>
        public IArmsSkillStatus ArmsSkill( int _slot_index )
        {
            // If either array is missing, the result is a (0, 0) status instead of an exception;
            // otherwise _slot_index must be below the length of both arrays.
            if( ArmsSkillsPacket == null || ArmsSkillLvsPacket == null)
                return new ArmsSkillStatusSimple(0,0);

            int _skill_id = ArmsSkillsPacket[ _slot_index ];
            byte _skill_lv = ArmsSkillLvsPacket[ _slot_index ];

            return new ArmsSkillStatusSimple( _skill_id, _skill_lv );
        }

        /// <summary>
        /// アームスのスキルスロットの数
        /// </summary>
        public int armsSkillSlotCount
        {
            get
            {
                if ( ArmsSkillsPacket == null || ArmsSkillLvsPacket == null )
                    return 0;

                // Mismatched lengths count as zero slots, so loops bounded by this property never
                // reach ArmsSkill; three skill IDs with two levels give 0.
                if ( ArmsSkillsPacket.Length != ArmsSkillLvsPacket.Length )
                    return 0;

                return ArmsSkillsPacket.Length;
            }
        }


        /// <summary>
        /// armsの耐久値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ArmsHP, IsOptional = true)]
        [Obsolete]
        public int ArmsHP{get; set;}
        /// <summary>
        /// armsの属性強化値
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ArmsAttributeEnhance, IsOptional = true)]
        public ArmsAttributeEnhancePacketParameter ArmsAttributeEnhance { get; set; }

        /// <summary>
        /// 有効期限日付パラメータ
        /// </summary>
        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ExpirationDate, IsOptional = true)]
        public long ExpirationDateParameter { get; set; }

        /// <summary>
        /// 有効期限日付
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                // ToBinary and FromBinary keep the DateTimeKind along with the ticks, so a value
                // round-trips with its kind, and an unset parameter of 0 decodes to
                // DateTime.MinValue.
                return DateTime.FromBinary(ExpirationDateParameter);
            }
            set
            {
                ExpirationDateParameter = value.ToBinary();
            }
        }

        #endregion

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ItemPacketParameter()
        {
            // アームスの耐久値の初期値を１にする
            ArmsHP = 1;
        }

        /// <summary>
        /// 内容リゾルバ代理用コンストラクタ
        /// </summary>
        public ItemPacketParameter(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// パケットパラメータの設定値取得
        /// </summary>
        /// <param name="parameters">抽出後のパラメータ</param>
        /// <returns>設定完了後のパラメータ</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // These three codes are required: a missing one throws KeyNotFoundException before any
            // optional field is read.
            ItemUniqueID = (long)parameters[(byte)ParameterCode.ItemUniqueID];
            ItemMasterID = (int)parameters[(byte)ParameterCode.ItemMasterID];
            Amount = (int)parameters[(byte)ParameterCode.Amount];

            // The two skill arrays are read independently, so one can arrive without the other; in
            // that case ArmsSkill returns (0, 0) and armsSkillSlotCount reports 0.
            if (parameters.ContainsKey((byte)ParameterCode.ArmsSkill))
            {
                ArmsSkillsPacket = (int[])parameters[(byte)ParameterCode.ArmsSkill];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ArmsSkillLv))
            {
                ArmsSkillLvsPacket = (byte[])parameters[(byte)ParameterCode.ArmsSkillLv];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ArmsHP))
            {
                ArmsHP = (int)parameters[(byte)ParameterCode.ArmsHP];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ArmsAttributeEnhance))
            {
                // The value here is the nested dictionary that the sender's
                // ArmsAttributeEnhance.GetPacket produced, so it is wrapped back into the packet
                // type rather than cast to it.
                ArmsAttributeEnhance = new ArmsAttributeEnhancePacketParameter((Dictionary<byte, object>)parameters[(byte)ParameterCode.ArmsAttributeEnhance]);
            }

            if (parameters.ContainsKey((byte)ParameterCode.ExpirationDate))
            {
                ExpirationDateParameter = (long)parameters[(byte)ParameterCode.ExpirationDate];
            }

            // Always true; malformed input fails through the casts and lookups above.
            return true;
        }

        /// <summary>
        /// パケットパラメータの取得
        /// </summary>
        /// <returns>設定後のパケットパラメータ</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            _parameters[(byte)ParameterCode.ItemUniqueID] = ItemUniqueID;
            _parameters[(byte)ParameterCode.ItemMasterID] = ItemMasterID;
            _parameters[(byte)ParameterCode.Amount] = Amount;
            
            // Null skill arrays are left out, which the receiver's ContainsKey checks rely on.
            if (ArmsSkillsPacket != null)
            {
                _parameters[(byte)ParameterCode.ArmsSkill] = ArmsSkillsPacket;
            }
            if (ArmsSkillLvsPacket != null)
            {
                _parameters[(byte)ParameterCode.ArmsSkillLv] = ArmsSkillLvsPacket;
            }

            // Durability is sent on every call even though it is optional; a default-constructed
            // instance sends 1.
            _parameters[(byte)ParameterCode.ArmsHP] = ArmsHP;

            if (ArmsAttributeEnhance != null)
            {
                // The nested packet is stored as its dictionary form, the same shape SetValue
                // expects for this code.
                _parameters[(byte)ParameterCode.ArmsAttributeEnhance] = ArmsAttributeEnhance.GetPacket();
            }
            
            // The expiration date is always sent; an instance that never set it sends 0, which
            // decodes to DateTime.MinValue.
            _parameters[ ( byte )ParameterCode.ExpirationDate ] = ExpirationDateParameter;

            return _parameters;
        }
    }
}
