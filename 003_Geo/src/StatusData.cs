/*
 * Two value structs for attack modifiers: AttributeStatusData holds the four elemental values and
 * PhysicalAttributeStatusData the three physical damage values. Each has a constructor that sets
 * every field, and an operator+ that adds two values field by field into a new one.
 * AttributeStatusData can also read one value by AttributeType. Their default values have every
 * field at 0, and ArmsAttribute combines one of each with a defense value and debuff data.
 */
using Geo.Common;

#region name = 'AttributeStatusData' space = System
/// <summary>
///	属性ステータス
/// </summary>
public struct AttributeStatusData : IAttributeStatusData {
    /// <summary>
    /// The parameter order is fire, ice, thunder, god, which differs from the order the properties
    /// are declared in; ArmsAttribute.CreateFromEnhancePacketParameter passes them in this order.
    /// </summary>
    public AttributeStatusData( int _fire, int _ice, int _thunder, int _god ) {
        this.Fire		= _fire;
        this.Ice		= _ice;
        this.Thunder	= _thunder;
        this.God		= _god;
    }
    /// <summary>火属性ダメージ補正</summary>
    public int Fire { get; private set; }
    /// <summary>神属性ダメージ補正</summary>
    public int God { get; private set; }
    /// <summary>氷属性ダメージ補正</summary>
    public int Ice { get; private set; }
    /// <summary>雷属性ダメージ補正</summary>
    public int Thunder { get; private set; }

    /// <summary>
    /// Only the four elements have cases; any other AttributeType gives 0, matching
    /// ArmsAttribute.GetValue(AttributeType).
    /// </summary>
    public int AttributeStatusValue( AttributeType _type ) {
        switch( _type ) {
        case AttributeType.Fire: return this.Fire;
        case AttributeType.Ice: return this.Ice;
        case AttributeType.Thunder: return this.Thunder;
        case AttributeType.God: return this.God;
        default: return 0;
        }
    }

    public static AttributeStatusData operator+( AttributeStatusData _data1, AttributeStatusData _data2 ) {

        // Both operands are copies and stay unchanged; for example, Ice 2 plus Ice 3 gives Ice 5.
        var f = _data1.Fire + _data2.Fire;
        var i = _data1.Ice + _data2.Ice;
        var t = _data1.Thunder + _data2.Thunder;
        var g = _data1.God + _data2.God;

        return new AttributeStatusData( f, i, t, g );
    }
}
#endregion

#region name = 'PhysicalStatusData' space = System
/// <summary>
/// 物理属性ステータス
/// </summary>
public struct PhysicalAttributeStatusData : IPhysicalAttributeStatusData {
    /// <summary>
    /// The parameter order is sunder, crush, pierce, which is the order
    /// ArmsAttribute.CreateFromEnhancePacketParameter uses.
    /// </summary>
    public PhysicalAttributeStatusData( int _sunder, int _crush, int _pierce ) {
        this.Sunder = _sunder;
        this.Crush = _crush;
        this.Pierce = _pierce;
    }
    /// <summary>切りダメージ補正</summary>
    public int Sunder { get; private set; }
    /// <summary>粉砕ダメージ補正</summary>
    public int Crush { get; private set; }
    /// <summary>抜きダメージ補正</summary>
    public int Pierce { get; private set; }

    public static PhysicalAttributeStatusData operator+( PhysicalAttributeStatusData _data1, PhysicalAttributeStatusData _data2 ) {

        // Sums each field into a new value; for example, Crush 4 plus Crush 6 gives Crush 10.
        var s = _data1.Sunder + _data2.Sunder;
        var c = _data1.Crush + _data2.Crush;
        var p = _data1.Pierce + _data2.Pierce;

        return new PhysicalAttributeStatusData( s, c, p );
    }
}
#endregion
