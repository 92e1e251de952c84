namespace Garnorex.Photon.Packet
{
    /// <summary>
    /// Marks the parameterless constructor a packet is built through before its table is read.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Constructor)]
    public class PacketContainerCtorAttribute : System.Attribute
    {
    }
}
