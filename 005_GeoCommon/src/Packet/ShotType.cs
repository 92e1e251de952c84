/*
 * Byte shot kind: Invalid at zero, then Bullet and Projectile.
 */
namespace Geo.Common.Packet
{
    public enum ShotType : byte
    {
        Invalid,
        Bullet,
        Projectile,
    }
}
