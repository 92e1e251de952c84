using System;
using System.Collections.Generic;

namespace Geo.Common.GameParameter
{
	/// <summary>
	/// オーダーコマンド
	/// </summary>
	public enum OrderCommandType : Int32
	{
		/// <summary>
		/// The values are explicit and sent as Int32; keep them stable.
		/// </summary>
		List = 0,			// リストを取得
		Receive = 1,		// オーダー受領
		Ready = 2,			// オーダー開始準備
		Retire = 3,			// オーダー中断
		Result = 4,			// オーダー終了
		ReceiveInfo = 5,	// 受注中オーダー情報取得
		Progress = 6,		// 進捗状況更新
	}
}
