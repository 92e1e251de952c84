/// <summary>
/// Extension methods that classify a skill against an earlier state: a skill missing before gives
/// EarnNewSkill, a lower earlier level gives LevelUp, and anything else gives NoChange.
/// </summary>
public static class ArmsSkillCompare {
    public enum CompareResult {
        NoChange = 0,
        EarnNewSkill,
        LevelUp,
    }
    
    /// <summary>
    /// A null collection gives NoChange, not EarnNewSkill. Example: earlier level 2 and current
    /// level 3 give LevelUp; equal levels give NoChange.
    /// </summary>
    public static CompareResult CompareCollection( this IEquipSkillData _skill, ArmsSkillCollection _compare ) {
        var result = CompareResult.NoChange;
        if( _compare != null ) {
            var compare_data = _compare.GetEquipArmsSkill( _skill.Id );
            if( compare_data == null ) {
                result = CompareResult.EarnNewSkill;
            }
            else if( compare_data.skillData.Lv < _skill.Lv ) {
                result = CompareResult.LevelUp;
            }
        }
        return result;
    }
    /// <summary>
    /// Here a null counterpart means the skill is new, so it gives EarnNewSkill.
    /// </summary>
    public static CompareResult Compare( this IEquipSkillData _skill, IEquipSkillData _compare_same_skill_data ) {
        var result = CompareResult.NoChange;
        if( _compare_same_skill_data == null ) {
            result = CompareResult.EarnNewSkill;
        }
        else if( _compare_same_skill_data.Lv < _skill.Lv ) {
            result = CompareResult.LevelUp;
        }
        return result;
    }
}
