namespace Geo.Common.GameParameter
{
    /// <summary>
    /// 物理属性: 物理攻撃の種類。
    /// </summary>
    public enum PhysicsAttribute
    {
        Sunder = 0,
        Crush,
        Pierce,
    }

    /// <summary>
    /// 属性: 属性攻撃の種類。
    /// </summary>
    public enum AttributeType
    {
        Fire = 0,
        Ice,
        Thunder,
        God,
    }
}
