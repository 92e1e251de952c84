namespace Geo.Common.Packet
{
    /// <summary>
    /// A player's move: besides position and facing, where the gun and the camera point.
    /// </summary>
    public interface IPlayerMoveEvent : IMoveEvent
    {
        float MuzzleDirection { get; }
        float CameraRotationY { get; }
    }
}
