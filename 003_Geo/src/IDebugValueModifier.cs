/// <summary>
/// Memberless interface implemented by the enum, float and int debug value modifiers.
/// </summary>
public interface IDebugValueModifier
{ }
