/*
 * Reports the outcome of a SetupLeaderSkillReq as one ResultCode under key 0 of a byte-keyed map.
 * Command returns Setup to match the request; GetPacket boxes Result into a fresh map, and
 * SetValue unboxes it back. Because Success is zero, a default-constructed reply reads as success
 * until Result is set to UnknownError.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.Packet.LeaderSkill.Request;

namespace Geo.Common.Packet.LeaderSkill.Response
{
    /// <summary>
    /// リーダースキルセットアップレスポンス
    /// </summary>
    /// <remarks>
    /// <see cref="SetupLeaderSkillReq"/>に対するレスポンスのパケットです。
    /// </remarks>
    [PacketAutoSerialize]
    public class SetupLeaderSkillRes : LeaderSkillFunctionPacketBase
    {
        /// <summary>
        /// レスポンスの結果を表す値
        /// </summary>
        public enum ResultCode
        {
            /// <summary>
            /// 成功。
            /// </summary>
            Success = 0,

            /// <summary>
            /// 不明なエラー
            /// </summary>
            UnknownError = 1,
        }
        /// <summary>
        /// Key 0 must stay in step between GetPacket and SetValue, since it is the only slot the
        /// result travels in.
        /// </summary>
        private enum ParameterCode
        {
            Result = 0,
        }

        /// <summary>
        /// コマンドのタイプ
        /// </summary>
        public override LeaderSkillCommandType Command
        {
            get { return LeaderSkillCommandType.Setup; }
        }

        /// <summary>
        /// 結果
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Result)]
        public ResultCode Result { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// パケットのシリアライズ・デシリアライズに使用するためにデフォルトコンストラクタは必須です。
        /// しかしアプリケーション中から使用することは推奨しません。
        /// 実際のオブジェクトを作成する際は、必要なパラメータをコンストラクタの引数に指定してください。
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public SetupLeaderSkillRes()
            : base()
        {
        }

        /// <summary>
        /// A reply built here carries exactly the given code. For example, passing UnknownError
        /// yields a map whose key 0 holds UnknownError.
        /// </summary>
        public SetupLeaderSkillRes(ResultCode result)
            : base()
        {
            Result = result;
        }

        public SetupLeaderSkillRes(Dictionary<byte, object> _parameters)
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
            // The entry must be present and must box a ResultCode or an int; otherwise the indexer
            // or the unboxing cast throws.
            Result = (ResultCode)parameters[(byte)ParameterCode.Result];
            return true;
        }

        /// <summary>
        /// パラメータの取得
        /// </summary>
        /// <returns>そのオブジェクトのパラメータを含んだパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.Result] = Result;
            return parameters;
        }
    }
}
