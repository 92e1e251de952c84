/*
 * Gives the answer to a friend request as an int: Allow is zero and Deny is one.
 */
namespace Geo.Common.GameParameter
{
    public enum FriendRequestResponseType : int
    {
        Allow = 0,
        Deny = 1,
    }
}
