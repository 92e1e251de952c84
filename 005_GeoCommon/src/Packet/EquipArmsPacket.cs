/*
 * Describes one equipped weapon as a byte-keyed dictionary: its part type, item master ID, raw
 * skill dictionaries, an HP value and an optional attribute-enhance parameter. One constructor
 * builds the packet from IEquipArmsData for sending and flattens each skill status into a
 * dictionary. Another takes a received dictionary and turns the raw skill dictionaries into
 * ArmsSkillPacket objects held in ArmsSkills. SetValue treats every key as optional, and GetPacket
 * leaves out the skill and enhance entries when they are null.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.GameParameter;
    using Geo.Common.Item;
    using Geo.Common.Packet.Utility;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// 装備している武器情報
    /// </summary>
    [PacketAutoSerialize]
    public class EquipArmsPacket : PacketContainerBase
    {
        /// <summary>
        /// パケット解析
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Each key is checked before it is read, so an absent entry leaves the property at its
            // current value instead of throwing. The skills stay as raw dictionaries here and are
            // converted only in the parsing constructor.
            if (parameters.ContainsKey((byte)ParameterCode.EquipPartsType))
            {
                this.PartsType = (EquipPartsType)parameters[(byte)ParameterCode.EquipPartsType];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ItemMasterId))
            {
                this.ItemMasterId = (int)parameters[(byte)ParameterCode.ItemMasterId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ArmsSkill))
            {
                this.ArmsSkillsPacket = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.ArmsSkill];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ArmsHP))
            {
                this.ArmsHP = (int)parameters[(byte)ParameterCode.ArmsHP];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ArmsAttributeEnhance))
            {
                // The enhance entry arrives as a nested dictionary and is wrapped in a new
                // ArmsAttributeEnhancePacketParameter. GetPacket flattens it back through that
                // object's own GetPacket.
                this.AttributeEnhancePacket = new ArmsAttributeEnhancePacketParameter((Dictionary<byte, object>)parameters[(byte)ParameterCode.ArmsAttributeEnhance]);
            }
            return true;
        }

        /// <summary>
        /// パケット生成
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            // Part type, master ID and HP are always written, so even a default instance emits
            // these three keys.
            packet[(byte)ParameterCode.EquipPartsType] = this.PartsType;
            packet[(byte)ParameterCode.ItemMasterId] = this.ItemMasterId;
            if (this.ArmsSkillsPacket != null)
            {
                packet[(byte)ParameterCode.ArmsSkill] = this.ArmsSkillsPacket;
            }
            packet[(byte)ParameterCode.ArmsHP] = this.ArmsHP;
            if (this.AttributeEnhancePacket != null)
            {
                packet[(byte)ParameterCode.ArmsAttributeEnhance] = this.AttributeEnhancePacket.GetPacket();
            }
            return packet;
        }

        /// <summary>
        /// 武器の部位
        /// <para>UTILIZEは隠仕様 指定不可能)</para>
        /// <para>装備部位を返さなかった場合は武器の分類に従う</para>
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EquipPartsType, IsOptional = true)]
        public EquipPartsType PartsType { get; set; }

        /// <summary>
        /// アイテムマスターID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ItemMasterId, IsOptional = true)]
        public int ItemMasterId { get; set; }

        /// <summary>
        /// IArmsSkillStatusのCreatePacket結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ArmsSkill, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Dictionary<byte, object>[] ArmsSkillsPacket { get; set; }

        /// <summary>
        /// スキル情報
        /// </summary>
        public ArmsSkillPacket[] ArmsSkills { get; set; }

        /// <summary>
        /// スキルによるHP加減
        /// </summary>
        [Obsolete]
        [PacketParameter(Code = (byte)ParameterCode.ArmsHP, IsOptional = true)]
        public int ArmsHP { get; set; }

        /// <summary>
        /// 武器属性強化内部パラメータ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ArmsAttributeEnhance, IsOptional = true)]
        public ArmsAttributeEnhancePacketParameter AttributeEnhancePacket { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EquipArmsPacket()
            : base()
        {
            // HP starts at 1 for packets built for sending, and the generation constructor sets
            // the same value.
            this.ArmsHP = 1;
        }

        /// <summary>
        /// 解析用コンストラクタ
        /// </summary>
        /// <param name="_parameters"></param>
        public EquipArmsPacket(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
            // Dictionary<byte, object>　を ArmsSkillPacketへ変換
            this.ArmsSkills = new ArmsSkillPacket[this.ArmsSkillsPacket != null ? this.ArmsSkillsPacket.Length : 0];
            // A received packet without the ArmsSkill key yields an empty skill array.
            for (int i = 0; i < this.ArmsSkills.Length; i++)
            {
                // Each raw dictionary becomes one ArmsSkillPacket at the same index, so the
                // received skill order is kept.
                this.ArmsSkills[i] = new ArmsSkillPacket(this.ArmsSkillsPacket[i]);
            }
            // The raw array is dropped once it has been converted. Calling GetPacket on a parsed
            // instance therefore writes no ArmsSkill key, and the skills can be reached only
            // through ArmsSkills. This constructor also does not chain to this(), so ArmsHP is not
            // preset to 1 here.
            this.ArmsSkillsPacket = null;
        }

        /// <summary>
        /// 生成用コンストラクタ
        /// </summary>
        /// <param name="equipArmsData"></param>
        public EquipArmsPacket(IEquipArmsData equipArmsData, ArmsAttributeEnhancePacketParameter _attribute_enhance_parameter)
        {
            this.PartsType = equipArmsData.PartsType;
            this.ItemMasterId = equipArmsData.ItemMasterId;
            this.ArmsHP = 1;
            // equipArmsData.ArmsSkills must be non-null, because its Length sizes the raw array.
            // ArmsSkills itself stays null in this constructor, so only the raw dictionaries go
            // out through GetPacket.
            IArmsSkillStatus[] skills = equipArmsData.ArmsSkills;
            this.ArmsSkillsPacket = new Dictionary<byte, object>[skills.Length];
            for (int i = 0; i < skills.Length; i++)
            {
                // Each skill status creates its own packet object, which is flattened at once in
                // skill order. An empty skills array produces an empty ArmsSkill entry rather than
                // no entry.
                this.ArmsSkillsPacket[i] = skills[i].CraetePacket().GetPacket();
            }

            // A null enhance parameter is allowed, and it leaves the ArmsAttributeEnhance key out
            // of GetPacket.
            this.AttributeEnhancePacket = _attribute_enhance_parameter;
        }

        /// <summary>
        /// Keys follow declaration order from 0 to 4 and are cast to byte at each use. The obsolete
        /// ArmsHP member holds code 3, which keeps ArmsAttributeEnhance at 4.
        /// </summary>
        private enum ParameterCode
        {
            EquipPartsType,
            ItemMasterId,
            ArmsSkill,
            ArmsHP,
            ArmsAttributeEnhance,
        }
    }
}
