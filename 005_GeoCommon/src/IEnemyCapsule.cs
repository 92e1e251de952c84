using Geo.Common.Enemy;

namespace Geo.Common
{
    /// <summary>
    /// A capsule-shaped hit volume of one enemy part.
    /// </summary>
    public interface IEnemyCapsule
    {
        IVector3 Center { get; }
        IVector3 Direction { get; }
        float Height { get; }
        float Radius { get; }
        EnemyPartsId PartsId { get; }
    }
}
