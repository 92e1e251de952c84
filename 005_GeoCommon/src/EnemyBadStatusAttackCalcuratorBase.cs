/*
 * Base for calculators of the status ailments an enemy inflicts on a player. It holds a
 * replaceable target, and subclasses compute six ailment amounts in Calculate and pass them to
 * CreateExecutor in the order venom, deadly venom, leak, fatal leak, jamming, stun, which every
 * override and caller must follow.
 */
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Common.MasterData;
using Geo.Common.Packet;

namespace Geo.Common
{
    public abstract class EnemyBadStatusAttackCalcuratorBase
        : IEnemyAttackCalculator
    {
        protected readonly static IEnumerable<EventPacketBase> Empty = new List<EventPacketBase>();

        public ITargetPlayerData Target {
            get;
            private set;
        }

        public EnemyBadStatusAttackCalcuratorBase( ITargetPlayerData _target )
        {
            Target = _target;
        }

        public abstract IDamageExecutor Calculate ();

        /// <summary>
        /// Lets one calculator be reused against another target; subclasses read Target when
        /// Calculate runs.
        /// </summary>
        public void ResetTarget (ITargetPlayerData _target)
        {
            Target = _target;
        }

        /// <summary>
        /// ダメージ実行クラスを生成
        /// </summary>
        public abstract IDamageExecutor CreateExecutor
            (
                int venomDamage,
                int deadlyVenomDamage,
                int leakDamage,
                int fatalLeakDamage,
                int jamingDamage,
                int stunDamage
            );
    }
}
