/*
 * Gives each player display state as a byte; every value is written out, from None 0 to
 * FriendWanted 8.
 */
namespace Geo.Common.GameParameter
{
    // 表示する状態
    public enum PlayerDisplayState : byte
    {
        None = 0,
        Busy = 1,
        BattleEntry = 2,
        AwayFromDevice = 3,
        SinglePlay = 4,
        InviteToParty = 5,
        InviteToGuild = 6,
        TradePlease = 7,
        FriendWanted = 8,
    }
}
