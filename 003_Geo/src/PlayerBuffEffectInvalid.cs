/// <summary>
/// バフのインターフェース.
/// </summary>
public class PlayerBuffEffectInvalid : IPlayerBuffEffect {

    public PlayerBuffEffectInvalid()
    {

    }

    /// <summary>
    /// Always false, so the caller's check never blocks it; every member of this handler does
    /// nothing.
    /// </summary>
    public bool isAlreadyStart
    {
        get { return false; }
    }

    public void SetController(PlayerController _player_controller)
    {

    }

    public void StartBuff(float _remain_time)
    {
    }

    public void EndBuff()
    {
    }
}
