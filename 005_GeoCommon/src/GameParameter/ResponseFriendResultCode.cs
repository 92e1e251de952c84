/*
 * Gives the results of answering a friend request as Int32: Success is 0 and failures are 1 to 5,
 * with UnknownError last.
 */
using System;

namespace Geo.Common.GameParameter
{
    public enum ResponseFriendResultCode : Int32
    {
        Success = 0,            // 成功！
        NoSuchPlayer = 1,       // プレイヤーが見つからない
        NoSuchMail = 2,         // メールが見つからない
        FullFriend = 3,         // フレンドいっぱい
        AlreadlyFriend = 4,     // すでにフレンド
        UnknownError = 5,       // 不明なエラー
    }
}
