/*
 * Holds three fixed integers, a base value and two add-on amounts, and prints them after the type
 * name.
 */
using System;

namespace Geo.Common
{
    public class EnemyResistanceLegacy
    {
        public readonly int Base;
        public readonly int AddOnBroken;
        public readonly int AddOnBurst;

        public EnemyResistanceLegacy(int _base, int _broken, int _burst)
        {
            this.Base = _base;
            this.AddOnBroken = _broken;
            this.AddOnBurst = _burst;
        }

        public override string ToString()
        {
            // object.ToString gives the full type name, for example
            // "Geo.Common.EnemyResistanceLegacy:10,5,3".
            return String.Format(base.ToString() + ":" + "{0},{1},{2}", this.Base, this.AddOnBroken, this.AddOnBurst);
        }
    }
}
