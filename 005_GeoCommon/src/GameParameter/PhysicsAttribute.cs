namespace Geo.Common.GameParameter
{
    /// <summary>
    /// 物理属性: the physical attack kinds.
    /// </summary>
    public enum PhysicsAttribute
    {
        Sunder = 0,
        Crush,
        Pierce,
    }

    /// <summary>
    /// 属性: the elemental attack kinds.
    /// </summary>
    public enum AttributeType
    {
        Fire = 0,
        Ice,
        Thunder,
        God,
    }
}
