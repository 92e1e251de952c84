namespace Geo.Common.GameParameter
{
    /// <summary>
    /// オーダーカテゴリ
    /// </summary>
    public enum OrderCategory : byte
    {
        /// <summary>
        /// None is 0; Regular to Ticket are 1 to 5.
        /// </summary>
        None,

        Regular,        // 通常のオーダー
        Aragami,        // アラガミオーダー
        Extra,          // エクストラオーダー

        Event,          // イベントオーダー
        Ticket,         // チケット型オーダー
    }
}
