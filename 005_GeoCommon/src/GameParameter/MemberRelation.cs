using System;

namespace Geo.Common.GameParameter
{
    public enum MemberRelation : Int32
    {
        /// <summary>
        /// Unkown is 0; Self is 4.
        /// </summary>
        Unkown = 0,             // 不明
        Friend = 1,             // フレンド
        FriendOfFriend = 2,     // フレンドのフレンド
        Other = 3,              // その他：フレンドでもその友達でもない
        Self = 4,               // 自分自身
        // The same values under the names the client uses.
        // The member shown with the second friend icon.
        REQUEST_RECEIVED = FriendOfFriend,
        // No relation above means a request sent, so it is a value of the client's own.
        REQUEST_SENT = 5,
    }
}
