using System;

namespace Geo.Common.GameParameter
{
    public enum OrderProgressMessageCode : Int32
    {
        /// <summary>
        /// None is 0; TimeUp is 1, Death 2 and Defeat 3.
        /// </summary>
        None = 0,
        TimeUp,             // タイムアップ
        Death,              // 人数オーバー
        Defeat,             // プレイヤーの全滅
        // The same values under the names the client uses.
        // The message that asks nothing of the client.
        NoDeath = None,
        // No code above means a member's fall or an enemy's kill (Death is the order's death
        // count running over), so they are values of the client's own.
        VergeOfDeath = 4,
        EnemyKill = 5,
    }
}
