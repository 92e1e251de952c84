/// <summary>
/// One arms skill entry with level, cap and master row that can gain levels and clone itself.
/// </summary>
public interface IEquipSkillData {
    int MaxLevel { get; }
    int Id { get; }
    string Name { get; }
    string Infomation { get; }
    int Lv { get; }
    bool isMaxLevel { get; }
    bool isValid { get; }
    ArmsSkillMaster Master { get; }

    void GainLevel( int _level );
    IEquipSkillData Clone();
}
