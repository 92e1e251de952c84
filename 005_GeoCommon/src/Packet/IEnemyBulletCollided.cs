/*
 * Adds a short action unique id and a projectile master id to the shared collision fields.
 */
namespace Geo.Common.Packet
{

    public interface IEnemyBulletCollided : IFieldObjectCollided
    {
        short ActionUniqueId { get; set; }
        int ProjectileMasterId { get; set; }
    }
}
