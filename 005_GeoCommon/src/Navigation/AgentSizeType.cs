namespace Geo.Common.Navigation
{
    /// <summary>
    /// Byte-backed so it fits in one packet byte; the numeric values go over the wire and must not
    /// be renumbered.
    /// </summary>
    public enum AgentSizeType : byte
    {
        S = 0,
        M = 1,
        L = 2,
        LL = 3,
        APC = 4,
        // The same values under the names the client uses.
        SMALL = S,
        MIDDLE = M,
        BIG = L,
        // FieldManager's navigation file suffixes "apc" and "LL".
        AREA_1100 = APC,
        MIDDLE_TEST = LL,
    }
}
