using System;

namespace Geo.Common.GameParameter {
	/// <summary>
	/// Kept for old callers. Its values duplicate CommunityParameter and must stay identical to it.
	/// </summary>
	[Obsolete("CommunicationParameterを使用してください")]
	public static class FriendParameter {
		/// <summary>
		/// フレンドリスト最大数
		/// </summary>
		public const Int32 FriendListMax = 50;

		/// <summary>
		/// フレンド度 最大値（= 仲良し上限）
		/// </summary>
		public const Int32 FriendlyMax = 999999999;

		/// <summary>
		/// フレンド度 最大レベル（= 仲良し最高度 ）
		/// </summary>
		public const Int32 FriendlyLevelMax = 50;

		/// <summary>
		/// フレンド申請メールタイトル
		/// </summary>
		public const String FriendRequestMailSubject = "フレンド申請が届きました";

		/// <summary>
		/// フレンド申請メール本文
		/// </summary>
		public const String FriendRequestMailContent = "{0}\nから、フレンド申請が届きました。\n{0}\nを、フレンド登録しますか？";

		/// <summary>
		/// 無効なフレンドID
		/// </summary>
		public const Int32 InvalidFriendId = 0; 
	}
}
