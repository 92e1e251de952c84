using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// プレイヤー性格種別
    /// </summary>
    public enum PersonalityType : Int16
    {
        None = 0,

        /// <summary>
        /// Male types use 1 to 7.
        /// </summary>
        Male_Righteous = 1,             // 男性：王道
        Male_Serious = 2,               // 男性：寡黙
        Male_Boy = 3,                   // 男性：少年
        Male_Eloquent = 4,              // 男性：能弁
        Male_HotBlood = 5,              // 男性：熱血
        Male_MyOwnPace = 6,             // 男性：マイペース
        Male_Wild = 7,                  // 男性：ワイルド

        /// <summary>
        /// Female types start at 10001, so value / 10000 separates the genders: 0 for male, 1 for
        /// female.
        /// </summary>
        Female_BigMama = 10001,         // 女性：肝っ玉
        Female_Healing = 10002,         // 女性：癒し系
        Female_Lady = 10003,            // 女性：淑女
        Female_Gramor = 10004,          // 女性：グラマー
        Female_Vivacity = 10005,        // 女性：快活
        Female_Boyish = 10006,          // 女性：ボーイッシュ
        Female_Tundere = 10007,         // 女性：ツンデレ
    }
}
