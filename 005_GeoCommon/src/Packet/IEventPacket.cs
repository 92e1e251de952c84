namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;

    /// <summary>
    /// Interface implemented by all events so they can be treated identically.
    /// </summary>
    public interface IEventPacket
    {
        /// <summary>
        /// Returns the event as a PacketBase.
        /// </summary>
        /// <returns>Itself as a PacketBase</returns>
        PacketBase AsPacketBase();
    }
}
