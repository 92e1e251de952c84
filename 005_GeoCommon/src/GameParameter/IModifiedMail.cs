/*
 * Describes mail state that belongs to one player; every property has a setter, so an
 * implementation can change status and flags in place.
 */
using System;

namespace Geo.Common.GameParameter
{
    public interface IModifiedMail
    {
        //プレイヤーが持つ独自の値、フィールドを追加した可変メール情報クラスの実装時に使用
        Int32 MailId { get; set; }               // メールID 
        /// <summary>
        /// Status holds one MailStatus value: Unread 0, AlreadyRead 1 or Replied 2.
        /// </summary>
        MailStatus Status { get; set; }          // 未読、既読、返信済みいずれかのステータス MailStatus

        MailType Type { get; set; }              // 手紙、ギルド、オーダー、フレンドいずれかのタイプ MailType

        Boolean Protected { get; set; }          // 保護ならtrue

        Boolean Deleted { get; set; }            // 削除済みならtrue

        Boolean ItemPopped { get; set; }         // アイテムを受け取り済みならtrue
    }
}
