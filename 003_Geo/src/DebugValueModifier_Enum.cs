/// <summary>
/// Abstract base with no members; it only ties enum modifiers to the shared marker interface.
/// </summary>
public abstract class DebugValueModifier_Enum
  : IDebugValueModifier
{
}
