/*
 * Fills the additional reward page from OrderManager's results. Slot 0 gets the sub-target bonus,
 * slot 1 the no-death bonus and later slots the event bonuses, each labelled by its bonus kind.
 * Slots that stay empty are hidden, and orderRemunerationList ends up holding the shown rewards in
 * slot order. The label, name, number and icon arrays are read with the same index as
 * a_reward_value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 追加報酬ページ. スロット 0 にサブ目標達成ボーナス、1 に戦闘不能なしボーナス、2 以降に
/// イベントボーナスを並べる. 報酬の無いスロットは表示しない.
/// </summary>
public class OrderResultAddRewardPage : MonoBehaviour {
	[SerializeField] Text title_text = null;
	[SerializeField] GameObject[] a_reward_value = null;
	[SerializeField] Text[] a_reward_value_label_text = null;
	[SerializeField] Text[] a_reward_value_name_text = null;
	[SerializeField] Text[] a_reward_value_num_text = null;
	[SerializeField] GameObject[] a_reward_value_icon = null;

	List<Geo.Common.GameParameter.OrderRemuneration> order_remuneration_list = new List<Geo.Common.GameParameter.OrderRemuneration> ();

	public void Show()
	{
		this.gameObject.SetActive( true );
	}

	public List<Geo.Common.GameParameter.OrderRemuneration> orderRemunerationList
	{
		get{ return order_remuneration_list; }
	}

	public void SetDispParam()
	{
		title_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.ResultOrderAddReawerd );

		OrderManager order_manager = SingletonMonoBehaviour<OrderManager>.Instance;
		// Both arrays are sized by the slot count, so rewards beyond it are dropped. With five
		// slots and four event bonuses, only the first three events show, in slots 2 to 4.
		var a_remuneration = new Geo.Common.GameParameter.OrderRemuneration[ a_reward_value.Length ];
		var a_label = new WordsAndText.OrderMenuID[ a_reward_value.Length ];

		if( 0 < a_remuneration.Length ){
			a_remuneration[ 0 ] = order_manager.resultSubTargetRemuneration;
			a_label[ 0 ] = WordsAndText.OrderMenuID.ResultSubTargetClearBonus;
		}
		if( 1 < a_remuneration.Length ){
			a_remuneration[ 1 ] = order_manager.resultNoDeathRemuneration;
			a_label[ 1 ] = WordsAndText.OrderMenuID.ResultNotDeadBonus;
		}
		if( order_manager.a_resultEventRemuneration != null ){
			for( int i = 0; i < order_manager.a_resultEventRemuneration.Length && 2 + i < a_remuneration.Length; ++i ){
				a_remuneration[ 2 + i ] = order_manager.a_resultEventRemuneration[ i ].Remuneration;
				a_label[ 2 + i ] = WordsAndText.OrderMenuID.ResultEventBonus;
			}
		}

		// Cleared on each call so the list holds only this display's rewards.
		order_remuneration_list.Clear();
		for( int i = 0; i < a_reward_value.Length; ++i ){
			// Every slot is hidden first, so a slot shown on an earlier call disappears if it is
			// now empty.
			a_reward_value[ i ].SetActive( false );

			var remuneration = a_remuneration[ i ];
			// An item id of 0 marks an empty slot, as on the order reward page.
			if( remuneration == null || remuneration.ItemId == 0 ){
				continue;
			}
			order_remuneration_list.Add( remuneration );

			ItemMasterData itemMasterData = Singleton<ItemMasterDataManager>.Instance.Find( remuneration.ItemId );
			a_reward_value_label_text[ i ].text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData( a_label[ i ] );
			// A reward whose item is missing from the master shows its raw id as the name and gets
			// no icon.
			a_reward_value_name_text[ i ].text = itemMasterData != null ? Singleton<TextDataManager>.Instance.GetItemNameText( itemMasterData ) : "NoMaster(id:" + remuneration.ItemId + ")";
			a_reward_value_num_text[ i ].text = remuneration.Num.ToString();

			if( itemMasterData != null ){
				ItemIcon itemIcon = new ItemIcon( a_reward_value_icon[ i ] );
				itemIcon.SetIcon( Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam( itemMasterData ) );
			}

			a_reward_value[ i ].SetActive( true );
		}
	}
}
