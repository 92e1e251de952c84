namespace Geo.Common.Packet
{
    /// <summary>
    /// ミッション進捗タイプ
    /// </summary>
    public enum MissionProgressType : byte
    {
        /// <summary>
        /// Default value, meaning no mission progress has been set.
        /// </summary>
        None = 0,

        /// <summary>
        /// 開始する
        /// </summary>
        Begin = 1,
    }
}
