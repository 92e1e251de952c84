using System;

namespace Geo.Common.GameParameter
{
    public enum LoginCondition : Int32
    {
        /// <summary>
        /// Logout (3) is the only offline state.
        /// </summary>
        LoginIdle = 0,          // ログイン中・放置中
        LoginParty = 1,         // ログイン中・パーティープレイ中
        LoginAway = 2,          // ログイン中・離席中
        Logout = 3,             // ログアウト中
        // The same values under the names the client uses.
        ALONE = LoginIdle,
        BATTLE = LoginParty,
        CASUAL = LoginAway,
        OFFLINE = Logout,
    }
}
