namespace Geo.Common
{
    /// <summary>
    /// The attacking enemy as a damage calculator reads it.
    /// </summary>
    public interface IAttackerEnemyData
    {
        int Level { get; }
        /// <summary>
        /// Damage multiplier of the enemy's current anger (1 when calm).
        /// </summary>
        float GetAngerDamageRate();
    }

    /// <summary>
    /// An enemy's resistances in its normal, broken and burst states.
    /// </summary>
    public interface IEnemyResistance
    {
        EnemyResistanceElement Normal { get; }
        EnemyResistanceElement Broken { get; }
        EnemyResistanceElement Burst { get; }
        int GetResistance(EnemyResistanceId _resistance_id, bool _is_broken, bool _is_target_burst);
    }

    /// <summary>
    /// One state's resistance values by EnemyResistanceId index.
    /// </summary>
    public interface IEnemyResistanceElement
    {
        int GetByIndex(int _index);
    }
}
