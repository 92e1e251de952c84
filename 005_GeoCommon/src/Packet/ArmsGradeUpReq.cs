/*
 * Asks the server to grade up an arms item. It sends the base item's unique ID, a recipe ID, cost
 * item unique IDs, and two arrays of skill slot numbers under the literal keys 0 to 4. Unlike the
 * other packets, SetValue reads every key unconditionally, and GetPacket writes every key even
 * when an array is null.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common;

namespace Geo.Common.Packet
{
    /// <summary>
    /// グレードアップリクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class ArmsGradeUpReq : RequestPacketBase
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化用コンストラクタ
        /// </summary>
        public ArmsGradeUpReq() : base() { }

        /// <summary>
        /// パケット中のパラメータからインスタンスを初期化します
        /// </summary>
        public ArmsGradeUpReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
        #endregion

        #region パケット変換
        /// <summary>
        /// パケットのパラメータから値を設定します
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Each key must be present: indexing a missing key throws KeyNotFoundException. Each
            // value must be boxed as the exact type cast here.
            this.BaseItemUniqueID = (long)parameters[(byte)0];
            // RecipeID is a byte, so key 1 must hold a boxed byte. A boxed int throws
            // InvalidCastException.
            this.RecipeID = (byte)parameters[(byte)1];
            // CostItemUniqueIDs is marked Obsolete, yet it is still read and written, so key 2
            // must still be present. A null value there unboxes to a null array without error.
            this.CostItemUniqueIDs = (long[])parameters[(byte)2];
            // Both slot arrays are byte arrays. Each entry is a slot number, either a base skill
            // to carry over or a grade-up bonus skill.
            this.BaseArmsSkillSlots = (byte[])parameters[(byte)3];
            this.GradeUpBonusSkillSlots = (byte[])parameters[(byte)4];
            return true;
        }

        /// <summary>
        /// 送信用のパラメータを作成します
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();
            // All five keys are written, including null arrays. The receiving SetValue then finds
            // every key and gets null for any unset array.
            packet[(byte)0] = this.BaseItemUniqueID;
            packet[(byte)1] = this.RecipeID;
            packet[(byte)2] = this.CostItemUniqueIDs;
            packet[(byte)3] = this.BaseArmsSkillSlots;
            packet[(byte)4] = this.GradeUpBonusSkillSlots;
            return packet;
        }

        /// <summary>
        /// パケットコード
        /// </summary>
        public override RequestCode PacketCode { get { return RequestCode.ArmsGradeUp; } }
        #endregion

        #region パラメータ
        /// <summary>
        /// グレードアップ対象武具のアイテムユニークID
        /// </summary>
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public long BaseItemUniqueID { get { return m_BaseItemUniqueID; } set { m_BaseItemUniqueID = value; } }
        /// <summary>
        /// グレードアップ対象武具のアイテムユニークID用のワーク変数
        /// </summary>
        private long m_BaseItemUniqueID;

        /// <summary>
        /// グレードアップリシピID
        /// </summary>
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public byte RecipeID { get { return m_RecipeID; } set { m_RecipeID = value; } }
        /// <summary>
        /// グレードアップリシピID用のワーク変数
        /// </summary>
        private byte m_RecipeID;

        /// <summary>
        /// グレードアップ素材アイテムのアイテムユニークID
        /// </summary>
        [PacketParameter(Code = (byte)2, IsOptional = false)]
        [Obsolete("設計段階でこのパラメータが必要なくなりました")]
        public long[] CostItemUniqueIDs { get { return m_CostItemUniqueIDs; } set { m_CostItemUniqueIDs = value; } }
        /// <summary>
        /// グレードアップ素材アイテムのアイテムユニークID用のワーク変数
        /// </summary>
        private long[] m_CostItemUniqueIDs;

        /// <summary>
        /// 継承する武具スキルのスロット番号
        /// </summary>
        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public byte[] BaseArmsSkillSlots { get { return m_BaseArmsSkillSlots; } set { m_BaseArmsSkillSlots = value; } }
        /// <summary>
        /// 継承する武具スキルのスロット番号用のワーク変数
        /// </summary>
        private byte[] m_BaseArmsSkillSlots;

        /// <summary>
        /// グレードアップボーナス武具スキルのスロット番号
        /// </summary>
        [PacketParameter(Code = (byte)4, IsOptional = false)]
        public byte[] GradeUpBonusSkillSlots { get { return m_GradeUpBonusSkillSlots; } set { m_GradeUpBonusSkillSlots = value; } }
        /// <summary>
        /// グレードアップボーナス武具スキルのスロット番号用のワーク変数
        /// </summary>
        private byte[] m_GradeUpBonusSkillSlots;
        #endregion
    }
}
