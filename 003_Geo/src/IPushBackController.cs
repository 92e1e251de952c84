/// <summary>
/// Operation unit that pushes the player back from touching hit volumes.
/// </summary>
public interface IPushBackController : IPlayerOperationUnit
{
    /// <summary>
    /// True while the current motion turns push-back off.
    /// </summary>
    bool isDisablePushBack { get; }

    /// <summary>
    /// Whether the given volume must not push the player.
    /// </summary>
    bool IsDisabledPushBack(HitVolumeInfo _hit_volume_info);
}
