using Geo.Common.Enemy;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Collision information: one collision a client reports in CollidedFieldObjectReq.
    /// </summary>
    public class FieldObjectCollided : IFieldObjectCollided
    {
        public CollidedType Type { get; set; }
        public long Timestamp { get; set; }
        public FieldObjectType FromFieldObjectType { get; set; }
        public int FromFieldObjectIdParameter { get; set; }
        public FieldObjectType ToFieldObjectType { get; set; }
        public int ToFieldObjectIdParameter { get; set; }
        public int AttackParameterId { get; set; }
        public EnemyPartsId EnemyPartsId { get; set; }
        public DamageLevel DamageLevel { get; set; }
        public GuardLevel GuardLevel { get; set; }
        public short ShotUniqueId { get; set; }
        public int ProjectileMasterId { get; set; }
        public short ActionUniqueId { get; set; }

        /// <summary>
        /// The id made of FromFieldObjectType and FromFieldObjectIdParameter.
        /// </summary>
        public FieldObjectId FromFieldObjectId
        {
            get { return FieldObjectId.CreateFieldObjectId(this.FromFieldObjectIdParameter, this.FromFieldObjectType); }
        }

        /// <summary>
        /// The id made of ToFieldObjectType and ToFieldObjectIdParameter.
        /// </summary>
        public FieldObjectId ToFieldObjectId
        {
            get { return FieldObjectId.CreateFieldObjectId(this.ToFieldObjectIdParameter, this.ToFieldObjectType); }
        }
    }
}
