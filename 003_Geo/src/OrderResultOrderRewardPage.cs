/*
 * Builds the order-reward page from OrderManager's results. SetDispParam shows one member slot per
 * result member and hides the rest. It then puts the basic reward and up to four member rewards
 * into parallel id and count arrays. Entries with a nonzero id are appended to
 * order_remuneration_list, which callers read through orderOrderRemunerationList. set_reward_list
 * then fills the visible reward slots from the same arrays, where id 0 means an empty slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrderResultOrderRewardPage : MonoBehaviour {
	[SerializeField] Text title_text = null;
	[SerializeField] Text base_reward_text = null;
	[SerializeField] GameObject[] a_member = null;
	[SerializeField] Text[] a_member_text = null;
	[SerializeField] GameObject[] a_reward_value = null;
	[SerializeField] Text[] a_reward_value_name_text = null;
	[SerializeField] Text[] a_reward_value_num_text = null;
	[SerializeField] GameObject[] a_reward_value_icon = null;

	List<Geo.Common.GameParameter.OrderRemuneration> order_remuneration_list = new List<Geo.Common.GameParameter.OrderRemuneration> ();

	public void Awake()
	{
	}

	public void Show()
	{
		this.gameObject.SetActive( true );
	}

	/// <summary>
	/// Stays empty until SetDispParam has run.
	/// </summary>
	public List<Geo.Common.GameParameter.OrderRemuneration> orderOrderRemunerationList
	{
		get{ return order_remuneration_list; }
	}

	public void SetDispParam()
	{
		title_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.ReceiveOrderReward );
		base_reward_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.ResultClearReawerdText );

		List<OrderResultMember> a_member_list = SingletonMonoBehaviour<OrderManager>.Instance.resultMemberList;
		// a_member_text must be at least as long as a_member, because both are indexed by the same
		// i.
		for( int i = 0; i < a_member.Length; ++i ){
			if( i < a_member_list.Count ){
				a_member[ i ].SetActive( true );
				a_member_text[ i ].text = a_member_list[ i ].PlayerName;
			}
			else{
				a_member[ i ].SetActive( false );
			}
		}

		// Index 0 holds the basic reward and indexes 1 to 4 hold member rewards, so a_reward_value
		// needs at least five slots. The extra arrays passed to set_reward_list must be at least
		// as long.
		int[] a_id = new int[ a_reward_value.Length ];
		int[] a_num = new int[ a_reward_value.Length ];

		a_id[ 0 ] = 0;
		a_num[ 0 ] = 0;
		if( SingletonMonoBehaviour<OrderManager>.Instance.resultBasicRemuneration != null ){
			a_id[ 0 ] = SingletonMonoBehaviour<OrderManager>.Instance.resultBasicRemuneration.ItemId;
			a_num[ 0 ] = SingletonMonoBehaviour<OrderManager>.Instance.resultBasicRemuneration.Num;
		}
		// For example, with two members where member 0 has item 50 ×3 and member 1 has no
		// remuneration: a_id[1]=50 and a_num[1]=3, and indexes 2 to 4 stay 0.
		for( int i = 0; i < 4; ++i ){
			if( i < a_member_list.Count && a_member_list[ i ].Remuneration != null ){
				a_id[ 1 + i ] = a_member_list[ i ].Remuneration.ItemId;
				a_num[ 1 + i ] = a_member_list[ i ].Remuneration.Num;
			}
			else{
				a_id[ 1 + i ] = 0;
				a_num[ 1 + i ] = 0;
			}
		}
		// Zero ids are skipped. The list is never cleared here, so each call to SetDispParam adds
		// to what earlier calls added.
		for( int i = 0; i < a_id.Length; ++i ){
			if( a_id[ i ] == 0 ){
				continue;
			}
			order_remuneration_list.Add( new Geo.Common.GameParameter.OrderRemuneration( a_id[ i ], a_num[ i ] ) );
		}
		this.set_reward_list( a_id, a_num, a_reward_value, a_reward_value_name_text, a_reward_value_num_text, a_reward_value_icon );
	}

	void set_reward_list( int[] _a_reward_id, int[] _a_reward_num, GameObject[] _a_reward_value, Text[] _a_reward_value_name_text, Text[] _a_reward_value_num_text, GameObject[] _a_reward_value_icon )
	{
		// Every slot is hidden first, so slots whose id is 0 stay hidden.
		foreach( GameObject reward in _a_reward_value ){
			reward.SetActive( false );
		}

		for( int i = 0; i < _a_reward_id.Length; ++i ){
			int reward_id = _a_reward_id[ i ];
			if( reward_id == 0 ) continue;

			ItemMasterData itemMasterData = Singleton<ItemMasterDataManager>.Instance.Find( reward_id );

			// If the master lookup fails, the slot shows a placeholder name with the id, the count
			// is still shown and the icon is left unset.
			_a_reward_value_name_text[i].text = itemMasterData != null ? Singleton<TextDataManager>.Instance.GetItemNameText( itemMasterData ) : "NoMaster(id:" + reward_id + ")";
			_a_reward_value_num_text[i].text = _a_reward_num[i].ToString();

			ItemIcon itemIcon = new ItemIcon( _a_reward_value_icon[i] );
			if (itemIcon != null && itemMasterData != null )
			{
				ItemIconParam itemIconParam = Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam( itemMasterData );
				itemIcon.SetIcon( itemIconParam );
			}

			_a_reward_value[i].SetActive( true );
		}
	}
}
