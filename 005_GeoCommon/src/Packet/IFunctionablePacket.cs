/*
 * Lets a packet build a new function packet of any type U that derives from TFunctionPacket and
 * has a parameterless constructor.
 */
namespace Geo.Common.Packet
{
    public interface IFunctionablePacket<TFunctionPacket>
    {
        U CreateFunctionPacket<U>() where U : TFunctionPacket, new();
    }
}
