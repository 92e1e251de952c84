/*
 * Carries one damage result as seven byte-keyed values: the action index, the subject's type and
 * id, the target id, the damage amount, the stagger level and the guard level. GetPacket writes
 * each property under its ParameterCode key, and SetValue reads the same keys back, so the two
 * methods must change together. Every key is mandatory in both directions: all are written on send
 * and all are required on read. The class is marked obsolete.
 */
using System;
using System.Collections.Generic;
using ActionControl;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    [Obsolete]
	public class DamageEvent : EventPacketBase
	{
        /// <summary>
        /// PacketSerializerのシリアライズ対象となっているパケットコードが異なる場合エラー
        /// </summary>
		public override EventCode PacketCode
		{
			get
			{
				return EventCode.Damage;
			}
		}
        /// <summary>
        /// These byte values are the dictionary keys shared by GetPacket and SetValue. A peer
        /// reading with an old number would no longer find a renumbered value. The values must also
        /// stay distinct, because two equal codes would make GetPacket overwrite one entry with the
        /// other.
        /// </summary>
        protected enum ParameterCode: byte
        {
            ActionIndex = 116, // クライアントからもらった要求アクション
            SubjectType = 93, // イベント主体物の型の識別。EventSubjectObjectType.cs
            SubjectId = 95, // イベント主体物の型の識別。EventSubjectObjectType.cs
            TargetId         = 96,
            Damage = 117,
            SttagerType = 118,
            GuardLevel = 119,
        }

        /// <summary>
        /// Backing store for ActionIndex. Actions reads and writes through it as well, so both
        /// properties always show the same value.
        /// </summary>
        private byte actionIndex;

        [PacketParameter(Code = (byte)ParameterCode.ActionIndex, IsOptional = false)]
        public byte ActionIndex
        {
            get
            {
                return this.actionIndex;
            }
            set
            {
                this.actionIndex = value;
            }
        }

        /// <summary>
        /// ACTIONを取得、設定する
        /// </summary>
        /// <seealso cref="ActionIndex"/>
        public ACTIONS Actions
        {
            get
            {
                // Casts the stored byte to ACTIONS, so only action values that fit in a byte come
                // through the packet unchanged.
                return (ACTIONS)this.ActionIndex;
            }
            set
            {
                this.ActionIndex = (byte)value;
            }
        }

        /// <summary>
        /// 主体物体の種類
        /// </summary>
        private FieldObjectType subjectType;
        [PacketParameter(Code = (byte)ParameterCode.SubjectType, IsOptional = false)]
        public FieldObjectType SubjectType
        {
            get
            {
                return this.subjectType;
            }
            set
            {
                this.subjectType = value;
            }
        }

        /// <summary>
        /// 主体物体のID
        /// </summary>
        private int subjectId;
        [PacketParameter(Code = (byte)ParameterCode.SubjectId, IsOptional = false)]
        public int SubjectId
        {
            get
            {
                return this.subjectId;
            }
            set
            {
                this.subjectId = value;
            }
        }

        private int targetId;
        [PacketParameter(Code = (byte)ParameterCode.TargetId, IsOptional = false)]
        public int TargetId
        {
            get
            {
                return this.targetId;
            }
            set
            {
                this.targetId = value;
            }
        }


        /// <summary>
        /// ダメージ
        /// </summary>
        private int damage;
        [PacketParameter(Code = (byte)ParameterCode.Damage, IsOptional = false)]
        public int Damage
        {
            get
            {
                return this.damage;
            }
            set
            {
                this.damage = value;
            }
        }

        /// <summary>
        /// Stagger
        /// </summary>
        private DamageLevel sttager;
        [PacketParameter(Code = (byte)ParameterCode.SttagerType, IsOptional = false)]
        public DamageLevel Sttager
        {
            get
            {
                return this.sttager;
            }
            set
            {
                this.sttager = value;
            }
        }

        /// <summary>
        /// ガードレベル
        /// </summary>
        private GuardLevel guardLevel;
        [PacketParameter(Code = (byte)ParameterCode.GuardLevel, IsOptional = false)]
        public GuardLevel Guard
        {
            get
            {
                return this.guardLevel;
            }
            set
            {
                this.guardLevel = value;
            }
        }

        /// <summary>
        /// パケットフィールドデフォルトコンストラクタ
        /// パラメータ無し
        /// 
        /// !!!とりあえず常時ビルドセーフのため必須
        /// </summary>
        public DamageEvent()
        {
            // 引数なしのデフォルトコンストラクタを必ず作成しておいてください
        }
        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// パケットフィールド辞書型への変換コンストラクタ
        /// 
        /// !!ディクショナリの要素変換アクセッサはPacketSerializerを使うように
        /// </summary>
        public DamageEvent(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }
        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// Dictionary型の辞書からの値設定用インターフェイス実装
        /// </summary>
        /// <param name="parameters">高速シリアライズ済みのバイト配列データ</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Each read uses the dictionary indexer, so a missing key throws KeyNotFoundException
            // rather than leaving a default. Each cast unboxes, so the stored object must be of
            // the matching type, or the same underlying type for enums.
            this.ActionIndex = (byte)parameters[(byte)ParameterCode.ActionIndex];
            // SubjectType, Sttager and Guard are unboxed straight to their enum types. This
            // matches GetPacket, which stores the enum values themselves rather than their
            // numbers.
            this.SubjectType = (FieldObjectType)parameters[(byte)ParameterCode.SubjectType];
            this.SubjectId = (int)parameters[(byte)ParameterCode.SubjectId];
            this.TargetId = (int)parameters[(byte)ParameterCode.TargetId];
            this.Damage = (int)parameters[(byte)ParameterCode.Damage];
            this.Sttager = (DamageLevel)parameters[(byte)ParameterCode.SttagerType];
            this.Guard = (GuardLevel)parameters[(byte)ParameterCode.GuardLevel];
            // Always reports success; a bad or missing entry surfaces as an exception from the
            // reads above rather than as false.
            return true;
        }
        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// Dictionary型辞書オブジェクト生成用らインターフェイス実装
        /// 任意順序のシリアライズ用
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call, so the caller can keep or alter the result
            // without touching this packet's fields.
            var parameter = new Dictionary<byte, object>();

            // All seven keys are written unconditionally, mirroring SetValue, which requires every
            // one of them.
            parameter[(byte)ParameterCode.ActionIndex] = this.ActionIndex;
            parameter[(byte)ParameterCode.SubjectType] = this.SubjectType;
            parameter[(byte)ParameterCode.SubjectId] = this.SubjectId;
            parameter[(byte)ParameterCode.TargetId] = this.TargetId;
            parameter[(byte)ParameterCode.Damage] = this.Damage;
            parameter[(byte)ParameterCode.SttagerType] = this.Sttager;
            parameter[(byte)ParameterCode.GuardLevel] = this.Guard;
            return parameter;
        }
    }
}
