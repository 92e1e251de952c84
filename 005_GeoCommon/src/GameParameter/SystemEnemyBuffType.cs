namespace Geo.Common.GameParameter
{
    /// <summary>
    /// システムなエネミーバフのタイプ
    /// </summary>
    public static class SystemEnemyBuffType
    {
        /// <summary>
        /// Enemy buff IDs start at 7, after the player buff IDs 1 to 6.
        /// </summary>
        public const int Venom = 7;     // 汚染
        public const int Hold = 8;      // 麻痺
        public const int Silence = 9;   // 沈黙
        public const int DefenseDown = 10;  // 防力低下
        public const int Stan =  11;     // 気絶
        
        /// <summary>
        /// The anger levels run from 12 to 16 in order of strength.
        /// </summary>
        public const int AngerWeak = 12;    // 激怒弱
        public const int AngerMiddle = 13;  // 激怒中
        public const int AngerStrong = 14;  // 激怒強
        public const int AngerSuper = 15;   // 激怒超
        public const int AngerFumble = 16;  // 激怒倒れ
    }
}
