/// <summary>
/// Plays emotions by integer id as a player operation unit, reporting the latest id and whether
/// other motions are locked.
/// </summary>
public interface IEmotionalActionManager : IPlayerOperationUnit
{
    bool isLockOtherMotion { get; }

    bool isReleaseLock { get; set; }

    int latestEmotionId { get; }

    void Update();

    void PlayEmotion(int _emotion_id);

    void RequestFinishLoopEmotion();

    void RquestLoadEmotionResoures();

    void Reset();
}
