/*
 * Drives a party-recruitment search popup whose six labelled rows and four buttons pass every tap
 * to one IFindRecruitMenuUser, which does the actual search work. Initialize must run first: it
 * stores the user, fills the title, row labels and button texts, wires the buttons and hides the
 * popup at once. ChangeVisible then shows or hides the popup and registers or removes it with
 * WindowFocusManager, while ChangeValue writes the current value text into a row. When
 * PartyOption.PARTY_TGS_2016 is set, the leader skill row is left uninitialized, hidden on show
 * and ignored by ChangeValue.
 */
using UnityEngine;

/// <summary>
/// Receives every tap from the recruit search popup; rows report which ItemType was touched, and
/// each button reports through its own method.
/// </summary>
public interface IFindRecruitMenuUser
{
	void OnTouchClose();
	void OnTouchReset();
	void OnTouchItem(FindRecruitMenuUI.ItemType _type);
	void OnTouchButtonLeft();
	void OnTouchButtonRight();
}

public class FindRecruitMenuUI : MonoBehaviour,IWindow 
{
	/// <summary>
	/// Identifies the rows; Invalid has no row, so get_item returns null for it and both
	/// initialize_item and ChangeValue do nothing with it.
	/// </summary>
	public enum ItemType
	{
		Invalid = 0,
		LevelLimitMin,	
		LevelLimitMax,	
		Server,	
		Password,	
		Purpose,
		LeaderSkill,
	};

	[SerializeField] PopUpWindow pop_up;
	[SerializeField] UnityEngine.UI.Text text_title;
	[SerializeField] CommonButton button_close;
	[SerializeField] FindRecuruitItem level_limit_min;
	[SerializeField] FindRecuruitItem level_limit_max;
	[SerializeField] FindRecuruitItem server;
	[SerializeField] FindRecuruitItem password;
	[SerializeField] FindRecuruitItem purpose;
	[SerializeField] FindRecuruitItem leader_skill;

	[SerializeField] CommonButton button_reset;
	[SerializeField] UnityEngine.UI.Text text_button_reset;
	[SerializeField] CommonButton button_left;
	[SerializeField] UnityEngine.UI.Text text_button_left;
	[SerializeField] CommonButton button_right;
	[SerializeField] UnityEngine.UI.Text text_button_right;

	IFindRecruitMenuUser menu_user;

	/// <summary>
	/// Becomes true only when ChangeVisible shows the popup, and false when it hides it or when
	/// Finish runs.
	/// </summary>
	public bool IsEnableControll { get; private set; }

	public WindowPriority Priority
	{
		get { return WindowPriority.SubMenuPartyFindRecruitMenuUI; }
	}

	public void OnEscape( )
	{
		// Escape behaves like the close button, so the user receives OnTouchClose.
		this.on_callback_close();
	}


	public void Initialize( IFindRecruitMenuUser _menu_user )
	{
		menu_user = _menu_user;

		this.text_title.text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuPartyRecruitFind );

		// Each row is handed the same menu_user, so menu_user has to be assigned above before
		// these calls.
		initialize_item( ItemType.LevelLimitMin );
		initialize_item( ItemType.LevelLimitMax );
		initialize_item( ItemType.Server );
		initialize_item( ItemType.Password );
		initialize_item( ItemType.Purpose );
		initialize_item( ItemType.LeaderSkill );


		button_close.SetResponse( on_callback_close );		
		button_reset.SetResponse( on_callback_reset );		
		button_left.SetResponse( on_callback_left );		
		button_right.SetResponse( on_callback_right );

