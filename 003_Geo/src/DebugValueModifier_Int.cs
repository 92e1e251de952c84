/// <summary>
/// Abstract base with no members; it only ties int modifiers to the shared marker interface.
/// </summary>
public abstract class DebugValueModifier_Int
  : IDebugValueModifier
{
}
