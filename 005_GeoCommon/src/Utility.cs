using System;

namespace Geo.Common
{
    /// <summary>
    /// Conversions for values the packets carry in a smaller form.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Rounds to the nearest whole number (halves away from zero) for a short field, for
        /// example 89.6 to 90.
        /// </summary>
        public static short ToRoundShort(float _value)
        {
            return (short)Math.Round(_value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The float a short field stands for.
        /// </summary>
        public static float ToDeployFloat(short _value)
        {
            return _value;
        }
    }
}
