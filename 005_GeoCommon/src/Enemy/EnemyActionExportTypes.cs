namespace Geo.Common.Enemy
{
    /// <summary>
    /// How a ranged enemy action is carried out; exported by name.
    /// </summary>
    public enum EnemyRangedActionExecuteType
    {
    }

    /// <summary>
    /// Which part of an enemy action loops; exported by name.
    /// </summary>
    public enum EnemyLoopPartType
    {
    }
}
