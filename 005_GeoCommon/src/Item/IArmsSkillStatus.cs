using Geo.Common.Packet;
using System;

namespace Geo.Common.Item
{
    /// <summary>
    /// アーム装備が持つスキルの基本情報
    /// </summary>
    public interface IArmsSkillStatus
    {
        /// <summary>
        /// idを取得します
        /// </summary>
        Int32 Id { get; }

        /// <summary>
        /// レベルを取得します
        /// </summary>
        Byte Level { get; }

        /// <summary>
        /// 要素が空かどうかを判定します
        /// </summary>
        Boolean IsEmpty { get; }

        /// <summary>
        /// パケットを作成する
        /// </summary>
        /// <returns>作成したパケット</returns>
        ArmsSkillPacket CraetePacket();

        /// <summary>
        /// スキルを起動する
        /// </summary>
        ScriptSettingData[] Invoke(VolatileCondition _condition);
    }
}
