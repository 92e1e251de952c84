namespace Geo.Common.Packet
{
    /// <summary>
    /// Position update for an enemy, as the client's enemy manager reads it.
    /// </summary>
    public interface IEnemyMoveEvent : IMoveEvent
    {
    }
}
