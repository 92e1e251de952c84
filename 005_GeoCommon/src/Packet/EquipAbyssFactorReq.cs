/*
 * Builds and parses the request that equips an abyss factor or removes one. The two factory
 * methods set the shape of each case. Equipping always targets the Main arms form and carries a
 * factor ID, while unequipping names the arms form and sends a factor ID of 0. GetPacket writes
 * all three values under byte codes 0 to 2, and SetValue reads them back, treating only the factor
 * ID as optional.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.GameParameter;
    using Geo.Common.PacketCode;
    using System.Collections.Generic;

    /// <summary>
    /// アビスファクターの装着リクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class EquipAbyssFactorReq : RetryableRequestPacketBase
    {
        #region Methods

        /// <summary>
        /// 装着リクエストを生成する
        /// </summary>
        /// <param name="abyssFactorId"></param>
        /// <returns></returns>
        public static EquipAbyssFactorReq CreateEquipAbyssFactorReq(int abyssFactorId)
        {
            // Only the factor ID varies here, because the site is fixed to ArmsFormCategory.Main.
            // Equipping onto another form needs the three-argument constructor.
            return new EquipAbyssFactorReq(EquipAbyssFactorReq.EquipTypeCode.Equip, ArmsFormCategory.Main, abyssFactorId);
        }

        /// <summary>
        /// 外すリクエストを生成する
        /// </summary>
        /// <param name="armsForm"></param>
        /// <returns></returns>
        public static EquipAbyssFactorReq CreateUnequipAbyssFactorReq(ArmsFormCategory armsForm)
        {
            // Removing a factor names no factor, so the ID is set to 0, and GetPacket still sends
            // this 0 under the AbyssFactorId code.
            return new EquipAbyssFactorReq(EquipAbyssFactorReq.EquipTypeCode.Unequip, armsForm, 0);
        }
        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Values follow declaration order, with Equip as 0 and Unequip as 1, so an EquipType that
        /// was never set reads as Equip.
        /// </summary>
        public enum EquipTypeCode
        {
            Equip,
            Unequip
        }

        /// <summary>
        /// The enum is int-based and every use casts it to byte, which gives key 0 for EquipType, 1
        /// for Site and 2 for AbyssFactorId. Reordering the members changes the keys that are sent.
        /// </summary>
        private enum ParameterCode
        {
            EquipType,
            Site,
            AbyssFactorId
        }
        #endregion Nested Types

        #region #解析
        /// <summary>
        /// こちら側で送信した情報
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // EquipType and Site are read through the indexer, so both must be present. When the
            // factor ID key is absent, AbyssFactorId keeps the value it already had, which is 0 on
            // a new instance.
            this.EquipType = (EquipTypeCode)parameters[(byte)ParameterCode.EquipType];
            this.Site = (ArmsFormCategory)parameters[(byte)ParameterCode.Site];
            if (parameters.ContainsKey((byte)ParameterCode.AbyssFactorId))
            {
                this.AbyssFactorId = (int)parameters[(byte)ParameterCode.AbyssFactorId];
            }
            return true;
        }

        /// <summary>
        /// こちら側で受信した情報
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.EquipType] = this.EquipType;
            parameters[(byte)ParameterCode.Site] = this.Site;
            // The factor ID is written every time, so packets built here always contain all three
            // keys, even though SetValue accepts one without it.
            parameters[(byte)ParameterCode.AbyssFactorId] = this.AbyssFactorId;
            return parameters;
        }

        public override RequestCode PacketCode
        {
            get { return RequestCode.EquipAbyssFactor; }
        }

        /// <summary>
        /// 装着か外すか
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EquipType)]
        public EquipTypeCode EquipType { get; set; }

        /// <summary>
        /// 装着する面
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Site)]
        public ArmsFormCategory Site { get; set; }

        /// <summary>
        /// ファクターID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.AbyssFactorId, IsOptional = true)]
        public int AbyssFactorId { get; set; }
        #endregion #解析

        #region Constructors

        /// <summary>
        /// アビスファクターの装着リクエスト
        /// </summary>
        public EquipAbyssFactorReq()
            : base()
        {
        }

        /// <summary>
        /// アビスファクターの装着リクエスト
        /// </summary>
        /// <param name="equipType"></param>
        /// <param name="site"></param>
        /// <param name="abyssFactorId"></param>
        public EquipAbyssFactorReq(EquipTypeCode equipType, ArmsFormCategory site, int abyssFactorId)
            :this()
        {
            this.EquipType = equipType;
            this.Site = site;
            this.AbyssFactorId = abyssFactorId;
        }

        /// <summary>
        /// アビスファクターの装着リクエスト
        /// </summary>
        /// <param name="_parameters">受信したRequestPacket</param>
        public EquipAbyssFactorReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
        #endregion Constructors
    }
}
