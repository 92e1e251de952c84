namespace Geo.Common.GameParameter
{
	/// <summary>
	/// Say is 0; the values follow declaration order.
	/// </summary>
	public enum ChatType : byte
	{
		Say,
		Guild,
		Party,
		Tell,
		Shout,
		AdminShout,
		System,
		Warning,
		// The same values under the names the client uses.
		TELL = Tell,
		ServerWarning = Warning,
	}
}
