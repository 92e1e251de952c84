namespace Geo.Common.LoadBalancing
{
    /// <summary>
    /// 負荷報告を持った状態（ステータスが正常である）の段階
    /// </summary>
    public enum FeedbackLevel : byte
    {
        /// <summary>
        /// The levels ascend from Lowest (0) to Highest (4), so they can be compared as load order.
        /// </summary>
        Lowest = 0,		// 最低。具体的に言うと、作ったワールドのロードすら発生していないソースになる
        Low		,		// 低。すくない
        Normal	,		// 正常。可もなく不可もなく
        High	,		// 高
        Highest	,		// 最大。100%直前
    }
}
