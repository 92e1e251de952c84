namespace Geo.Common.GameParameter
{
	public enum MailStatus : byte
	{
		/// <summary>
		/// A new mail defaults to Unread (0).
		/// </summary>
		Unread,
		AlreadyRead,
		Replied,
		// The same values under the names the client uses.
		UNREAD = Unread,
		ALREADY = AlreadyRead,
		HASARISEN = Replied,
	}
}
