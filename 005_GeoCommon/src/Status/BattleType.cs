namespace Geo.Common
{
    /// <summary>
    /// Kind of attack a status is refreshed for; it picks which level correction applies.
    /// </summary>
    public enum BattleType
    {
        Melee = 0,
        MeleeProjectile,
        GunProjectile,
    }
}
