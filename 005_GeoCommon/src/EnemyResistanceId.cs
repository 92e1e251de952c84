/*
 * Blade physical values come first (0 to 2), then gun physical values (3 to 5), then the elements
 * (6 to 9).
 */
namespace Geo.Common
{
    /// <summary>
    /// 耐性ID. 値は EnemyResistanceElement のスロット番号（0〜9）。
    /// </summary>
    public enum EnemyResistanceId
    {
        BladeSunder = 0,
        BladePierce = 1,
        BladeCrush = 2,
        GunSunder = 3,
        GunPierce = 4,
        GunCrush = 5,
        Fire = 6,
        Ice = 7,
        Thunder = 8,
        God = 9,
        /// <summary>
        /// These aliases give the client's names to the same slots; for example,
        /// EnemyResistanceId_Element_Blizzard is 7 just like Ice, so either one reads the same
        /// resistance slot.
        /// </summary>
        EnemyResistanceId_BladeCut = BladeSunder,
        EnemyResistanceId_BladePierce = BladePierce,
        EnemyResistanceId_BladeCrash = BladeCrush,
        EnemyResistanceId_GunCut = GunSunder,
        EnemyResistanceId_GunPierce = GunPierce,
        EnemyResistanceId_GunCrash = GunCrush,
        EnemyResistanceId_Element_Fire = Fire,
        EnemyResistanceId_Element_Blizzard = Ice,
        EnemyResistanceId_Element_Sceptre = Thunder,
        EnemyResistanceId_Element_Divine = God,
    }
}
