/*
 * Base for calculators of the ailments a player inflicts on an enemy. The constructor derives
 * BaseRate from the attacker's intelligence, luck and level and allocates a zeroed five-slot
 * BadStatusDamages array that subclass constructors then fill. Calculate passes the five slots in
 * order to CreateDamageExecutor, following BadStatusTypes: venom, hold, silence, defense down,
 * stun.
 */
using System;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;
using Geo.Common.Packet;

namespace Geo.Common
{
    public abstract class PlayerBadStatusAttackCalcuratorBase
        : IBattleDamageCalculator
    {
        public readonly IAttakerPlayerData Attacker;

        protected static readonly ResistanceType[] BadStatusTypes = new ResistanceType[] {
            ResistanceType.Venom,
            ResistanceType.Hold,
            ResistanceType.Silence,
            ResistanceType.DefenseDown,
            ResistanceType.Stun,
        };

        protected readonly float BaseRate;

        protected int[] BadStatusDamages
        {
            get; private set;
        }

        public abstract IDamageExecutor CreateDamageExecutor (int _venomDamage, int _holdDamage, int _silenceDamage, int _antibodyDamage, int _stunDamage);

        protected PlayerBadStatusAttackCalcuratorBase (IAttakerPlayerData _attacker, ITargetEnemyData _target = null)
        {
            Attacker = _attacker;

            ResetTarget (_target);

            var primary = Attacker.Status.Primary;

            // Each stat is divided by 801 under a square root and the sum is scaled by level
            // percent; e.g. intelligence and luck both 801 at level 50 give (1 + 1) * 50 * 0.01 =
            // 1.0, and both 200 at level 10 give about 0.0999.
            BaseRate = (float)( Math.Sqrt (primary.Intelligence.Sum / 801f) + Math.Sqrt (primary.Luck.Sum / 801f) )
                * Attacker.Level
                * 0.01f;

            // Allocated here so subclass constructors, which run after this one, can write into
            // the slots.
            BadStatusDamages = new int[BadStatusTypes.Length];
        }

        public void ResetTarget (ITargetEnemyData _target)
        {
            target = _target;
        }

        public IDamageExecutor Calculate ()
        {
            return CreateDamageExecutor (BadStatusDamages[0]
                                       , BadStatusDamages[1]
                                       , BadStatusDamages[2]
                                       , BadStatusDamages[3]
                                       , BadStatusDamages[4]);
        }

        private ITargetEnemyData target;
    }
}
