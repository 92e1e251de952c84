/*
 * Gives the answer to a party request as an int: Allow is zero and Deny is one.
 */
namespace Geo.Common.GameParameter
{
    public enum PartyRequestResponseType : int
    {
        Allow = 0,
        Deny = 1,
    }
}
