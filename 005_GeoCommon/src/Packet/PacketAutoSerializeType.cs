/*
 * Selects serializer, deserializer or both; Both is the zero default.
 */
namespace Geo.Common.Packet
{
    public enum PacketAutoSerializeType
    {
        Both,
        Serializer,
        Deserializer
    }
}
