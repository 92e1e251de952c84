/*
 * Gives party command codes as Int32; every value is written out, from InfoList 0 to
 * RequestDenySetting 11, so inserting a member cannot shift the others.
 */
using System;

namespace Geo.Common.GameParameter
{
    /// <summary>
    /// パーティーコマンド
    /// </summary>
    public enum PartyCommandType : Int32
    {
        /// <summary>
        /// パーティー一覧
        /// </summary>
        InfoList = 0,
        MemberList = 1,
        Register = 2,
        Request = 3,
        Invite = 4,
        Leave = 5,
        Kick = 6,
        RequestAnswer = 7,
        InviteAnswer = 8,
        QuickMatching = 9,
        RegisterInfo = 10,
        RequestDenySetting = 11,
    }
}
