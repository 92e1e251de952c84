/*
 * A value struct carrying the four debuff accumulation amounts. StatusEffectValue reads one amount
 * by effect type, and operator+ adds two values field by field into a new one. The default value
 * has all four amounts at 0, which ArmsAttribute relies on when it builds from an enhancement
 * packet.
 */
using Geo.Common;

/// <summary>
/// デバフ属性ステータス
/// </summary>
public struct DebuffAttributeStatusData : IDebuffAttributeStatusData {

    public DebuffAttributeStatusData( int _venom, int _hold, int _bind, int _defense_down ) {
        Venom			= _venom;
        Hold			= _hold;
        Bind			= _bind;
        this.DefenseDown= _defense_down;
    }

    // [ 状態異常要素 ]
    /// <summary>毒蓄積量</summary>
    public int	Venom			{ get; private set; }
    /// <summary>行動不能蓄積量</summary>
    public int	Hold			        { get; private set; }
    /// <summary>束縛蓄積量</summary>
    public int	Bind			{ get; private set; }
    /// <summary>防御力蓄積量</summary>
    public int  DefenseDown     { get; private set; }

    /// <summary>
    /// Only Hold, Bind and Venom have cases; any other effect type gives 0.
    /// </summary>
    public int StatusEffectValue( StatusEffectType _type ) {
        switch( _type ) {
        case StatusEffectType.Hold: return this.Hold;
        case StatusEffectType.Bind: return this.Bind;
        case StatusEffectType.Venom: return this.Venom;
        default: return 0;
        }
    }

    /// <summary>
    /// Both operands are copies and stay unchanged; for example, Venom 3 plus Venom 4 gives Venom
    /// 7.
    /// </summary>
    public static DebuffAttributeStatusData operator+( DebuffAttributeStatusData _data1, DebuffAttributeStatusData _data2 ) {

        var v = _data1.Venom + _data2.Venom;
        var h = _data1.Hold + _data2.Hold;
        var b = _data1.Bind + _data2.Bind;
        var d = _data1.DefenseDown + _data2.DefenseDown;

        return new DebuffAttributeStatusData( v, h, b, d );
    }
}
