/*
 * Reports a mail count as a single integer.
 */
namespace Geo.Common.Packet
{
    public interface INewMailEvent
    {
        int MailCount { get; }
    }
}
