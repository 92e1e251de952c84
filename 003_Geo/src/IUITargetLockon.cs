/// <summary>
/// Lock-on UI reporting active, show and hide states, activated with a lock-on flag.
/// </summary>
public interface IUITargetLockon
{
    bool isActive { get; }
    bool isShowState { get; }
    bool isHideState { get; }
    void Update();
    void SetActive(bool _is_active, bool _is_lockon);
    void Disable();
}
