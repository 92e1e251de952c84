/// <summary>
/// Exposes one readiness flag for callers to poll.
/// </summary>
public interface IReadyCheckable
{
    bool isReady { get; }
}
