using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using WordsAndText;

/// <summary>
/// Order history panel of the order popup. Lists today's entries of the saved order history; the
/// picked entry can be received again with the enter button.
/// </summary>
public class OrderSubMenuHistory : MonoBehaviour, IOrderHistorySelectorNotifier
{
	[SerializeField] private OrderHistorySelector history_selector;
	[SerializeField] private CommonButton enter_button;
	[SerializeField] private Text enter_button_text;

	private IOrderSubMenuHistory user;
	private OrderHistoryData select_data;

	/// <summary>
	/// An order can be received only while none is taken.
	/// </summary>
	public static bool isOrderRreceive
	{
		get { return !SingletonMonoBehaviour<OrderManager>.Instance.isEnable; }
	}

	/// <summary>
	/// True when at least one saved entry is from today.
	/// </summary>
	public bool isEnableOrderHistoryData
	{
		get { return 0 < get_enable_history_datas().Length; }
	}

	public bool isClose
	{
		get;
		private set;
	}

	#region public method

	public void Initialize( IOrderSubMenuHistory _user )
	{
		this.user = _user;
	}

	public void Reset()
	{
		this.isClose = false;
		this.select_data = null;
		this.gameObject.SetActive( false );
	}

	public void Show()
	{
		this.gameObject.SetActive( true );
		this.select_data = null;

		this.enter_button_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuHistoryReceiveEnter );
		this.enter_button.SetDeactive();

		this.history_selector.RegisterNotifier( this );
		this.history_selector.ShowOrderHistory( get_enable_history_datas() );
	}

	public void Hide()
	{
		this.history_selector.Hide();
		this.gameObject.SetActive( false );
	}

	#endregion


	#region IOrderHistorySelectorNotifier

	public void OnSelectContentEvent( OrderHistoryData _data )
	{
		if ( _data == null )
		{
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
		this.select_data = _data;
		this.enter_button.SetResponse( new CommonButton.CommonCallback( this.on_button_enter ) );
	}

	#endregion


	#region private method

	private OrderHistoryData[] get_enable_history_datas()
	{
		var list = new List<OrderHistoryData>();
		List<OrderHistoryPrefs.OrderHistoryItem> items = Singleton<PlayerPrefsManager>.Instance.GetOrderHistoryList();
		if ( items == null )
		{
			return list.ToArray();
		}

		// Saved entries hold DateTime.Now ticks as a TimeSpan, so "now" is read the same way.
		TimeSpan now_time_span = new TimeSpan( DateTime.Now.Ticks );
		foreach ( var item in items )
		{
			OrderHistoryData data = new OrderHistoryData( item );
			if ( data.IsEnable( now_time_span ) )
			{
				list.Add( data );
			}
		}
		return list.ToArray();
	}

	private void on_button_enter()
	{
		if ( this.select_data == null )
		{
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );

		// Closing is held off while the receive request is out.
		if ( null != this.user )
		{
			this.user.HistoryEnableClose( false );
		}
		OrderCommon.OrderRecieve( this.select_data.OrderId, ( bool _is_success ) =>
		{
			if ( null != this.user )
			{
				this.user.HistoryEnableClose( true );
			}
			if ( _is_success )
			{
				this.isClose = true;
			}
			else
			{
				this.enter_button.SetResponse( new CommonButton.CommonCallback( this.on_button_enter ) );
			}
		} );
	}

	#endregion
}
