/// <summary>
/// Supplies a set of effect names as a single string array.
/// </summary>
public interface IEffectNames
{
    string[] GetNames();
}
