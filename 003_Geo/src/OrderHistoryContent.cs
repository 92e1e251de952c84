/*
 * Fills one order history row with an order's name and difficulty text and passes taps on that row
 * to a registered callback. SetData looks the order up by its id. When the data is null or no
 * order is found, it blanks the texts and deactivates the button. Otherwise it stores the data and
 * routes the button to on_select_content_button, which hands the stored data to the callback and
 * then registers itself as the response again.
 */
using UnityEngine;
using System;
using Geo.MasterData;

public class OrderHistoryContent : MonoBehaviour
{
	[SerializeField]
	private CommonButton content_button		= null;

	[SerializeField]
	private UnityEngine.UI.Text order_name_text = null;

	[SerializeField]
	private UnityEngine.UI.Text difficulty_text = null;

	/// <summary>
	/// Set only when SetData receives data with a known order, so an empty SetData leaves the
	/// previously stored data in place.
	/// </summary>
	public OrderHistoryData orderHistoryData { get; private set; }
	private Action<OrderHistoryData> select_content_button_callback = null;

	#region public method

	public void RegisterCallback( Action<OrderHistoryData> _select_content_callback )
	{
		this.select_content_button_callback = _select_content_callback;
	}

	public void SetData( OrderHistoryData _data )
	{
		// Stays true when _data is null or when OrderCommon has no order for its OrderId.
		bool is_empty = true;
		if ( _data != null )
		{
			OrderData t_order_data = OrderCommon.GetOrderData( _data.OrderId );
			if ( t_order_data != null )
			{
				is_empty = false;
				if ( null != this.order_name_text )
				{
					this.order_name_text.text = OrderCommon.GetOrderNameText( t_order_data );
				}
				if ( null != this.difficulty_text )
				{
					this.difficulty_text.text = OrderCommon.GetDifficultyText( t_order_data.DifficultyLevel );
				}
			}
		}
		if ( is_empty == true )
		{
			if ( null != this.order_name_text )
			{
				this.order_name_text.text = string.Empty;
			}
			if ( null != this.difficulty_text )
			{
				this.difficulty_text.text = string.Empty;
			}
			this.content_button.SetDeactive();
			this.content_button.SetDestinationColor();
			return;
		}
		// Stored before the button is wired, so a tap always reports the data shown on this row.
		this.orderHistoryData = _data;
		this.content_button.SetResponse(
			() => {
				on_select_content_button();
			});
		this.content_button.SetDestinationColor();
	}

	#endregion


	#region Unity method

	public void OnDestroy()
	{
	}

	#endregion


	#region private method

	private void on_select_content_button()
	{
		if ( this.select_content_button_callback != null )
		{
			this.select_content_button_callback( this.orderHistoryData );
		}
		// ボタンレスポンスを戻しておく.
		this.content_button.SetResponse( on_select_content_button );
	}

	#endregion


}
