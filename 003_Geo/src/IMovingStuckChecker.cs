/// <summary>
/// Player unit whose stuck check is started and stopped explicitly, exposing both states.
/// </summary>
public interface IMovingStuckChecker : IPlayerOperationUnit
{
    bool IsStuck { get; }
    bool IsCheckStarted { get; }

    void StartCheck();
    void StopCheck();
}
