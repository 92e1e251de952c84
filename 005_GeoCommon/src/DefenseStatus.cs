/*
 * Groups a character's defense values as parameters registered with the base container through
 * Add: five int values for physical, fire, ice, thunder and god, plus two float damage reduce
 * rates. A fresh instance starts every value at zero. The copy constructor fills the same fields,
 * in the same order, from another instance's Clone results.
 */
namespace Geo.Common
{
public class DefenseStatus : StatusContainer
{
    /// <summary>
    /// Returns its argument unchanged; for example, 120 gives 120.
    /// </summary>
    public static int CalcSheldParameter(int _parameter)
    {
        return _parameter;
    }

    public readonly IntParameter Physical;

    public readonly IntParameter Fire;

    public readonly IntParameter Ice;

    public readonly IntParameter Thunder;

    public readonly IntParameter God;

    public readonly FloatParameter DamageReduceRate;

    public readonly FloatParameter GuardDamageReduceRate;

    /// <summary>
    /// The fields are readonly, so after construction any change to a value goes through its
    /// parameter object rather than a new assignment.
    /// </summary>
    public DefenseStatus()
    {
        this.Physical = this.Add(new IntParameter(0, 0, 0, int.MaxValue));
        this.Fire = this.Add(new IntParameter(0, 0, 0, int.MaxValue));
        this.Ice = this.Add(new IntParameter(0, 0, 0, int.MaxValue));
        this.Thunder = this.Add(new IntParameter(0, 0, 0, int.MaxValue));
        this.God = this.Add(new IntParameter(0, 0, 0, int.MaxValue));

        // The reduce rates lower damage as negative values (a tower shield's guard rate is -0.9), and
        // the enemy damage calculator stops its rate at 0 itself, so they have no floor of 0.
        this.DamageReduceRate = this.Add(new FloatParameter(0, 0, float.MinValue, float.MaxValue));
        this.GuardDamageReduceRate = this.Add(new FloatParameter(0, 0, float.MinValue, float.MaxValue));
    }

    public DefenseStatus(DefenseStatus _original)
    {
        this.Physical = this.Add(_original.Physical.Clone());
        this.Fire = this.Add(_original.Fire.Clone());
        this.Ice = this.Add(_original.Ice.Clone());
        this.Thunder = this.Add(_original.Thunder.Clone());
        this.God = this.Add(_original.God.Clone());
        this.DamageReduceRate = this.Add(_original.DamageReduceRate.Clone());
        this.GuardDamageReduceRate = this.Add(_original.GuardDamageReduceRate.Clone());
    }

    /// <summary>
    /// Shortcut for the copy constructor.
    /// </summary>
    internal DefenseStatus Clone()
    {
        return new DefenseStatus(this);
    }
}
}
