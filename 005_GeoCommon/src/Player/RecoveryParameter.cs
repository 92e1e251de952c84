namespace Geo.Common.Player
{
    /// <summary>
    /// 体力回復POINTに関するパラメータ群
    /// </summary>
    public static class RecoveryParameter
    {
        /// <summary>
        /// 体力回復POINT：１つの体力回復に必要なPOINT値
        /// </summary>
        public const int NeedRecoveryPoint = 10000;
        /// <summary>
        /// 体力回復POINTの最大値
        /// </summary>
        public const int MaxRecoveryPoint = 999999999;
        /// <summary>
        /// 体力回復POINTの最小値
        /// </summary>
        public const int MinRecoveryPoint = 0;
    }

}
