/// <summary>
/// Abstract base with no members; it only ties float modifiers to the shared marker interface.
/// </summary>
public abstract class DebugValueModifier_Float
  : IDebugValueModifier
{
}
