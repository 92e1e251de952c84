/*
 * Holds the order Id constant; zero marks no valid order.
 */
using System;

namespace Geo.Common.GameParameter {
    public static class OrderParameter {
        /// <summary>
        /// 無効なオーダーID
        /// </summary>
        public const Int32 InvalidOrderId = 0;
    }
}
