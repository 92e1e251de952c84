/// <summary>
/// Skill list view that can change its list and reports dragging.
/// </summary>
public interface IEquipSkillList {
    void ChangeSkillList();

    bool isDrag { get; }
}
