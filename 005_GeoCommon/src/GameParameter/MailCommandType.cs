namespace Geo.Common.GameParameter
{
	public enum MailCommandType : byte
	{
		/// <summary>
		/// Post is 0; the values follow declaration order.
		/// </summary>
		Post,
		Status,
		Inbox,
		Outbox,
		Update,
		GetGoods,
		// The same values under the names the client uses.
		StatusMail = Status,
		GetItem = GetGoods,
	}
}
