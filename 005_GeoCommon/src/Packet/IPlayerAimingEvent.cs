/*
 * Holds two floats: a muzzle direction and a camera Y rotation.
 */
namespace Geo.Common.Packet
{
    public interface IPlayerAimingEvent
    {
        float MuzzleDirection { get; }
        float CameraRotationY { get; }
    }
}
