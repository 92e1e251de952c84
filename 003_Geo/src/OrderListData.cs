/*
 * Holds the display data for one order, built either from a server order packet (with limit time,
 * quick-match and event values) or straight from master data, which gets no limit and empty time
 * text. Both paths look up master data for the sub-category group and create an OrderBanner.
 * LoadBanner and Release drive that banner's texture loading and unloading.
 */
using Geo.Common.GameParameter;
using Geo.MasterData;
using System;
using WordsAndText;

public class OrderListData
{
    public OrderData OrderMasterData = null;

    public UnityEngine.UI.Image image = null;

    public OrderListData(OrderInfoPacket _order_info)
    {
        OrderId = _order_info.OrderId;
        OrderMasterData = OrderCommon.GetOrderData(OrderId);
        OrderSubCategoryGroupId = OrderMasterData.CategorySubGroupId;
        QuickMatch = _order_info.QuickMatch;
        EventFlag = _order_info.EventFlag;
        LimitTime = _order_info.LimitDate;
        // The text is fixed at construction time and is not refreshed as time passes.
        closeTimeText = get_remain_time_text(LimitTime);
        orderBanner = new OrderBanner(OrderMasterData.OrderCategory, OrderMasterData.BannerId);
		nonLimit = _order_info.NonLimit;
    }

	public OrderListData(OrderData _order_data)
	{
        closeTimeText = string.Empty;
		OrderId = _order_data.OrderId;
        OrderMasterData = _order_data;
		OrderSubCategoryGroupId = OrderMasterData.CategorySubGroupId;
        orderBanner = new OrderBanner(OrderMasterData.OrderCategory, OrderMasterData.BannerId);
		nonLimit = true;
	}

    public string closeTimeText { get; private set; }

	public int OrderId { get; private set; }

    public int OrderSubCategoryGroupId { get; private set; }

    public int QuickMatch { get; private set; }

    public int EventFlag { get; private set; }

    public DateTime LimitTime { get; private set; }

    public OrderBanner orderBanner { get; private set; }

	public bool nonLimit { get; private set; }

    public void LoadBanner(int _load_kickback_id, Action _finish_callback)
    {
        if (orderBanner == null) return;

        // Without a finish callback, nothing is loaded at all.
        if (_finish_callback == null) return;

        orderBanner.LoadTextureAsync(_load_kickback_id, _finish_callback);
    }

    public void Release()
    {
        if (orderBanner == null) return;

        orderBanner.UnloadTexture();

        return;
    }
	
	private string get_remain_time_text(DateTime _limit_time)
	{
		// Worked through: 30 hours left gives Days 1 and the month/day format; 5 h 30 min gives
		// Hours 5; 45 min gives Hours 0 and shows 45 minutes.
		TimeSpan span = _limit_time - DateTime.Now;
		if (1 <= span.Days)
		{
			// 1日以上残っている場合は日付表示
			return string.Format(
				TextDataManager.Instance.GetOrderMenuTextData(OrderMenuID.ReceiveRemainLongTime),
				_limit_time.Month, _limit_time.Day);
		}
		else if (1 <= span.Hours)
		{
			// 1時間以上残っている場合は時間表示
			return string.Format(
				TextDataManager.Instance.GetOrderMenuTextData(OrderMenuID.ReceiveRemainShortTimeHour),
				span.Hours);
		}

		// 1時間を下回っている場合は分表示
		return string.Format(
			TextDataManager.Instance.GetOrderMenuTextData(OrderMenuID.ReceiveRemainShortTimeMinute),
			span.Minutes);
	}
}
