/*
 * Extends an enemy action with a short unique id, the current position and Y angle, and the Y
 * angle to end at. It also adds a target position, a target object and a loop time.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IEnemyMotionEvent : IEnemyActionEvent
    {
        short ActionUniqueId { get; }
        float[] CurrentPosition { get; }
        float CurrentRotationAngleY { get; }
        float EndRotationAngleY { get; }
        float[] TargetPosition { get; }
        FieldObjectId TargetFieldObjectId { get; }
        float LoopTime { get; }
    }
}
