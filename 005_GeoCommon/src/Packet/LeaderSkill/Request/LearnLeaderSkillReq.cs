/*
 * Carries a leader-skill learn request as a map of byte keys to boxed values. GetPacket writes
 * Level under key 1 and Index under key 2, and SetValue reads the same two keys back into the
 * properties. Command reports Learn, the same command type that LearnLeaderSkillRes reports, so a
 * request and its reply share one command value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet.LeaderSkill.Request
{
    /// <summary>
    /// リーダースキルを習得するリクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class LearnLeaderSkillReq : LeaderSkillFunctionPacketBase
    {
        /// <summary>
        /// 習得するタイプ
        /// </summary>
        public enum LearnType : byte
        {
            /// <summary>
            /// 習得
            /// </summary>
            Learn = 0,
            /// <summary>
            /// リセット
            /// </summary>
            Reset = 1,
        }
        /// <summary>
        /// These key values are part of the wire format. GetPacket and SetValue must agree on them,
        /// so renumbering one member changes which entry each side reads or writes.
        /// </summary>
        private enum ParameterCode : byte
        {
            Type = 0,
            Level = 1,
            Index = 2,
        }

        /// <summary>
        /// コマンドのタイプ
        /// </summary>
        public override LeaderSkillCommandType Command
        {
            get { return LeaderSkillCommandType.Learn; }
        }

        /// <summary>
        /// 習得するレベル
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Level)]
        public short Level { get; set; }

        /// <summary>
        /// 習得する頭数
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Index)]
        public byte Index { get; set; }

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
        public LearnLeaderSkillReq()
            : base()
        {
        }

        public LearnLeaderSkillReq(short level, byte index)
            : base()
        {
            Level = level;
            Index = index;
        }

        public LearnLeaderSkillReq(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }

        /// <summary>
        /// パラメータの設定
        /// </summary>
        /// <param name="parameters">設定するパラメータ</param>
        /// <returns>パラメータの設定に成功したかどうか</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Both keys are required here. A missing key makes the indexer throw
            // KeyNotFoundException, and the unboxing cast needs exactly a boxed short, so a boxed
            // int such as 3 throws InvalidCastException rather than converting.
            Level = (short)parameters[(byte)ParameterCode.Level];
            Index = (byte)parameters[(byte)ParameterCode.Index];
            return true;
        }

        /// <summary>
        /// パラメータの取得
        /// </summary>
        /// <returns>そのオブジェクトのパラメータを含んだパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call and holds boxed copies of the values, so a
            // caller may change the returned map without changing this object's properties.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.Level] = Level;
            parameters[(byte)ParameterCode.Index] = Index;
            return parameters;
        }
    }
}
