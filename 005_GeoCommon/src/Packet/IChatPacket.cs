/*
 * A chat message: the sender's player id, the chat type, a name, the text and an admin flag.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IChatPacket
    {
        int PlayerId { get; }
        ChatType ChatType { get; }
        string Name { get; }
        string Text { get; }
        bool IsAdmin { get; }
    }
}
