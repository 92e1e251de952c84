/// <summary>
/// Lets a caller return its buttons to the non-selected state.
/// </summary>
public interface IEquipSelect
{
    void SetButtonNonSelectState();
}
