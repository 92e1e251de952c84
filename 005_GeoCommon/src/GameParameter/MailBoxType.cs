/*
 * Selects the inbox (0) or the outbox (1) as a byte.
 */
namespace Geo.Common.GameParameter
{
    public enum MailBoxType : byte
    {
        Inbox,                  // 受信箱
        Outbox,                 // 送信箱
    }
}
