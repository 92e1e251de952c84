using UnityEngine;
using System.Collections.Generic;
using System;

#if false // stands also in IPartyListSelectorNotifier.cs; that copy is built
public interface IPartyListSelectorNotifier
{
	void OnSelectContentEvent( PartyListData _data );
}
#endif

/// <summary>
/// Maps the scroll's data indices onto a fixed pool of row objects, looked up by GameObject name.
/// </summary>
public class PartyListSelector : MonoBehaviour
{
	/// ローカル変数
	private IPartyListSelectorNotifier	selector_notifier;
	private List<PartyListData>			party_list_datas	= new List<PartyListData>();



	[SerializeField] ItemReuseScroll			item_scroll;
	[SerializeField] ItemReuseScrollBar	scroll_bar;
	[SerializeField] List<PartyListContent>		party_contents;

	private Dictionary<string, PartyListContent>	party_list_content_dictionary = new Dictionary<string, PartyListContent>();

	const int	SHOW_SCROLLBAR_ITEM_COUNT = 4;	// 何アイテムからスクロールバーを表示する？

	public int partyListCount
	{
		get { return this.party_list_datas.Count; }
	}

	public PartyListData[] partyListDatas
	{
		// Returns a copy, so callers cannot change the list itself.
		get { return this.party_list_datas.ToArray(); }
	}

	// Use this for initialization
	void Awake()
	{
		for( int i=0 ; i<party_contents.Count ; ++i )
		{
			PartyListContent entry = party_contents[i];
			
			entry.RegisterCallback( on_select_button_data );
			// Row object names must be unique, or Dictionary.Add throws here.
			party_list_content_dictionary.Add( entry.name , entry );
		}
		
		this.item_scroll.RegisterEvent( on_item_changed );

	}

	public void RegisterNotifier( IPartyListSelectorNotifier _notifier )
	{
		this.selector_notifier = _notifier;
	}

	public void ShowPartyList( PartyListData[] _datas )
	{
		this.gameObject.SetActive( true );

		party_list_datas.Clear();
		if( _datas != null )
		{
			for( int i=0 ; i<_datas.Length ; ++i )
			{
				PartyListData data = _datas[i];
				party_list_datas.Add( data );
			}

		}


		this.item_scroll.SetDataSize( party_list_datas.Count );
		// Always selects index 0, even when the list is empty.
		this.item_scroll.ForceDataSelect( 0 );	// 一番先頭を選択

		// The scrollbar only shows from four parties up.
		scroll_bar.SetVisible( (party_list_datas.Count < SHOW_SCROLLBAR_ITEM_COUNT) ? false : true );
	}
	
	public void SetEnable( bool _is_enable )
	{
		for( int i=0 ; i<party_contents.Count ; ++i )
		{
			this.party_contents[i].SetEnable( _is_enable );
		}

		this.item_scroll.SetEnableMove( _is_enable );
		this.scroll_bar.SetEnable( _is_enable );
	}
	
	public void Hide()
	{
		this.gameObject.SetActive( false );

		party_list_datas.Clear();
		// Clearing the notifier means taps after Hide reach no one until RegisterNotifier is
		// called again.
		this.selector_notifier = null;
	}
	
	void on_item_changed( int _data_number , string _obj_name )
	{
		if( !party_list_content_dictionary.ContainsKey( _obj_name ) ) return;
						
		// Indices outside the data are ignored, so those rows keep their previous content.
		if( _data_number < 0 || _data_number >= party_list_datas.Count ) return;
		
		PartyListContent		obj_content = party_list_content_dictionary[ _obj_name ];
		PartyListData data = party_list_datas[ _data_number ];

		obj_content.SetData( data );

	}

	bool on_select_button_data( PartyListData _data )
	{
		// Returns false when the tap comes during a scroll, so no selection is reported.
		if( this.item_scroll.isScrollMove ) return false;

		if( selector_notifier != null ) this.selector_notifier.OnSelectContentEvent( _data );

		return true;
	}
}
