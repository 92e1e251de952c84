/// <summary>
/// Receives the integer value set by a plus-minus control.
/// </summary>
public interface IPlusMinusValueUser
{
    void OnChangeValue(int _value);
}
