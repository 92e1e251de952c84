/*
 * Shows the list of recruiting parties through a PartyListSelector found under the root object,
 * with an update button and a party-search button. The caller fills the list with
 * SetPartyListSelector and receives the chosen entry through the callback set by
 * SetButtonCallbackPartyData.
 */
using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// マルチ募集メニュー パーティ募集
/// </summary>
public class PartyMenuUiRecruitmentList : PartyMenuUiBase, IPartyListSelectorNotifier
{
	public const string PATH_PARTY_LIST = "PartyList";	// パーティリストパス
	public const string NAME_BUTTON_UPDATE = "ButtonUpdate";  // 更新ボタン名
	public const string NAME_BUTTON_PARTY_SEARCH = "ButtonPartySearch";  // パーティ検索ボタン名
	
	private  PartyListSelector party_list_selector; // パーティリスト
	private  System.Action<PartyListData> callback_party_data;  // パーティデータを返すコールバック
	
	public PartyMenuUiRecruitmentList(GameObject _parent_gameobject) : base(_parent_gameobject)
	{
		// The update button gets an empty label; the search button's label comes from text data.
		make_button(NAME_BUTTON_UPDATE, string.Empty, "Text");
		make_button(NAME_BUTTON_PARTY_SEARCH, TextDataManager.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuPartySearch), "Text");
		
		// パーティリスト
		var bkg_panel_party_list = root_object.transform.Find(PATH_PARTY_LIST);
		party_list_selector = bkg_panel_party_list.GetComponent<PartyListSelector>();
		// Starts with an empty list (null) until data arrives, and registers this object so that
		// selections come back through OnSelectContentEvent.
		party_list_selector.ShowPartyList(null);
		party_list_selector.RegisterNotifier(this);
	}

	public override string PATH { get { return("Recruitment/PanelPartyList"); } }

	public void OnSelectContentEvent(PartyListData _data)
	{
		// A selection is dropped when no callback has been set.
		if(callback_party_data != null)
		{
			callback_party_data(_data);
		}
	}
	
	public void SetButtonCallbackPartyData(System.Action<PartyListData> _callback)
	{
		callback_party_data = _callback;
	}

	public void SetPartyListSelector(IPartyInfo[] _a_party_info)
	{
		// Wraps each IPartyInfo in a PartyListData, keeping the input order. Null or empty input
		// shows the same empty list as at construction.
		if(_a_party_info != null && 0 < _a_party_info.Length)
		{
			PartyListData[] a_party_list = new PartyListData[_a_party_info.Length];
			int i = 0;
			foreach(var e in _a_party_info)
			{
				// UI側のデータ作成
				var d = new PartyListData(e);
				// パーティリスト作成用データ作成
				a_party_list[i++] = d;
			}
			
			// パーティリストのUIに送る
			party_list_selector.ShowPartyList(a_party_list);
		}
		else
		{
			party_list_selector.ShowPartyList(null);
		}
	}
}
