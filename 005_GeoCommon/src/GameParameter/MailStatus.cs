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
	}
}
