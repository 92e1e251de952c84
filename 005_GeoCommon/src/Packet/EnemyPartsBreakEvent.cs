/*
 * Reports which parts of an enemy were broken, with the enemy's field object id under key 0 and an
 * array of EnemyPartsId under key 1. The two-argument constructor prepares it for sending and
 * never leaves the array null. GetPacket writes both keys, while SetValue treats the object id as
 * optional and the parts array as required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Geo.Common.Enemy;
using Geo.Common.PacketCode;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class EnemyPartsBreakEvent : EventPacketBase
    {
        private enum ParameterCode : byte
        {
            FieldObjectId = 0,
            BrokenPartsId = 1,
        }

        /// <summary>
        /// PacketSerializerのシリアライズ対象となっているパケットコードが異なる場合エラー
        /// </summary>
        public override EventCode PacketCode
        {
            get
            {
                return EventCode.PartsBreak;
            }
        }

        #region プロパティ

        private FieldObjectId fieldObjectId;
        [PacketParameter(Code = (byte)ParameterCode.FieldObjectId, IsOptional = true)]
        public FieldObjectId FieldObjectId
        {
            get
            {
                return this.fieldObjectId;
            }
            set
            {
                this.fieldObjectId = value;
            }
        }

        private EnemyPartsId[] brokenPartsIds;
        [PacketParameter(Code = (byte)ParameterCode.BrokenPartsId, IsOptional = false)]
        public EnemyPartsId[] BrokenPartsIds
        {
            get
            {
                return this.brokenPartsIds;
            }
            set
            {
                this.brokenPartsIds = value;
            }
        }
        #endregion

        /// <summary>
        /// パケットフィールドデフォルトコンストラクタ
        /// パラメータ無し
        /// 
        /// !!!とりあえず常時ビルドセーフのため必須
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public EnemyPartsBreakEvent()
        {
            // 引数なしのデフォルトコンストラクタを必ず作成しておいてください
        }

        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// パケットフィールド辞書型への変換コンストラクタ
        /// 
        /// !!ディクショナリの要素変換アクセッサはPacketSerializerを使うように
        /// </summary>
        public EnemyPartsBreakEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// パケットフィールドデフォルトコンストラクタ
        /// </summary>
        public EnemyPartsBreakEvent(FieldObjectId _object_id, EnemyPartsId[] _broken_parts_ids)
        {
            this.FieldObjectId = _object_id;
            BrokenPartsIds = _broken_parts_ids;
            
            // A null input becomes an empty array, so a packet built here always sends an array
            // and never a null entry. For example, passing null yields a zero-length
            // BrokenPartsIds.
            if(BrokenPartsIds == null )
            {
                BrokenPartsIds = new EnemyPartsId[0];
            }
        }

        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// Dictionary型の辞書からの値設定用インターフェイス実装
        /// </summary>
        /// <param name="parameters">高速シリアライズ済みのバイト配列データ</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The object id is replaced only when key 0 is present; otherwise the current value
            // stays.
            if( parameters.ContainsKey((byte)ParameterCode.FieldObjectId))
                this.FieldObjectId = new FieldObjectId((Int32)parameters[(byte)ParameterCode.FieldObjectId]);

            // There is no presence check here, so a missing key 1 throws, and the stored object
            // must be an EnemyPartsId[].
            BrokenPartsIds = (EnemyPartsId[])parameters[(byte)ParameterCode.BrokenPartsId];
            return true;
        }

        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// Dictionary型辞書オブジェクト生成用らインターフェイス実装
        /// 任意順序のシリアライズ用
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameter = new Dictionary<byte, object>();
            // Both keys are always written, the object id as its Int32 Value, even though its
            // attribute marks it optional. The parts array is written as it stands.
            parameter[(byte)ParameterCode.FieldObjectId] = this.FieldObjectId.Value;
            parameter[(byte)ParameterCode.BrokenPartsId] = this.BrokenPartsIds;
            return parameter;
        }
    }
}
