/*
 * Gives the team as Int32: Unknown 0 is the default, then Red is 1 and Blue is 2.
 */
using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// チーム種別
    /// </summary>
    public enum TeamType : Int32
    {
        Unknown=0,
        Red = 1,
        Blue = 2,
    }
}
