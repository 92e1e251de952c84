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
        NoDeath = 4,
        VergeOfDeath = 5,
        EnemyKill = 6,
    }
}
