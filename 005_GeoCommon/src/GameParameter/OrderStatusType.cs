/*
 * Gives order status as Int32: Receive is 0, then Action, Complete and Fail are 1 to 3.
 */
using System;

namespace Geo.Common.GameParameter
{
	public enum OrderStatusType : Int32
	{
		Receive = 0,                // 受注
		Action,                     // 実行
		Complete,                   // 完了
		Fail,                       // 失敗
	}
}
