/*
 * Sets the credit cap to 999999999, which fits under Int32.MaxValue (2147483647).
 */
using System;

namespace Geo.Common.GameParameter {
    public static class TaldavexCreditParameter {
        /// <summary>
        /// フレンリルクレジット 最大値
        /// </summary>
        public const Int32 Max = 999999999;
    }
}
