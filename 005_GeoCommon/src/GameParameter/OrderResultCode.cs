using System;

namespace Geo.Common.GameParameter
{
	/// <summary>
	/// オーダーリザルトコード
	/// </summary>
	public enum OrderResultCode : Int32
	{
		/// <summary>
		/// 0 is success; every nonzero value is a failure reason.
		/// </summary>
		Success = 0,			// 成功！
		DenyOrderRequest = 1,	// 拒否された（受け入れ拒否の設定エラー）
		NotReadyMember = 2,		// 参加メンバーが条件を満たしていない
		AlreadyOrder = 3,		// 別のオーダー実行中
		NotRequestOrder = 4,	// 受注していない
		NotAction = 5,			// 行動を起こさない
        UnknownError = 6,		// 不明なサーバーサイドでのエラー
        /// <summary>
        /// The values are explicit, so adding codes must not renumber existing ones.
        /// </summary>
        NotRequiiredCondition = 7,  // オーダー発生要件を満たさない時の応答
        // The same values under the names the client uses.
        Success_Battle = Success,
        Battle = Success,
	}
}
