namespace Geo.Common
{
    /// <summary>
    /// The four elemental values.
    /// </summary>
    public interface IAttributeStatusData
    {
        int Fire { get; }
        int Ice { get; }
        int Thunder { get; }
        int God { get; }
    }

    /// <summary>
    /// The three physical values.
    /// </summary>
    public interface IPhysicalAttributeStatusData
    {
        int Sunder { get; }
        int Crush { get; }
        int Pierce { get; }
    }

    /// <summary>
    /// The bad-status values.
    /// </summary>
    public interface IDebuffAttributeStatusData
    {
        int Venom { get; }
        int Hold { get; }
        int Bind { get; }
        int DefenseDown { get; }
    }

    /// <summary>
    /// The attribute values of an arms: physical, physical defence and elemental.
    /// </summary>
    public interface IArmsAttributeData : IPhysicalAttributeStatusData, IAttributeStatusData
    {
        int PhysicalDefense { get; }
    }

    /// <summary>
    /// Defence values a hit is reduced by.
    /// </summary>
    public interface IDefenseBattleStatus : IAttributeStatusData
    {
        int Physical { get; }
        float DamageCutRate { get; }
        float GuardDamageCutRate { get; }
    }

    /// <summary>
    /// Attack values of a bullet.
    /// </summary>
    public interface IBulletAttackBattleStatus : IAttributeStatusData
    {
        int Sunder { get; }
        int Crush { get; }
        int Pierce { get; }
        int BadStatusRate { get; }
        int Heal { get; }
    }
}
