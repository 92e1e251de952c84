/*
 * Three death penalty levels stored as int with fixed values, None being zero.
 */
namespace Geo.Common.Player
{
    public enum DeathPenaltyType : int
    {
        None = 0,
        Verge = 1,
        All = 2,
    }
}
