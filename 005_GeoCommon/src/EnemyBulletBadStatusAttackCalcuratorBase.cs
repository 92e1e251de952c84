/*
 * Derives ailment amounts for an enemy bullet from its master data. The constructor matches the
 * bullet's two ailment ids against a fixed type list and accumulates their powers, and Calculate
 * zeroes every amount if the target is guarding. The base is constructed with a null target, so
 * ResetTarget must be called before Calculate, which reads Target.GuardLevel.
 */
using Geo.Common.GameParameter;
using Geo.Common.MasterData;

namespace Geo.Common
{
    public abstract class EnemyBulletBadStatusAttackCalcuratorBase
        : EnemyBadStatusAttackCalcuratorBase
    {
        /// <summary>
        /// Index order defines badStatusDamages: stun is at 4 and jamming at 5, the reverse of
        /// CreateExecutor's parameter order, which Calculate compensates for.
        /// </summary>
        protected static readonly ResistanceType[] Types = new ResistanceType[] {
			ResistanceType.Venom,
			ResistanceType.DeadlyVenom,
			ResistanceType.Leak,
			ResistanceType.FatalLeak,
			ResistanceType.Stun,
			ResistanceType.Jamming
        };

        protected readonly int[] badStatusDamages;

        public EnemyBulletBadStatusAttackCalcuratorBase (IBulletDataMaster master)
            : base( null )
        {
            badStatusDamages = new int[Types.Length];
            for( int index=0; index<badStatusDamages.Length; index++ )
            {
                // Both slots may name the same type, and then their powers add; ids that match no
                // listed type are ignored. E.g. AilmentId1 Venom with power 10 and AilmentId2
                // Venom with power 5 give badStatusDamages[0] = 15.
                if( master.AilmentId1 == ((int)Types[index]) )
                {
                    badStatusDamages[index] += master.AilmentPower1;
                }

                if( master.AilmentId2 == ((int)Types[index]) )
                {
                    badStatusDamages[index] += master.AilmentPower2;
                }
            }
        }

        public override IDamageExecutor Calculate ()
        {
            float multi = 1;
            // Any guard level other than None blocks all ailments, whereas for HP damage a normal
            // guard only reduces it.
            if(Target.GuardLevel != GuardLevel.None)
            {
                multi = 0;
            }

            // Indices 5 and 4 are passed swapped so jamming and stun land in the matching
            // CreateExecutor parameters.
            return CreateExecutor( (int)(badStatusDamages[0] * multi)
                                 , (int)(badStatusDamages[1] * multi)
                                 , (int)(badStatusDamages[2] * multi)
                                 , (int)(badStatusDamages[3] * multi)
                                 , (int)(badStatusDamages[5] * multi)
                                 , (int)(badStatusDamages[4] * multi) );
        }

        public override abstract IDamageExecutor CreateExecutor (int venomDamage,
                                        int deadlyVenomDamage,
                                        int leakDamage,
                                        int fatalLeakDamage,
                                        int jamingDamage,
                                        int stunDamage );
    }
}
