namespace Geo.Common.Packet
{
    /// <summary>
    /// Byte-backed reason sent with a forced disconnect; None is zero, the default for an unset
    /// field.
    /// </summary>
    public enum ForceDisconnectReasonType : byte
    {
        None,
        Maintenance,
        Banned,
        // The same values under the names the client uses.
        BAN = Banned,
        MAINTENANCE = Maintenance,
    }
}
