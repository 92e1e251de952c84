/*
 * Holds the mail limits: storage days by read state and sender kind, mailbox and text length caps,
 * an attachment count, and a reserved invalid id.
 */
namespace Geo.Common.GameParameter
{
	public static class MailParameter
	{
		public static readonly int InboxUnreadPlayerMailStoredDays = 60;
		public static readonly int InboxAlreadyReadPlayerMailStoredDays = 30;
		public static readonly int InboxUnreadAccountMailStoredDays = 90;
		public static readonly int InboxAlreadyReadAccountMailStoredDays = 30;
		public static readonly int OutboxMailStoredDays = 30;

		/// <summary>
		/// Shared zero-length arrays let empty mailboxes be returned without a new allocation each
		/// time.
		/// </summary>
		public static readonly MailElement[] EmptyInbox = new MailElement[0];
		public static readonly OutboxMailElement[] EmptyOutbox = new OutboxMailElement[0];

		public const int OutboxMailCountMax = 50;
		public const int InboxMailCountMax = 50;

		public const int SubjectLengthMax = 32;
		public const int ContentLengthMax = 200;

		public const int PostGoodsCountMax = 5;

		/// <summary>
		/// Zero is reserved, so a real mail id must be nonzero.
		/// </summary>
		public const int InvalidMailId = 0;
	}
}
