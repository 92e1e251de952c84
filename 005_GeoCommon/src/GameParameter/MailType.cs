/*
 * Gives mail kinds as a byte, from Letter 0 through InviteParty 6 in order.
 */
namespace Geo.Common.GameParameter
{
	public enum MailType : byte
	{
		Letter,
		RequestGuild,
		RequestOrder,
		RequestFriend,
		Admin,
        RequestParty,
        InviteParty,
	}
}
