/*
 * Carries a leader-skill setup request as a byte-keyed map: a skill id, plus a flag that the
 * constructor defaults to false. GetPacket writes SkillId under key 0 and ForceSetup under key 1,
 * and SetValue reads those same keys back. Command reports Setup, matching SetupLeaderSkillRes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet.LeaderSkill.Request
{
    /// <summary>
    /// リーダースキルをセットアップするリクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class SetupLeaderSkillReq : LeaderSkillFunctionPacketBase
    {
        /// <summary>
        /// No underlying type is given, so the members are int, and each use casts them to byte to
        /// form the dictionary key. The values 0 and 1 fit without loss.
        /// </summary>
        private enum ParameterCode
        {
            SkillId = 0,
            ForceSetup = 1,
        }

        /// <summary>
        /// コマンドのタイプ
        /// </summary>
        public override LeaderSkillCommandType Command
        {
            get { return LeaderSkillCommandType.Setup; }
        }

        /// <summary>
        /// スキルID
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.SkillId)]
        public int SkillId { get; set; }

        /// <summary>
        /// 強制変更フラグ
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.ForceSetup)]
        public bool ForceSetup { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// パケットのシリアライズ・デシリアライズに使用するためにデフォルトコンストラクタは必須です。
        /// しかしアプリケーション中から使用することは推奨しません。
        /// 実際のオブジェクトを作成する際は、必要なパラメータをコンストラクタの引数に指定してください。
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SetupLeaderSkillReq()
            : base()
        {
        }

        public SetupLeaderSkillReq(int skillId, bool forceSetup = false)
            : base()
        {
            SkillId = skillId;
            ForceSetup = forceSetup;
        }

        public SetupLeaderSkillReq(Dictionary<byte, object> parameters)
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
            // Neither entry is optional: a missing key throws from the indexer. The casts unbox
            // only a boxed int and a boxed bool respectively, so any other boxed type throws
            // InvalidCastException.
            SkillId = (int)parameters[(byte)ParameterCode.SkillId];
            ForceSetup = (bool)parameters[(byte)ParameterCode.ForceSetup];
            return true;
        }

        /// <summary>
        /// パラメータの取得
        /// </summary>
        /// <returns>そのオブジェクトのパラメータを含んだパケット</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // Both properties are always written, so a default-constructed packet sends skill id 0
            // with the flag false.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)ParameterCode.SkillId] = SkillId;
            parameters[(byte)ParameterCode.ForceSetup] = ForceSetup;
            return parameters;
        }
    }
}
