/// <summary>
/// Operation unit that pushes the player out of a volume it has been hit into.
/// </summary>
public interface IPushOutOnHit : IPlayerOperationUnit
{
}
