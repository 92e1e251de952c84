/*
 * Adds a short shot unique id to the shared collision fields.
 */
namespace Geo.Common.Packet
{
    public interface IPlayerBulletCollided : IFieldObjectCollided
    {
        short ShotUniqueId { get; set; }
    }
}
