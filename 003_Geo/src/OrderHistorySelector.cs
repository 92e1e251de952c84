/*
 * Drives a reusable scroll list of order history rows with a fixed set of row components. Awake
 * gives each row the same tap handler, indexes the rows by GameObject name and subscribes to the
 * scroll's item-change event. ShowOrderHistory copies the given data, sizes the scroll and selects
 * item 0. The scroll then reports which data index each named row object displays, and
 * on_item_changed pushes that entry into the row. A tap reaches the registered notifier only while
 * the scroll is not moving. Hide clears the data and drops the notifier.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Geo.MasterData;

public class OrderHistorySelector : MonoBehaviour
{

	[SerializeField]
	private ItemReuseScroll item_scroll					= null;
	[SerializeField]
	private ItemReuseScrollBar scroll_bar				= null;
	[SerializeField]
	private List<OrderHistoryContent> order_history_contents = null;

	private IOrderHistorySelectorNotifier selector_notifier	= null;
	private List<OrderHistoryData> order_history_datas		= new List<OrderHistoryData>();
	private Dictionary<string, OrderHistoryContent> order_history_content_dictionary = new Dictionary<string, OrderHistoryContent>();

	public int orderHistoryCount { get { return this.order_history_datas.Count; } }
	/// <summary>
	/// ToArray builds a new array on every read, so callers cannot change the internal list through
	/// it.
	/// </summary>
	public OrderHistoryData[] orderHistoryDatas { get { return this.order_history_datas.ToArray(); } }

	#region Unity method

	private void Awake()
	{
		for ( int i = 0 ; i < this.order_history_contents.Count ; ++i )
		{
			OrderHistoryContent content = this.order_history_contents[ i ];
			content.RegisterCallback( on_select_button_data );
			// Dictionary.Add throws on a duplicate key, so every row object needs a distinct name.
			this.order_history_content_dictionary.Add( content.name, content );
		}
		this.item_scroll.RegisterEvent( on_item_changed );
	}

	#endregion


	#region public method

	public void RegisterNotifier( IOrderHistorySelectorNotifier _notifier )
	{
		this.selector_notifier = _notifier;
	}

	public void ShowOrderHistory( OrderHistoryData[] _datas )
	{
		this.gameObject.SetActive( true );
		this.order_history_datas.Clear();
		// A null array is treated as empty, which leaves the scroll with a data size of 0.
		if ( _datas != null )
		{
			for ( int i = 0 ; i < _datas.Length ; ++i )
			{
				OrderHistoryData data = _datas[ i ];
				this.order_history_datas.Add( data );
			}
		}
		this.item_scroll.SetDataSize( this.order_history_datas.Count );
		this.item_scroll.ForceDataSelect( 0 );
		this.scroll_bar.SetVisible( this.item_scroll.isEnableScrollableMoveHeight );
	}

	public void Hide()
	{
		this.gameObject.SetActive( false );
		this.order_history_datas.Clear();
		// After Hide, taps are ignored until RegisterNotifier is called again.
		this.selector_notifier = null;
	}

	#endregion


	#region private method

	private void on_item_changed( int _data_number, string _obj_name )
	{
		// Reports for unregistered objects, or indices outside the current list (for example index
		// 5 with only 3 entries), are ignored.
		if ( order_history_content_dictionary.ContainsKey( _obj_name ) == false )
		{ return; }
		if ( _data_number < 0 || _data_number >= this.order_history_datas.Count )
		{ return; }

		OrderHistoryContent content = this.order_history_content_dictionary[ _obj_name ];
		OrderHistoryData t_history_data = this.order_history_datas[ _data_number ];
		content.SetData( t_history_data );
	}

	private void on_select_button_data( OrderHistoryData _data )
	{
		// A tap that arrives while the scroll is still moving is dropped, so dragging the list
		// does not select a row.
		if ( this.item_scroll.isScrollMove == true )
		{
			return;
		}

		if ( this.selector_notifier != null )
		{
			this.selector_notifier.OnSelectContentEvent( _data );
		}
	}

	#endregion
}
