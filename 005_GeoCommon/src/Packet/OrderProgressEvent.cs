/*
 * Reports one step of an order's progress for a given player. PlayerId, Progress and Message are
 * always sent, while FieldDictionary, EnemyId and Value are optional when reading. GetPacket
 * writes FieldDictionary only when it is non-null but always writes EnemyId and Value, so a reader
 * sees 0 for them when they were never set. FieldPair is a typed view over FieldDictionary that
 * converts each entry to or from an OrderFieldPair on every access.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo.Common.PacketCode;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 注文の進捗状況ごとのイベント
    /// </summary>
    [PacketAutoSerialize]
    public class OrderProgressEvent : EventPacketBase
    {
        public override EventCode PacketCode
        {
            get { return EventCode.OrderProgressEvent; }
        }

        /// <summary>
        /// パケットのパラメーターコード
        /// </summary>
        private enum ParameterCode : int
        {
            /// <summary>
            /// Numbering starts at 0 and follows declaration order, from Progress 0 through Value
            /// 5. These numbers, cast to byte, are the dictionary keys used by both SetValue and
            /// GetPacket.
            /// </summary>
            Progress = 0,
            Message,
            PlayerId,
            FieldDictionary,
            EnemyId,
            Value,
        }

        private int playerId;
        /// <summary>
        /// 対象となるプレイヤーのPlayerId
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = false)]
        public int PlayerId
        {
            get { return this.playerId; }
            set { this.playerId = value; }
        }

        private OrderProgressResultCode progress;
        /// <summary>
        /// 注文の進捗状況
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Progress, IsOptional = false)]
        public OrderProgressResultCode Progress
        {
            get { return this.progress; }
            set { this.progress = value; }
        }

        private OrderProgressMessageCode message;
        /// <summary>
        /// 注文ごとの補助情報
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Message, IsOptional = false)]
        public OrderProgressMessageCode Message
        {
            get { return this.message; }
            set { this.message = value; }
        }
        
        private Dictionary<byte,object>[] fieldDictionary;
        /// <summary>
        /// 注文の進捗に合わせた追加情報
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldDictionary, IsOptional = true)]
        public Dictionary<byte,object>[] FieldDictionary
        {
            get { return this.fieldDictionary; }
            set { this.fieldDictionary = value; }
        }

        private int enemyId;
        /// <summary>
        /// 進捗に対応する敵のID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.EnemyId, IsOptional = true)]
        public int EnemyId
        {
            get { return enemyId; }
            set { enemyId = value; }
        }
        
        private int value;
        /// <summary>
        /// 進捗の変化量
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Value, IsOptional = true)]
        public int Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OrderProgressEvent() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_playerId">対象プレイヤーのPlayerId</param>
        /// <param name="_progress">進捗コード</param>
        /// <param name="_message">進捗に対応したメッセージ</param>
        public OrderProgressEvent(int _playerId,OrderProgressResultCode _progress,OrderProgressMessageCode _message = OrderProgressMessageCode.None)
        {
            // Message defaults to None, and the optional fields stay at null or 0 until they are
            // set separately.
            PlayerId = _playerId;
            Progress = _progress;
            Message = _message;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">初期化用のデータ</param>
        public OrderProgressEvent(Dictionary<byte, object> _parameters)
            :base(_parameters)
        {}

        /// <summary>
        /// フィールド情報のリスト
        /// </summary>
        public OrderFieldPair[] FieldPair
        {
            get 
            {
                // A null backing array yields null rather than an empty array, so callers must
                // check for null. An empty array yields an empty result.
                if (this.FieldDictionary == null)
                    return null;

                // A new array is built on every read, so replacing an element of the returned
                // array does not change FieldDictionary.
                var result = new OrderFieldPair[this.FieldDictionary.Length];
                for(int i=0;i<this.FieldDictionary.Length;i++)
                {
                    result[i] = new OrderFieldPair(this.FieldDictionary[i]);
                }

                return result;
            }

            set
            {
                if (value == null)
                {
                    this.FieldDictionary = null;
                    return;
                }

                // Each element is converted with its own GetPacket, so a null element throws
                // NullReferenceException. Two pairs produce a two-entry array of dictionaries.
                this.FieldDictionary = new Dictionary<byte, object>[value.Length];

                for (int i = 0;i<value.Length;i++)
                {
                    this.FieldDictionary[i] = value[i].GetPacket();
                }
            }
        }

        /// <summary>
        /// Dictionaryからポートを設定
        /// </summary>
        /// <param name="parameters">Dictionary形式のパケット</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The three required keys are read without checks. A missing key throws
            // KeyNotFoundException and a value of another type throws InvalidCastException.
            PlayerId = (int)parameters[(byte)ParameterCode.PlayerId];
            Progress = (OrderProgressResultCode)parameters[(byte)ParameterCode.Progress];
            Message = (OrderProgressMessageCode)parameters[(byte)ParameterCode.Message];

            // Absent optional keys leave the current values untouched, so a reused instance keeps
            // whatever an earlier call stored.
            if (parameters.ContainsKey((byte)ParameterCode.FieldDictionary))
            {
                FieldDictionary = (Dictionary<byte,object>[])parameters[(byte)ParameterCode.FieldDictionary];
            }

            if (parameters.ContainsKey((byte)ParameterCode.EnemyId))
            {
                EnemyId = (int)parameters[(byte)ParameterCode.EnemyId];
            }

            if (parameters.ContainsKey((byte)ParameterCode.Value))
            {
                Value = (int)parameters[(byte)ParameterCode.Value];
            }

            return true;
        }

        /// <summary>
        /// Dictionary形式に変換したパケットを取得
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var value = new Dictionary<byte, Object>();
            value[(byte)ParameterCode.PlayerId] = PlayerId;
            value[(byte)ParameterCode.Progress] = Progress;
            value[(byte)ParameterCode.Message] = Message;

            // Skipping null keeps the key out of the dictionary, and a reader then leaves its
            // FieldDictionary at null.
            if(FieldDictionary != null)
            {
                value[(byte)ParameterCode.FieldDictionary] = FieldDictionary;
            }

            // EnemyId and Value are always included, even when zero, so the reader cannot tell an
            // unset value from an explicit 0.
            value[(byte)ParameterCode.EnemyId] = EnemyId;
            value[(byte)ParameterCode.Value] = Value;

            return value;
        }

    }
}
