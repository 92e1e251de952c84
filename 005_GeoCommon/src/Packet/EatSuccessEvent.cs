/*
 * Carries the id of the single field object tied to an EatSuccess event, sent as an Int32 under
 * key 0. The constructor that takes a FieldObjectId fills it for sending. GetPacket flattens it to
 * its Value, and SetValue wraps that number back into a FieldObjectId, so the wire form is always
 * the plain int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Geo.Common.PacketCode;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class EatSuccessEvent : EventPacketBase
    {
        /// <summary>
        /// PacketSerializerのシリアライズ対象となっているパケットコードが異なる場合エラー
        /// </summary>
        public override EventCode PacketCode
        {
            get
            {
                return EventCode.EatSuccess;
            }
        }

        private enum ParameterCode : byte
        {
            FieldObjectid = 0,
        }

        private FieldObjectId objectId;
        /// <summary>
        /// unity向けパケットクラス作成用テンプレー
        /// パケットフィールドプロパティの指針とする
        /// 本体はバイトパラメーターで通信を行う
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldObjectid)]
        public FieldObjectId FieldObjectId
        {
            get
            {
                return this.objectId;
            }

            set
            {
                this.objectId = value;
            }
        }

        /// <summary>
        /// パケットフィールドデフォルトコンストラクタ
        /// パラメータ無し
        /// 
        /// !!!とりあえず常時ビルドセーフのため必須
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public EatSuccessEvent()
        {
            // 引数なしのデフォルトコンストラクタを必ず作成しておいてください
        }
        /// <summary>
        /// パケットフィールドデフォルトコンストラクタ
        /// </summary>
        public EatSuccessEvent(FieldObjectId _objectId)
        {
            // Nothing else is set, so this one id is all that GetPacket will send.
            this.FieldObjectId = _objectId;
        }
        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// パケットフィールド辞書型への変換コンストラクタ
        /// 
        /// !!ディクショナリの要素変換アクセッサはPacketSerializerを使うように
        /// </summary>
        public EatSuccessEvent(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }
        /// <summary>
        /// IPacketのメンバーを継承するため実装
        /// Dictionary型の辞書からの値設定用インターフェイス実装
        /// </summary>
        /// <param name="parameters">高速シリアライズ済みのバイト配列データ</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Requires key 0 holding a boxed Int32. A missing key throws KeyNotFoundException, and
            // a value of another boxed type throws InvalidCastException.
            this.FieldObjectId = new FieldObjectId((Int32)parameters[(byte)ParameterCode.FieldObjectid]);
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

            // Only the numeric id goes into the dictionary; the receiver sees a plain int until
            // its SetValue rebuilds the wrapper.
            parameter[(byte)ParameterCode.FieldObjectid] = this.FieldObjectId.Value;
            return parameter;
        }
    }
}
