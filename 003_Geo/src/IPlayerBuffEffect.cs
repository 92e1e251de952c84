/*
 * One buff's effect, bound to a player controller, started with a remaining time and ended.
 */
using UnityEngine;

// Responsibilities:
// エフェクトを実行
//

public interface IPlayerBuffEffect
{
    bool isAlreadyStart { get; }

    void SetController(PlayerController _player_controller);
    void StartBuff(float _remain_time);
    void EndBuff();
}