		text_button_reset.text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuReset );
		text_button_right.text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuFind );
		text_button_left.text  = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.CommonClose );

		// The popup starts hidden; ChangeVisible compares against pop_up.isShow to decide whether
		// anything needs to change.
		this.pop_up.HideImmediately();
	}

	void initialize_item( ItemType _type )
	{
		FindRecuruitItem item = get_item( _type );
		if( item == null ) return;

		string label_text = string.Empty;

		switch( _type )
		{
		case ItemType.LevelLimitMin: label_text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuLevelLimitMin ); break;
		case ItemType.LevelLimitMax: label_text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuLevelLimitMax ); break;
		case ItemType.Server:		 label_text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuServer ); break;
		case ItemType.Password:			 label_text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.CommonPassword ); break;
		case ItemType.Purpose:		 label_text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuPartyPurpose ); break;
		case ItemType.LeaderSkill: 
			// With the PARTY_TGS_2016 option the row gets no user, type, label or value, and no
			// handler is registered on its button here.
			if (PartyOption.PARTY_TGS_2016)
			{
				return;
			}
			label_text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData( WordsAndText.PartyMenuID.MenuLeaderSkill ); break;
		}

		item.Initialize( menu_user , _type );
		item.SetLabel( label_text );
		// Every row starts with an empty value until ChangeValue fills it.
		item.SetValue( string.Empty );
	}

	FindRecuruitItem get_item( ItemType _type )
	{
		switch( _type )
		{
		case ItemType.LevelLimitMin: return level_limit_min;
		case ItemType.LevelLimitMax: return level_limit_max;		
		case ItemType.Server:		 return server;
		case ItemType.Password:			 return password;
		case ItemType.Purpose:		 return purpose;
		case ItemType.LeaderSkill: return leader_skill;
		}
		return null;
	}

	void on_callback_close()
	{
		// Each button handler registers itself on its button again before forwarding, and does
		// nothing further when Initialize has not yet set a user.
		this.button_close.SetResponse( this.on_callback_close );
		if( menu_user == null ) return;
		menu_user.OnTouchClose();
	}

	void on_callback_reset()
	{
		this.button_reset.SetResponse( this.on_callback_reset );
		if( menu_user == null ) return;
		menu_user.OnTouchReset();
	}

	void on_callback_left()
	{
		this.button_left.SetResponse( this.on_callback_left );
		if (menu_user == null) return;
		menu_user.OnTouchButtonLeft();
	}

	void on_callback_right()
	{
		this.button_right.SetResponse( this.on_callback_right );
		if (menu_user == null) return;
		menu_user.OnTouchButtonRight();
	}

	public void ChangeVisible( bool _is_visible )
	{
		// Asking for the current state again returns at once, so WindowFocusManager never receives
		// a second OpenWindow or CloseWindow for the same transition.
		if( _is_visible == this.pop_up.isShow ) return;

		if( _is_visible )
		{
			if (PartyOption.PARTY_TGS_2016)
			{
				// Hides the child object named LeaderSkill, matching the row that initialize_item
				// skipped under the same option.
				this.gameObject.transform.Find("LeaderSkill").gameObject.SetActive(false);
			}

			this.pop_up.Show();
			IsEnableControll = true;
			Singleton<WindowFocusManager>.Instance.OpenWindow( this );
		}
		else
		{
			this.pop_up.Hide();
			IsEnableControll = false;
			Singleton<WindowFocusManager>.Instance.CloseWindow( this );
		}
	}

	/// <summary>
	/// Writes a row's value text; for example, ChangeValue(ItemType.Server, text) sets the server
	/// row, while Invalid, and LeaderSkill under PARTY_TGS_2016, are ignored.
	/// </summary>
	public void ChangeValue( ItemType _type , string _value_text )
	{
		FindRecuruitItem item = get_item( _type );
		if(item==null) return;

		if( PartyOption.PARTY_TGS_2016 )
		{
			if( _type == ItemType.LeaderSkill )
			{
				return;
			}
		}

		item.SetValue( _value_text );
	}

	/// <summary>
	/// Drops control and focus without calling pop_up.Hide, unlike ChangeVisible(false), so the
	/// popup's visibility is left as it is.
	/// </summary>
	public void Finish()
	{
		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}
}

[System.Serializable]
public class FindRecuruitItem
{
	[SerializeField] UnityEngine.UI.Text text_label;
	[SerializeField] UnityEngine.UI.Text text_value;
	[SerializeField] CommonButton button;

	IFindRecruitMenuUser				menu_user;
	FindRecruitMenuUI.ItemType	  own_type;

	void on_button_select()
	{
		if( null == this.button ) return;

		// Registers itself on the button again before reporting, like the popup's own button
		// handlers.
		this.button.SetResponse( this.on_button_select );

		if( this.menu_user != null )
			this.menu_user.OnTouchItem( this.own_type );
	}
	
	public void Initialize( IFindRecruitMenuUser _menu_user , FindRecruitMenuUI.ItemType _type )
	{
		this.menu_user = _menu_user;
		this.own_type = _type;

		if( null != this.button )
		{
			this.button.SetResponse( this.on_button_select );
		}
	}
	
	public void SetLabel( string _label_text )
	{
		this.text_label.text = _label_text;
	}
	
	public void SetValue( string _value_text )
	{
		this.text_value.text = _value_text;
	}
}
