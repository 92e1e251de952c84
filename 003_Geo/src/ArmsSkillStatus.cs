//-----------------------------------------------------
/// <summary>
///　武器スキル情報
/// </summary>
//-----------------------------------------------------
using Geo.Common.Item;

public class ArmsSkillStatus : ArmsSkillStatusSimple {
    /// <summary>
    /// Number of regular skill slots; ArmsSkillCollection.IsOverflowArmsSkills treats any skill at
    /// index 4 or higher as overflow.
    /// </summary>
    public const int MaxSlotNum = 4;

    public ArmsSkillStatus( int _id, byte _level) : base( _id, _level ) { }
}
