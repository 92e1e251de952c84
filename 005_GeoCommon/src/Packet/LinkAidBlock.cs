/*
 * Defines three packets for changing a player's link-aid block state: a request carrying the
 * wanted LinkAidBlockType, a response carrying a ResultCode and that type, and an event carrying a
 * field object id with the type. Each converts to and from a byte-keyed map through GetPacket and
 * SetValue. Every parameter is marked optional, and SetValue reads each key only when it is
 * present, so a missing entry leaves that property as it was instead of throwing. GetPacket,
 * however, writes every key each time.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common.Player;

namespace Geo.Common.Packet
{
    /// <summary>
    /// リンクヘルプ拒否イベント
    /// </summary>
    [PacketAutoSerialize]
    public class LinkAidBlockEvent : EventPacketBase
    {
        /// <summary>
        /// FieldObjectId uses key 0 and BlockType uses key 1. The request and response number their
        /// own keys, so the same key means different things across the three classes.
        /// </summary>
        private enum ParameterCode
        {
            /// <summary>
            /// リンクヘルプ状態の変更を行うプレイヤーのフィールドオブジェクトID
            /// </summary>
            FieldObjectId = 0,

            /// <summary>
            /// リンクヘルプ拒否状態
            /// </summary>
            BlockType = 1,
        }

        /// <summary>
        /// リンクヘルプ拒否イベント
        /// </summary>
        public override EventCode PacketCode
        {
            // The event is tagged with EventCode.LinkAidBlock, while the request and response use
            // RequestCode and ResponseCode values of the same name.
            get { return EventCode.LinkAidBlock; }
        }

        /// <summary>
        /// リンクヘルプ状態の変更を行うプレイヤーのフィールドオブジェクトID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldObjectId, IsOptional = true)]
        public FieldObjectId FieldObjectId { get; set; }

        /// <summary>
        /// リンクヘルプ拒否タイプ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.BlockType, IsOptional = true)]
        public LinkAidBlockType BlockType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// パケットのシリアライズ・デシリアライズに使用するためにデフォルトコンストラクタは必須です。
        /// しかしアプリケーション中から使用することは推奨しません。
        /// 実際のオブジェクトを作成する際は、必要なパラメータをコンストラクタの引数に指定してください。
        /// </remarks>
        public LinkAidBlockEvent()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_field_object_id">
        /// リンクヘルプ状態の変更を行うプレイヤーのフィールドオブジェクトID
        /// </param>
        /// <param name="_block_type">
        /// リンクヘルプ拒否タイプ
        /// </param>
        public LinkAidBlockEvent(FieldObjectId _field_object_id ,LinkAidBlockType _block_type)
            : base()
        {
            this.FieldObjectId = _field_object_id;
            this.BlockType = _block_type;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">
        /// 変換するパケットのパラメータ
        /// </param>
        public LinkAidBlockEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// パラメータの設定
        /// </summary>
        /// <param name="parameters">設定するパラメータ</param>
        /// <returns>パラメータの設定に成功したかどうか</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Each key is checked before it is read. A partial map holding only key 1 therefore
            // updates BlockType and keeps the existing FieldObjectId, which on a fresh object is
            // its default.
            if (parameters.ContainsKey((byte)ParameterCode.FieldObjectId))
            {
                // The entry is unboxed as an int and wrapped in a new FieldObjectId; a boxed value
                // of any other type throws InvalidCastException.
                this.FieldObjectId 
                    = new FieldObjectId((int)parameters[(byte)ParameterCode.FieldObjectId]);
            }

            if (parameters.ContainsKey((byte)ParameterCode.BlockType))
            {
                this.BlockType 
                    = (LinkAidBlockType)parameters[(byte)ParameterCode.BlockType];
            }

            // The result is true whichever keys were present, including for an empty map.
            return true;
        }

        /// <summary>
        /// パラメータの取得
        /// </summary>
        /// <returns>そのオブジェクトのパラメータを含んだパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // The id travels as its Value rather than as the FieldObjectId itself, and SetValue
            // undoes this by rebuilding the wrapper from the number.
            parameters[(byte)ParameterCode.FieldObjectId] = this.FieldObjectId.Value;
            // BlockType is written even when it was never set, so the map always carries both keys
            // despite the optional markings.
            parameters[(byte)ParameterCode.BlockType] = this.BlockType;
            return parameters;
        }
    }

    /// <summary>
    /// リンクヘルプ拒否リクエストパケット
    /// </summary>
    [PacketAutoSerialize]
    public class LinkAidBlockReq : RetryableRequestPacketBase
    {
        /// <summary>
        /// BlockType is the only key here, at 0, whereas it is key 1 in the event and the response.
        /// </summary>
        private enum ParameterCode
        {
            /// <summary>
            /// リンクヘルプ拒否タイプ
            /// </summary>
            BlockType = 0,
        }

        /// <summary>
        /// リンクヘルプ拒否リクエスト
        /// </summary>
        public override RequestCode PacketCode
        {
            get { return RequestCode.LinkAidBlock; }
        }

        /// <summary>
        /// リンクヘルプ拒否タイプ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.BlockType, IsOptional = true)]
        public LinkAidBlockType BlockType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// パケットのシリアライズ・デシリアライズに使用するためにデフォルトコンストラクタは必須です。
        /// しかしアプリケーション中から使用することは推奨しません。
        /// 実際のオブジェクトを作成する際は、必要なパラメータをコンストラクタの引数に指定してください。
        /// </remarks>
        public LinkAidBlockReq()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_block_type">リンクヘルプ拒否タイプ</param>
        public LinkAidBlockReq(LinkAidBlockType _block_type)
            : base()
        {
            this.BlockType = _block_type;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">パケットのパラメータ情報</param>
        public LinkAidBlockReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// パラメータの設定
        /// </summary>
        /// <param name="parameters">設定するパラメータ</param>
        /// <returns>パラメータの設定に成功したかどうか</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // If key 0 is absent, BlockType keeps its current value and the call still returns
            // true.
            if (parameters.ContainsKey((byte)ParameterCode.BlockType))
            {
                this.BlockType 
                    = (LinkAidBlockType)parameters[(byte)ParameterCode.BlockType];
            }
            return true;
        }

        /// <summary>
        /// パラメータの取得
        /// </summary>
        /// <returns>そのオブジェクトのパラメータを含んだパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // A fresh map is built on each call, with the block type boxed as its enum type.
            parameters[(byte)ParameterCode.BlockType] = this.BlockType;
            return parameters;
        }
    }

    /// <summary>
    /// リンクヘルプ拒否リクエストレスポンス
    /// </summary>
    [PacketAutoSerialize]
    public class LinkAidBlockRes : ResponsePacketBase
    {
        /// <summary>
        /// 結果コード
        /// </summary>
        public enum ResultCode
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success = 0,
            /// <summary>
            /// 失敗
            /// </summary>
            Failed = 1,
            /// <summary>
            /// 指定したフィールドオブジェクトがない
            /// </summary>
            NoSuchField = 2,
        }


        /// <summary>
        /// パラメータ定義
        /// </summary>
        private enum ParameterCode
        {
            /// <summary>
            /// Result is key 0 and BlockType is key 1. GetPacket writes both, and SetValue reads
            /// each only if it is present.
            /// </summary>
            Result = 0,
            BlockType = 1,
        }

        /// <summary>
        /// リンクヘルプ拒否リクエストレスポンス
        /// </summary>
        public override ResponseCode PacketCode
        {
            get { return ResponseCode.LinkAidBlock; }
        }

        /// <summary>
        /// 結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
        public ResultCode Result { get; set; }

        /// <summary>
        /// リンクヘルプ拒否タイプ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.BlockType, IsOptional = true)]
        public LinkAidBlockType BlockType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// パケットのシリアライズ・デシリアライズに使用するためにデフォルトコンストラクタは必須です。
        /// しかしアプリケーション中から使用することは推奨しません。
        /// 実際のオブジェクトを作成する際は、必要なパラメータをコンストラクタの引数に指定してください。
        /// </remarks>
        public LinkAidBlockRes()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_result">結果</param>
        public LinkAidBlockRes(ResultCode _result)
        {
            // Only the result is set, so a reply built with Failed or NoSuchField carries
            // BlockType at its default value.
            this.Result = _result;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_block_type">リンクヘルプ拒否タイプ</param>
        public LinkAidBlockRes(LinkAidBlockType _block_type)
        {
            // Supplying a block type implies success: Result is fixed to Success and the given
            // type is stored alongside it.
            this.Result = ResultCode.Success;
            this.BlockType = _block_type;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parameters">パケットのパラメータ情報</param>
        public LinkAidBlockRes(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// パラメータの設定
        /// </summary>
        /// <param name="parameters">設定するパラメータ</param>
        /// <returns>パラメータの設定に成功したかどうか</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Because each entry is read only when present, a reply holding just key 0 yields the
            // result together with a default or previously held BlockType.
            if (parameters.ContainsKey((byte)ParameterCode.Result))
            {
                // An unlisted number unboxes to a ResultCode without error. For example, 5 becomes
                // ResultCode 5 and matches none of the three members.
                this.Result = (ResultCode)parameters[(byte)ParameterCode.Result];
            }

            if (parameters.ContainsKey((byte)ParameterCode.BlockType))
            {
                this.BlockType 
                    = (LinkAidBlockType)parameters[(byte)ParameterCode.BlockType];
            }
            return true;
        }

        /// <summary>
        /// パラメータの取得
        /// </summary>
        /// <returns>そのオブジェクトのパラメータを含んだパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // Both entries are always written, so even a failure reply sends a BlockType, which
            // stays at its default unless it was set.
            parameters[(byte)ParameterCode.Result] = this.Result;
            parameters[(byte)ParameterCode.BlockType] = this.BlockType;
            return parameters;
        }
    }
}
