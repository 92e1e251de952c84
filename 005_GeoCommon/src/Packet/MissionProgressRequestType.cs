namespace Geo.Common.Packet
{
    /// <summary>
    /// Short-backed; None is zero so an unset field means no request.
    /// </summary>
    public enum MissionProgressRequestType : short
    {
        None,

        /// <summary>
        /// ミッションが開始地点に入った
        /// </summary>
        Begin,
        // The same values under the names the client uses.
        FieldEnter = Begin,
    }
}
