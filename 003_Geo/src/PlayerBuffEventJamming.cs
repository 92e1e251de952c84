/// <summary>
/// バフのインターフェース.
/// </summary>
public class PlayerBuffEventJamming : IPlayerBuffEffect {

    // プレイヤーコントロール.
    private PlayerController player_controlelr;

    // 再生中かどうか.
    public bool isAlreadyStart
    {
        get; private set;
    }

    public PlayerBuffEventJamming()
    {

    }

    // 複数回入力されても大丈夫な状態にしておく.
    public void SetController(PlayerController _player_controller)
    {
        // Resetting the flag here means repeated SetController calls leave the handler in a
        // not-started state.
        this.player_controlelr = _player_controller;
        this.isAlreadyStart = false;
    }

    /// <summary>
    /// エフェクト再生開始.
    /// </summary>
    /// <param name="_remain_time">残り時間.</param>
    public void StartBuff(float _remain_time)
    {
        // The minimap jamming display changes only for the own player; the flag is set for every
        // player.
        if (player_controlelr.isOwnPlayer) {
            UIBtlMinimap.Instance.SetJammingActive(true);
        }

        this.isAlreadyStart = true;
    }

    /// <summary>
    /// エフェクト再生終了.
    /// </summary>
    public void EndBuff()
    {
        // Mirrors StartBuff: the minimap is cleared only for the own player, and the flag is reset
        // for all.
        if (player_controlelr.isOwnPlayer) {
            UIBtlMinimap.Instance.SetJammingActive(false);
        }

        this.isAlreadyStart = false;
    }
}
