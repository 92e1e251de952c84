namespace Geo.Common.Packet.LeaderSkill
{
    /// <summary>
    /// Sub-command carried by the LeaderSkill request.
    /// </summary>
    public enum LeaderSkillCommandType
    {
        /// <summary>
        /// テーブル選択
        /// </summary>
        ChooseTable,

        /// <summary>
        /// スキル習得
        /// </summary>
        Learn,

        /// <summary>
        /// リーダースキル設定
        /// </summary>
        Setup
    }
}
