using Geo.Common.GameParameter;

namespace Geo.Common.Buff
{
    /// <summary>
    /// バフID of the enemy buffs, the values of SystemEnemyBuffType under the client's names.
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
