/*
 * Describes one collision as plain data. It gives the collision kind and a timestamp, and names
 * the source and the target, each by an object type and an integer parameter. It also records the
 * enemy part that was hit and the damage and guard levels. The composed From and To ids have
 * getters only, while their type and parameter parts are settable.
 */
using Geo.Common.Enemy;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	/// 自分のムーブ処理となると参照が扱いにくいので、
    /// 
    /// Id値は参照ではなくデータとしての型と値を定義する。
    /// 
    /// 武器を追跡する場合を考慮する。

    public interface IFieldObjectCollided
    {
        CollidedType Type { get; set; }
        long Timestamp { get; set; }
        FieldObjectType FromFieldObjectType { get; set; }
        int FromFieldObjectIdParameter { get; set; }
        FieldObjectId FromFieldObjectId { get; }
        FieldObjectType ToFieldObjectType { get; set; }
        int ToFieldObjectIdParameter { get; set; }
        FieldObjectId ToFieldObjectId { get; }
        EnemyPartsId EnemyPartsId { get; set; }
        DamageLevel DamageLevel { get; set; }
        GuardLevel GuardLevel { get; set; }
    }
}
