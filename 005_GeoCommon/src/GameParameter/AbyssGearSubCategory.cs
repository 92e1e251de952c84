using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// アビスギアのサブカテゴリ
    /// </summary>
    public enum AbyssGearSubCategory : Int16
    {
        /// <summary>
        /// Values 1 to 3 are unused: Offense is pinned to 4, so Diffense is 5 and Assist is 6.
        /// </summary>
        Unkown,

        // 属性種別
        Offense = 4, // 攻撃枠
        Diffense  , // 防御枠
        Assist    , // 補助枠
    }
}
