/*
 * Holds one weapon's twelve attribute values as an object that outside code can read but not
 * change: three physical damage values, physical defense, four elements and four debuff amounts.
 * Instances are built in one of three ways: by copying another instance, by combining the three
 * smaller status structs with a defense value, or from a weapon-enhancement packet parameter,
 * which fills only the physical, defense and elemental values. The three GetValue overloads each
 * read one field by enum key and give INVALID_VALUE for any key they do not map. operator+ adds
 * two instances field by field into a new one.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;

/// <summary>
///	武器が持つ情報
/// </summary>
public class ArmsAttribute : IArmsAttributeData, IPhysicalAttributeStatusData, IAttributeStatusData, IDebuffAttributeStatusData {

    /// <summary>
    /// Returned by every GetValue overload for an unmapped key; since it is 0, a caller cannot tell
    /// an unmapped key from a field that really holds 0.
    /// </summary>
    const int INVALID_VALUE = 0;

    /// <summary>
    /// Leaves all twelve values at 0; operator+ starts from this and then assigns every field.
    /// </summary>
    public ArmsAttribute() {}
    /// <summary>
    /// Copies all twelve values, so the new instance does not share state with _src_attribute; a
    /// null source throws NullReferenceException on the first read.
    /// </summary>
    public ArmsAttribute( ArmsAttribute _src_attribute ) {
        this.Sunder          = _src_attribute.Sunder;
        this.Crush           = _src_attribute.Crush;
        this.Pierce          = _src_attribute.Pierce;
        this.PhysicalDefense = _src_attribute.PhysicalDefense;
        this.Fire            = _src_attribute.Fire;
        this.Ice             = _src_attribute.Ice;
        this.Thunder         = _src_attribute.Thunder;
        this.God             = _src_attribute.God;
        this.Venom           = _src_attribute.Venom;
        this.Bind            = _src_attribute.Bind;
        this.Hold            = _src_attribute.Hold;
        this.DefenseDown     = _src_attribute.DefenseDown;
    }
    /// <summary>
    /// Defense comes in as a separate int because none of the three structs carries it; the structs
    /// arrive by value, so the caller's variables and this instance stay separate.
    /// </summary>
    public ArmsAttribute( PhysicalAttributeStatusData _physical_status, int _defense, AttributeStatusData _attribute_status, DebuffAttributeStatusData _debuff_attribute_status ) {
        this.Sunder          = _physical_status.Sunder;
        this.Crush           = _physical_status.Crush;
        this.Pierce          = _physical_status.Pierce;
        this.PhysicalDefense = _defense;
        this.Fire            = _attribute_status.Fire;
        this.Ice             = _attribute_status.Ice;
        this.Thunder         = _attribute_status.Thunder;
        this.God             = _attribute_status.God;
        this.Venom           = _debuff_attribute_status.Venom;
        this.Bind            = _debuff_attribute_status.Bind;
        this.Hold            = _debuff_attribute_status.Hold;
        this.DefenseDown     = _debuff_attribute_status.DefenseDown;
    }

    /// <summary>物理防御力</summary>
    public int PhysicalDefense { get; private set; }
    /// <summary>粉砕ダメージ補正</summary>
    public int Crush { get; private set; }
    /// <summary>抜きダメージ補正</summary>
    public int Pierce { get; private set; }
    /// <summary>切りダメージ補正</summary>
    public int Sunder { get; private set; }
    /// <summary>火属性ダメージ補正</summary>
    public int Fire { get; private set; }
    /// <summary>神属性ダメージ補正</summary>
    public int God { get; private set; }
    /// <summary>氷属性ダメージ補正</summary>
    public int Ice { get; private set; }
    /// <summary>雷属性ダメージ補正</summary>
    public int Thunder { get; private set; }
    /// <summary>束縛ダメージ補正</summary>
    public int Bind { get; private set; }
    /// <summary>防御力ダウンダメージ補正</summary>
    public int DefenseDown { get; private set; }
    /// <summary>行動不能ダメージ補正</summary>
    public int Hold { get; private set; }
    /// <summary>毒ダメージ補正</summary>
    public int Venom { get; private set; }

    /// <summary>
    /// 武器強化用のパケットパラメータからデータを作成する.
    /// </summary>
    /// <param name="_parameter">武器強化用のパケットパラメータ</param>
    /// <returns>作成したデータ</returns>
    public static ArmsAttribute
                    CreateFromEnhancePacketParameter( ArmsAttributeEnhancePacketParameter _parameter )
    {
        // A missing parameter gives a null result rather than a zeroed instance, so callers must
        // check for null.
        if( _parameter == null ){
            return null;
        }

        PhysicalAttributeStatusData physical_attribute_status_data = new PhysicalAttributeStatusData(
                                                        _parameter.Sunder,
                                                        _parameter.Crush,
                                                        _parameter.Pierce
                                                    );

        int defense = _parameter.PhysicalDefense;

        AttributeStatusData attribute_status_data = new AttributeStatusData(
                                                        _parameter.Fire,
                                                        _parameter.Ice,
                                                        _parameter.Thunder,
                                                        _parameter.God
                                                    );

        // new DebuffAttributeStatusData() is the all-zero struct, so Venom, Bind, Hold and
        // DefenseDown are 0 in every instance built here; only the eight values read above come
        // from the packet.
        return new ArmsAttribute(
            physical_attribute_status_data,
            defense,
            attribute_status_data,
            new DebuffAttributeStatusData()
        );
    }

    /// <summary>
    /// 属性値を取得
    /// </summary>
    public int GetValue( AttributeType _attribute_type ) {
        // Only the four elemental fields have cases; any other AttributeType gives INVALID_VALUE.
        switch( _attribute_type ) {
        case AttributeType.Fire: return this.Fire;
        case AttributeType.Ice: return this.Ice;
        case AttributeType.Thunder: return this.Thunder;
        case AttributeType.God: return this.God;
        default: return INVALID_VALUE;
        }
    }
    /// <summary>
    /// 状態異常値を取得
    /// </summary>
    public int GetValue( StatusEffectType _type ) {
        // Only Venom, Hold and Bind have cases; any other StatusEffectType gives INVALID_VALUE.
        switch( _type ) {
        case StatusEffectType.Venom: return Venom;
        case StatusEffectType.Hold: return Hold;
        case StatusEffectType.Bind: return Bind;
        default: return INVALID_VALUE;
        }
    }
    /// <summary>
    /// 武器強化要素値を取得
    /// </summary>
    public int GetValue( ArmsAttributeEnhanceType _attribute_type ) {
        // Maps the same eight values that CreateFromEnhancePacketParameter reads from the packet;
        // the debuff values have no case and give INVALID_VALUE.
        switch( _attribute_type ) {
        case ArmsAttributeEnhanceType.Sunder:           return this.Sunder;
        case ArmsAttributeEnhanceType.Crush:            return this.Crush;
        case ArmsAttributeEnhanceType.Pierce:           return this.Pierce;
        case ArmsAttributeEnhanceType.PhysicalDefense:  return this.PhysicalDefense;
        case ArmsAttributeEnhanceType.Fire:             return this.Fire;
        case ArmsAttributeEnhanceType.Ice:              return this.Ice;
        case ArmsAttributeEnhanceType.Thunder:          return this.Thunder;
        case ArmsAttributeEnhanceType.God:              return this.God;
        default: return INVALID_VALUE;
        }
    }

    /// <summary>
    /// Sums each of the twelve fields into a fresh instance and leaves both operands unchanged; for
    /// example, Fire 10 plus Fire 5 gives Fire 15. The initializer can assign the private setters
    /// because the operator is inside the class. A null operand throws NullReferenceException.
    /// </summary>
    public static ArmsAttribute operator+( ArmsAttribute _data1, ArmsAttribute _data2 ) {

        return new ArmsAttribute() {
            Sunder = _data1.Sunder + _data2.Sunder,
            Crush = _data1.Crush + _data2.Crush,
            Pierce = _data1.Pierce + _data2.Pierce,
            PhysicalDefense = _data1.PhysicalDefense + _data2.PhysicalDefense,

            Fire = _data1.Fire + _data2.Fire,
            Ice = _data1.Ice + _data2.Ice,
            Thunder = _data1.Thunder + _data2.Thunder,
            God = _data1.God + _data2.God,

            Venom = _data1.Venom + _data2.Venom,
            Hold = _data1.Hold + _data2.Hold,
            Bind = _data1.Bind + _data2.Bind,
            DefenseDown = _data1.DefenseDown + _data2.DefenseDown,
        };
    }
}
