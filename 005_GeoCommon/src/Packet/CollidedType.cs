namespace Geo.Common.Packet
{
    /// <summary>
    /// Values 4 and 5 are skipped; PlayerBullet is pinned to 6 so later members follow as 7 and 8.
    /// </summary>
    public enum CollidedType : byte
    {
        PlayerMelee,
        EnemyMelee,
        Trap,
        Aoe,
        PlayerBullet = 6,
        EnemyBullet,
        PlayerProjectile,
        // The same values under the names the client uses.
        // The hit a trap reports.
        InformHit = Trap,
    }
}
