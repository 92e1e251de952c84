/*
 * Each member takes its number from SystemEnemyBuffType, so casting a value between the two enums
 * keeps the same buff, while the names follow the client's wording.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Buff
{
    /// <summary>
    /// 敵のバフのバフID. SystemEnemyBuffType の値をクライアントの名前で並べたもの。
    /// </summary>
    public enum EBuffID
    {
        VENOM = SystemEnemyBuffType.Venom,
        HOLD = SystemEnemyBuffType.Hold,
        SEALGOD = SystemEnemyBuffType.Silence,
        ANTIBODY = SystemEnemyBuffType.DefenseDown,
        ANGER_LOW = SystemEnemyBuffType.AngerWeak,
        ANGER_MIDDLE = SystemEnemyBuffType.AngerMiddle,
        ANGER_HIGH = SystemEnemyBuffType.AngerStrong,
        ANGER_QUESTION = SystemEnemyBuffType.AngerSuper,
    }
}
