/*
 * Carries one player action: the action type and its parameter, a target object, a Y rotation and
 * a combo count. It also gives the player's current position and Y angle.
 */
using ActionControl;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IPlayerMotionPacket
    {
        ACTIONS ActionType { get; }
        int ActionParameter { get; }
        FieldObjectId TargetFieldObjectId { get; }
        float RotationY { get; }
        byte ComboCount { get; }
        float[] CurrentPosition { get; }
        float CurrentRotationAngleY { get; }
    }
}
