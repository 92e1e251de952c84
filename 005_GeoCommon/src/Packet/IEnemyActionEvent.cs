/*
 * Describes an enemy action: the owning object, the action id, a destination as a float array, and
 * an alert level.
 */
using Geo.Common.Enemy;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IEnemyActionEvent
    {
        FieldObjectId OwnerFieldObjectId { get; }
        EnemyActionID EnemyActionId { get; }
        float[] Destination { get; }
        EnemyAlertLevel AlertLevel { get; }
    }
}
