/*
 * Describes a party member's condition, where every part except PlayerId may be left out. The HP
 * rate and link-aid time are nullable backing values, and Buff is a nested event. Convenience
 * properties turn these into plain values with fallbacks when nothing was sent: full HP (1.0) and
 * an infinite link-aid time. GetPacket always writes PlayerId and otherwise only the parts that
 * are set, while SetValue reads each key only if it is present.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

using Geo.Common.PacketCode;
using System.ComponentModel;

namespace Geo.Common.Packet
{
    /// <summary>
    /// パーティに参加しているプレイヤーのコンディションを伝えるパケット
    /// </summary>
    [PacketAutoSerialize]
    public class PartyMemberConditionEvent : EventPacketBase
    {
        private enum ParameterCode : int
        {
            PlayerId = 0,
            HpRate,
            Buff,
            LinkAid,
        }

        public override EventCode PacketCode
        {
            get { return EventCode.PartyMemberConditionEvent; }
        }

        private int playerId;
        /// <summary>
        /// 対象となるプレイヤーのPlayerId
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = true)]
        public int PlayerId
        {
            get { return playerId; }
            set { playerId = value; }
        }

        /// <summary>
        /// Holds the HP rate as a short scaled by short.MaxValue (32767); null means no rate was
        /// sent.
        /// </summary>
        private short? hpRateParameter;
        /// <summary>
        /// プレイヤーのHP割合(-32768～ (0 ～ 32767)/32767)
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.HpRate, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short? HpRateParameter
        {
            get { return hpRateParameter; }
            set { hpRateParameter = value; }
        }

        /// <summary>
        /// HP割合がセットされているかどうかを返す
        /// </summary>
        public bool HasHpRate
        {
            get { return this.HpRateParameter.HasValue; }
        }

        /// <summary>
        /// プレイヤーのHP割合(0～1)
        /// </summary>
        public float HpRate
        {
            // Reading divides by 32767, so 16384 gives about 0.50002, 32767 gives 1.0, and an
            // unset value also gives 1.0.
            get { return this.HpRateParameter.HasValue ? ((float)HpRateParameter.Value) / ((float)short.MaxValue) : 1.0f; }

            // Writing scales by 32767 and rounds up. For example, 0.5 gives 16383.5, which is
            // stored as 16384, and 1.0 gives 32767. Any write makes HasHpRate true.
            set { this.HpRateParameter = (short)Math.Ceiling(((float)short.MaxValue) * value); }
        }

        private BuffEvent buff;
        /// <summary>
        /// プレイヤーのBuffEvent
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Buff, IsOptional = true)]
        public BuffEvent Buff
        {
            get { return this.buff; }
            set { this.buff = value; }
        }

        /// <summary>
        /// リンクエイド効果の残り時間
        /// </summary>
        private float? linkAidParameter;
        /// <summary>
        /// リンクエイド効果の残り時間
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.LinkAid, IsOptional = true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public float? LinkAidParameter
        {
            get { return this.linkAidParameter; }
            set { this.linkAidParameter = value; }
        }

        /// <summary>
        /// リンクエイド効果時間が設定されているかどうか
        /// </summary>
        public bool HasLinkAidTime
        {
            get
            {
                return this.LinkAidParameter.HasValue;
            }
        }

        /// <summary>
        /// リンクエイド効果の残り時間
        /// </summary>
        public float LinkAidTime
        {
            get
            {
                // An unset time reads as positive infinity, which compares greater than any finite
                // remaining time.
                return LinkAidParameter.HasValue ? LinkAidParameter.Value : float.PositiveInfinity;
            }

            set
            {
                // Any write, including 0, makes HasLinkAidTime true; only setting LinkAidParameter
                // to null clears it.
                LinkAidParameter = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PartyMemberConditionEvent()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">初期化用のデータ</param>
        public PartyMemberConditionEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="playerId">対象プレイヤーのPlayerId</param>
        public PartyMemberConditionEvent(int playerId)
        {
            this.PlayerId = playerId;
        }

        /// <summary>
        /// Dictionaryからポートを設定
        /// </summary>
        /// <param name="parameters">Dictionary形式のパケット</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Every key is optional here. Absent keys leave the current values, which on a new
            // instance are null for HpRate, LinkAid and Buff.
            if (parameters.ContainsKey((byte)ParameterCode.PlayerId))
            {
                PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            }

            if (parameters.ContainsKey((byte)ParameterCode.HpRate))
            {
                // The cast expects a boxed short, which is what GetPacket writes; a value of
                // another numeric type throws InvalidCastException.
                HpRateParameter = (short)parameters[(byte)ParameterCode.HpRate];
            }

            if (parameters.ContainsKey((byte)ParameterCode.Buff))
            {
                // Buff travels as a nested dictionary and is rebuilt through the BuffEvent
                // constructor that takes one.
                Buff = new BuffEvent((Dictionary<byte, object>)parameters[(byte)ParameterCode.Buff]);
            }

            if (parameters.ContainsKey((byte)ParameterCode.LinkAid))
            {
                LinkAidParameter = (float)parameters[(byte)ParameterCode.LinkAid];
            }

            return true;
        }

        /// <summary>
        /// Dictionary形式に変換したパケットを取得
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var packet = new Dictionary<byte, object>();

            // PlayerId is written unconditionally, so the receiver always gets it even though
            // reading treats it as optional.
            packet[(byte)ParameterCode.PlayerId] = PlayerId;

            if (HpRateParameter.HasValue)
            {
                // HasValue guarantees a non-null boxed short, which matches the cast in SetValue.
                packet[(byte)ParameterCode.HpRate] = HpRateParameter;
            }

            if (Buff != null)
            {
                packet[(byte)ParameterCode.Buff] = Buff.GetPacket();
            }

            if (LinkAidParameter.HasValue)
            {
                packet[(byte)ParameterCode.LinkAid] = LinkAidParameter;
            }

            return packet;
        }

    }
}
