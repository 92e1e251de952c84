/*
 * Holds an order id and a time span parsed from a saved history item; IsEnable compares that
 * span's day count with a given span.
 */
using UnityEngine;
using System;

public class OrderHistoryData
{
	public int OrderId { get; private set;}
	private TimeSpan time_span = new TimeSpan();

	public OrderHistoryData( OrderHistoryPrefs.OrderHistoryItem _item )
	{
		if ( _item == null )
		{
			return;
		}

		this.OrderId = _item.OrderId;

		// When parsing fails, TryParse leaves time_span at TimeSpan.Zero, and IsEnable then
		// returns false.
		TimeSpan.TryParse( _item.TimeSpanString, out this.time_span );
	}

	#region public method

	public bool IsEnable( TimeSpan _now_time_span )
	{
		if ( this.time_span == TimeSpan.Zero )
		{
			return false;
		}
		if ( _now_time_span == TimeSpan.Zero )
		{
			return false;
		}
		// Only whole days are compared: for example, 1.02:00:00 and 1.23:00:00 both have Days 1
		// and match.
		return this.time_span.Days == _now_time_span.Days;
	}
	
	#endregion


}
