using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// システムなプレイヤーバフのタイプ
    /// </summary>
    public static class SystemPlayerBuffType
    {
        /// <summary>
        /// IDs 1 to 6; SystemEnemyBuffType continues from 7.
        /// </summary>
        public const Int32 Venom = 1;       // 汚染
        public const Int32 DeadlyVenom = 2; // 猛毒
        public const Int32 Leak = 3;       // 特異な汚染
        public const Int32 FatalLeak = 4;   // 極めて致命的な汚染
        public const Int32 Jamming = 5;     // 麻痺
        public const Int32 Stun = 6;        // 気絶
    }
}
