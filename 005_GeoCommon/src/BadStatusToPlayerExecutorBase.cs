/*
 * Base for executors that apply status-ailment damage to a player. It captures the target and six
 * ailment amounts at construction and leaves Execute to subclasses, which return event packets.
 * ToDumpString renders only the non-zero amounts as one text line.
 */
using System.Collections.Generic;
using Geo.Common.Packet;

namespace Geo.Common
{
    public abstract class BadStatusToPlayerExecutorBase
        : IDamageExecutor
    {
        /// <summary>
        /// Shared empty packet sequence that subclasses can return when there is nothing to emit,
        /// so no new list is made per call.
        /// </summary>
        protected readonly static IEnumerable<EventPacketBase> Empty = new List<EventPacketBase>();

        protected readonly ITargetPlayerData target;
        protected readonly int venomDamage;
        protected readonly int deadlyVenomDamage;
        protected readonly int leakDamage;
        protected readonly int fatalLeakDamage;
        protected readonly int jammingDamage;
        protected readonly int stunDamage;

        public abstract IEnumerable<EventPacketBase> Execute();

        public BadStatusToPlayerExecutorBase (ITargetPlayerData _target, int venomDamage,
            int deadlyVenomDamage, int leakDamage, int fatalLeakDamage,
            int jammingDamage, int stunDamage)
        {
            this.target = _target;
            this.venomDamage = venomDamage;
            this.deadlyVenomDamage = deadlyVenomDamage;
            this.leakDamage = leakDamage;
            this.fatalLeakDamage = fatalLeakDamage;
            this.jammingDamage = jammingDamage;
            this.stunDamage = stunDamage;
        }

        /// <summary>
        /// Appends "name value;" for each non-zero amount in a fixed order; e.g. venom 3 and stun 1
        /// give "venom 3;stun 1;", and all zeros give an empty string.
        /// </summary>
        public virtual string ToDumpString ()
        {
            string dump = "";

            if (0 != venomDamage)
                dump += "venom " + venomDamage + ";";

            if (0 != deadlyVenomDamage)
                dump += "deadlyVenom " + deadlyVenomDamage + ";";

            if (0 != leakDamage)
                dump += "leak " + leakDamage + ";";

            if (0 != fatalLeakDamage)
                dump += "fatalLeak " + fatalLeakDamage + ";";

            if (0 != jammingDamage)
                dump += "jamming " + jammingDamage + ";";

            if (0 != stunDamage)
                dump += "stun " + stunDamage + ";";

            return dump;
        }
    }
}
