/// <summary>
/// Exposes a single IsWait flag for callers to poll.
/// </summary>
public interface IFiberWait{

    bool IsWait { get; }


}
