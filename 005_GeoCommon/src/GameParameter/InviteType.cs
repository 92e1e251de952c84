/*
 * Gives invite kinds as Int32: zero is the unknown default and Direct is one.
 */
using System;

namespace Geo.Common.GameParameter
{
    public enum InviteType : Int32
    {
        Unkonwn = 0,        // 不明
        Direct = 1,         // 招待
    }
}
