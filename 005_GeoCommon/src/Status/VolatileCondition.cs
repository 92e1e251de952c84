namespace Geo.Common
{
    /// <summary>
    /// The moment-to-moment circumstances of one attack that skills and refreshes read.
    /// </summary>
    public class VolatileCondition
    {
        /// <summary>
        /// A fresh condition with nothing set; each read gives a new one, so a change made to it
        /// reaches nobody else.
        /// </summary>
        public static VolatileCondition Empty
        {
            get { return new VolatileCondition(); }
        }

        public BattleType BattleType { get; set; }
        /// <summary>
        /// How far the projectile has flown when it hits, in centimetres.
        /// </summary>
        public float ProjectileHitDistanceCentimeter { get; set; }
        public bool IsAttackEnemyNeverPartsBroken { get; set; }
        public bool IsAttackEnemyPartsBroken { get; set; }
        public bool CanAttackEnemyPartsBreak { get; set; }
        public int EnemySpeciesId { get; set; }

        public VolatileCondition()
        {
        }

        public VolatileCondition(VolatileCondition _original)
        {
            this.BattleType = _original.BattleType;
            this.ProjectileHitDistanceCentimeter = _original.ProjectileHitDistanceCentimeter;
            this.IsAttackEnemyNeverPartsBroken = _original.IsAttackEnemyNeverPartsBroken;
            this.IsAttackEnemyPartsBroken = _original.IsAttackEnemyPartsBroken;
            this.CanAttackEnemyPartsBreak = _original.CanAttackEnemyPartsBreak;
            this.EnemySpeciesId = _original.EnemySpeciesId;
        }
    }
}
