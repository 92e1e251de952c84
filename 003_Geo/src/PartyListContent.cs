/*
 * Renders one reusable row of a party list (leader name, level, server, password badge, member
 * count and up to four member icons) and reports taps through a registered callback. SetData fills
 * or hides the row, and SetEnable turns its button on or off and records that choice. A tap that
 * arrives while the item scroll is moving is dropped instead of reported, and the button is
 * restored to the recorded state.
 */
using UnityEngine;
using System;

public class PartyListContent : UnityEngine.MonoBehaviour
{
	///--------------------------------------------------------------------
	/// ローカル変数
	///--------------------------------------------------------------------
	[SerializeField]	ItemReuseScroll	item_scroll;
	[SerializeField]	UnityEngine.UI.Text name_text;
	[SerializeField]	UnityEngine.UI.Text level_text;
	[SerializeField]	UnityEngine.UI.Text server_text;
	[SerializeField]	CommonButton content_button;
	[SerializeField]	GameObject Password;
	/// <summary>
	/// Four member slots; the loop in SetData is bounded by this length, not by the party size.
	/// </summary>
	[SerializeField]	UnityEngine.UI.Image[] a_icon = new UnityEngine.UI.Image[4];
	[SerializeField]	UnityEngine.UI.Text count;

	static readonly Color COLOR_PASSWORD_ON = new Color32(145, 45, 45, 255);
	static readonly Color COLOR_PASSWORD_OFF = new Color32(65, 95, 45, 255);
	static readonly Color COLOR_MEMBER_ICON_ON = new Color32(135, 210, 80, 255);
	static readonly Color COLOR_MEMBER_ICON_OFF = new Color32(150, 140, 130, 255);

	
	/// <summary>
	/// Receives partyListData on a tap; its bool result is not used here.
	/// </summary>
	private Func<PartyListData, bool>	select_content_button_callback;

	public PartyListData partyListData { get; private set; }

	/// <summary>
	/// Last value passed to SetEnable, reapplied when a tap is dropped during scrolling.
	/// </summary>
	private bool    is_enable;


	///--------------------------------------------------------------------
	/// 外部使用
	///--------------------------------------------------------------------
	// 選択コールバックを登録
	public void RegisterCallback( Func<PartyListData, bool> _select_content_callback )
	{
		this.select_content_button_callback = _select_content_callback;
	}


	// リストへ情報登録（nullで追加無しになる）
	public void SetData( PartyListData _data )
	{
		partyListData = _data;

		bool is_enable = (null != _data);
		// A null entry deactivates the row and a non-null one reactivates it; SetActive is only
		// called when the state actually differs.
		if( this.gameObject.activeSelf != is_enable ) this.gameObject.SetActive( is_enable );

		if( _data == null )
		{
			// Even an empty row has its button handler registered again before returning.
			this.content_button.SetResponse( on_select_content_button );
			this.content_button.SetDestinationColor();
			return;
		}
		name_text.text = _data.PlayerName;
		level_text.text = string.Format( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuLeaderLevel), _data.LeaderLevel.ToString() );
		server_text.text = string.Format( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuServerId), _data.ServerId.ToString() );
		// The badge's label is the child named text under the Password object.
		var PasswordText = Password.transform.FindChild("text").gameObject.GetComponent<UnityEngine.UI.Text>();
		if (_data.Password == true)
		{
			PasswordText.text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPasswordOn);
			Password.GetComponent<UnityEngine.UI.Image>().color = COLOR_PASSWORD_ON;
		}
		else
		{
			PasswordText.text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPasswordOff);
			Password.GetComponent<UnityEngine.UI.Image>().color = COLOR_PASSWORD_OFF;
		}

		this.count.text	  = string.Format( Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartyCount), _data.MemberNum, _data.MaxMemberNum );
		// For example, MaxMemberNum 3 and MemberNum 2 give icons 0 and 1 in the on colour, icon 2
		// in the off colour and icon 3 hidden; slots past four are never shown.
		for (int i = 0; i < this.a_icon.Length; ++i)
		{
			if (i < _data.MaxMemberNum)
			{
				this.a_icon[i].gameObject.SetActive(true);
				if (i < _data.MemberNum)
				{
					this.a_icon[i].color = COLOR_MEMBER_ICON_ON;
				}
				else
				{
					this.a_icon[i].color = COLOR_MEMBER_ICON_OFF;
				}
			}
			else
			{
				this.a_icon[i].gameObject.SetActive(false);
			}
		}

		this.content_button.SetResponse( on_select_content_button );
		this.content_button.SetDestinationColor();
	}

	public void SetEnable( bool _is_enable )
	{
		if( _is_enable )
		{
			this.content_button.SetResponse( on_select_content_button );
		}
		else
		{
			this.content_button.SetNonResponse();
			this.content_button.SetDestinationColor( );
		}

		this.is_enable = _is_enable;
	}


	///--------------------------------------------------------------------
	/// 内部メソッド
	///--------------------------------------------------------------------
	void on_select_content_button()
	{
		// During a scroll the tap is dropped, and the button is set back to the last SetEnable
		// choice.
		if( this.item_scroll.isScrollMove )
		{
			SetEnable ( this.is_enable );
			return;
		}

		if( this.select_content_button_callback != null ) this.select_content_button_callback.Invoke( this.partyListData );

		// Registers the handler again after reporting a tap.
		this.content_button.SetResponse( on_select_content_button );
	}
}
