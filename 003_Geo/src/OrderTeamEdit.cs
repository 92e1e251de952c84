/*
 * Shows the team-edit panel for an order already held. Show fills in the order's title,
 * difficulty, team number, server id, up to three main targets, the sub target and the base and
 * sub rewards. It then wires the cancel and member buttons according to the player's party
 * position and sets up a radio toggle between the base and reward tabs. While visible the panel is
 * registered with WindowFocusManager; it is unregistered on Hide and OnDestroy. Presses are
 * forwarded to the IOrderTeamEditMenuUser given to Initialize, which must run before Show, and
 * Update cycles the text on the empty member slot.
 */
using System;
using System.Collections.Generic;
using Geo.Client.Comm;
using Geo.Common.GameParameter;
using Geo.MasterData;
using UnityEngine;
using UnityEngine.UI;

public class OrderTeamEdit : MonoBehaviour, IWindow
{
	/// <summary>
	/// True from Show until Hide or OnDestroy.
	/// </summary>
	public bool IsEnableControll { get; private set; }

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.OrderReceiveTeamEdit;
		}
	}

	[SerializeField]
	private CommonButton order_cancel_button;

	[SerializeField]
	private Text order_cancel_button_text;

	[SerializeField]
	private Text title_text;

	[SerializeField]
	private RadioCommonButton info_radio_button;

	[SerializeField]
	private Text tab_info_base_text;

	[SerializeField]
	private Text tab_info_reward_text;

	[SerializeField]
	private GameObject info_team;

	[SerializeField]
	private Text info_team_title_text;

	[SerializeField]
	private GameObject info_team_team_no;

	[SerializeField]
	private Text info_team_team_no_label_text;

	[SerializeField]
	private Text info_team_team_no_value_text;

	[SerializeField]
	private GameObject info_team_server_id;

	[SerializeField]
	private Text info_team_server_id_label_text;

	[SerializeField]
	private Text info_team_server_id_value_text;

	[SerializeField]
	private CommonButton[] a_info_team_member_button;

	[SerializeField]
	private GameObject info_base;

	[SerializeField]
	private Text difficulty_text;

	[SerializeField]
	private GameObject[] a_target_aragami;

	[SerializeField]
	private Text[] a_target_aragami_name_value_text;

	[SerializeField]
	private Text[] a_target_aragami_num_value_text;

	[SerializeField]
	private GameObject[] a_sub_target_value;

	[SerializeField]
	private Text[] a_sub_target_aragami_name_value_text;

	[SerializeField]
	private Text[] a_sub_target_aragami_num_value_text;

	[SerializeField]
	private GameObject info_reward;

	[SerializeField]
	private GameObject[] a_reward_value;

	[SerializeField]
	private Text[] a_reward_value_name_text;

	[SerializeField]
	private Text[] a_reward_value_num_text;

	[SerializeField]
	private GameObject[] a_reward_value_icon;

	[SerializeField]
	private GameObject[] a_sub_target_reward_value;

	[SerializeField]
	private Text[] a_sub_reward_value_name_text;

	[SerializeField]
	private Text[] a_sub_reward_value_num_text;

	[SerializeField]
	private GameObject[] a_sub_reward_value_icon;

	/// <summary>
	/// Receiver of cancel and close requests; OnEscape uses it without a null check, so Initialize
	/// must have run.
	/// </summary>
	private IOrderTeamEditMenuUser menu_user;

	/// <summary>
	/// State for the cycling empty-slot text. The text is supplied through set_empty_button_text by
	/// PartyMenuUiFormation, and Update advances it when the elapsed time passes
	/// EMPTY_TEXT_CHANGE_TIME.
	/// </summary>
	private PartyMenuUiFormation.EmptyText empty_text;

	private float empty_text_change_time;

	private Text empty_button_text;

	/// <summary>
	/// Sets the fixed labels once. The title is cleared here and filled by Show.
	/// </summary>
	public void Initialize(IOrderTeamEditMenuUser _menu_user)
	{
		menu_user = _menu_user;
		title_text.text = string.Empty;
		tab_info_base_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveBaseInfo);
		tab_info_reward_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveRewardInfo);
		order_cancel_button_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveOrderCancelButtonText);
		info_team_title_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveInfoTeamTitle);
		info_team_team_no_label_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveInfoTeamTeamNo);
		info_team_server_id_label_text.text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuServer);
	}

	public void Reset()
	{
		Hide();
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// Activates the panel and registers its focus before filling any content.
	/// </summary>
	public void Show(int _order_id)
	{
		base.gameObject.SetActive(true);
		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
		OrderData orderData = OrderCommon.GetOrderData(_order_id);
		if (null != title_text)
		{
			title_text.text = OrderCommon.GetOrderNameText(orderData);
		}
		if (null != difficulty_text)
		{
			difficulty_text.text = OrderCommon.GetDifficultyText(orderData.DifficultyLevel);
		}
		if (null != info_team_team_no)
		{
			info_team_team_no.SetActive(true);
			// A null party password shows a default text line instead of a team number.
			if (SingletonMonoBehaviour<PartyManager>.Instance.Password != null)
			{
				info_team_team_no_value_text.text = SingletonMonoBehaviour<PartyManager>.Instance.Password;
			}
			else
			{
				info_team_team_no_value_text.text = Singleton<TextDataManager>.Instance.GetPartyMenuTextData(WordsAndText.PartyMenuID.MenuDefaultLine5);
			}
		}
		if (null != info_team_server_id)
		{
			info_team_server_id.SetActive(true);
			info_team_server_id_value_text.text = Singleton<CommunicationBehaviour>.Instance.CurrentGameServerID.ToString();
		}
		if (orderData != null)
		{
			// Main targets go into three slots as parallel arrays of species ids and counts; the
			// sub target uses a single slot.
			int[] target_species_ids = new int[3] { orderData.TargetSpeaciesId1, orderData.TargetSpeaciesId2, orderData.TargetSpeaciesId3 };
			int[] target_counts = new int[3] { orderData.TargetCount1, orderData.TargetCount2, orderData.TargetCount3 };
			OrderCommon.SetTargetList(target_species_ids, target_counts, a_target_aragami, a_target_aragami_name_value_text, a_target_aragami_num_value_text, OrderCommon.SetTargetListOption.NumTextSignOnly);
			int[] sub_target_species_ids = new int[1] { orderData.SubTargetSpeaciesId };
			int[] sub_target_counts = new int[1] { orderData.SubTargetCount };
			OrderCommon.SetTargetList(sub_target_species_ids, sub_target_counts, a_sub_target_value, a_sub_target_aragami_name_value_text, a_sub_target_aragami_num_value_text, OrderCommon.SetTargetListOption.NumTextSignOnly);
			// The base reward item ids and amounts are parallel lists looked up by BaseRewardId.
			List<int> itemMasterIdList = MasterDataManager.orderRewardDataManager.GetItemMasterIdList(orderData.BaseRewardId);
			List<int> amountList = MasterDataManager.orderRewardDataManager.GetAmountList(orderData.BaseRewardId);
			OrderCommon.SetRewardList(itemMasterIdList.ToArray(), amountList.ToArray(), a_reward_value, a_reward_value_name_text, a_reward_value_num_text, a_reward_value_icon);
		}
		int[] sub_reward_ids = new int[1] { orderData.SubTargetRewardId };
		int[] sub_reward_numbers = new int[1] { orderData.SubTargetNumber };
		OrderCommon.SetRewardList(sub_reward_ids, sub_reward_numbers, a_sub_target_reward_value, a_sub_reward_value_name_text, a_sub_reward_value_num_text, a_sub_reward_value_icon);
		if (null != order_cancel_button)
		{
			// Non-members and leaders can cancel the order (except in the tutorial) and get an
			// editable member list. Guests and any other position get no cancel button and a
			// read-only list.
			switch (SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition())
			{
			case PartyManager.Position.NonMember:
			case PartyManager.Position.Leader:
				if (OrderCommon.isOrderTutorial)
				{
					order_cancel_button.SetDeactive();
				}
				else
				{
					order_cancel_button.SetResponse(on_order_cancel_button);
				}
				PartyMenuUiFormation.PartyMemberList(info_team, true, set_empty_button_text);
				break;
			case PartyManager.Position.Guest:
			default:
				order_cancel_button.SetDeactive();
				PartyMenuUiFormation.PartyMemberList(info_team, false, set_empty_button_text);
				break;
			}
		}
		// There are three handlers, so the member button array must not hold more than three
		// entries. _member_index is copied per iteration so each button calls its own handler
		// rather than the loop's final index.
		CommonButton.CommonCallback[] _a_on_member = new CommonButton.CommonCallback[3] { on_member_1, on_member_2, on_member_3 };
		if (a_info_team_member_button != null)
		{
			for (int i = 0; i < a_info_team_member_button.Length; i++)
			{
				int _member_index = i;
				a_info_team_member_button[i].SetResponse(delegate
				{
					_a_on_member[_member_index]();
				});
			}
		}
		if (null != info_radio_button)
		{
			// Each press plays a sound; only the "ButtonBase" and "ButtonReward" names switch
			// tabs.
			info_radio_button.SetResponce(delegate(string _str)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				switch (_str)
				{
				case "ButtonBase":
					info_base.SetActive(true);
					info_reward.SetActive(false);
					break;
				case "ButtonReward":
					info_base.SetActive(false);
					info_reward.SetActive(true);
					break;
				}
			});
			// Every Show starts on the base info tab.
			info_radio_button.SelectImmediate("ButtonBase");
			info_base.SetActive(true);
			info_reward.SetActive(false);
		}
	}

	/// <summary>
	/// Ignored while a message box is awake. The handler re-registers itself after each press.
	/// </summary>
	private void on_order_cancel_button()
	{
		if (!SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake && menu_user != null)
		{
			menu_user.OrderTeamEdit_OnTouchOrderCancel();
		}
		order_cancel_button.SetResponse(on_order_cancel_button);
	}

	/// <summary>
	/// Each member handler replaces the closure set in Show with a direct handler for the same
	/// slot.
	/// </summary>
	private void on_member_1()
	{
		on_info_team_member(1);
		a_info_team_member_button[0].SetResponse(on_member_1);
	}

	private void on_member_2()
	{
		on_info_team_member(2);
		a_info_team_member_button[1].SetResponse(on_member_2);
	}

	private void on_member_3()
	{
		on_info_team_member(3);
		a_info_team_member_button[2].SetResponse(on_member_3);
	}

	/// <summary>
	/// Member slots 1 to 3 index into partyMemberMyTop, so entry 0 is never opened from here.
	/// Example: with two entries, slot 1 opens the second player's info and slots 2 and 3 open the
	/// friend list in party-invite mode. Presses are ignored while a message box is awake.
	/// </summary>
	private void on_info_team_member(int _member_index)
	{
		if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake)
		{
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		List<IPartyMember> party_members = new List<IPartyMember>(SingletonMonoBehaviour<PartyManager>.Instance.partyMemberMyTop);
		if (_member_index < party_members.Count)
		{
			if (SingletonDeletable<UIOtherPlayerInfoManager>.IsEntityInstance)
			{
				SingletonDeletable<UIOtherPlayerInfoManager>.Instance.SetActiveUIWithSendRequest(party_members[_member_index].PlayerId, UIOtherPlayerStatus.MenuType.PartyGuest, null);
			}
			return;
		}
		FriendListWindow friend_list_window = base.transform.Find("FriendListWindow").gameObject.GetComponent<FriendListWindow>();
		if (null == friend_list_window)
		{
			return;
		}
		friend_list_window.ShowFriendRequest(FriendListWindow.MenuType.PartyInvite);
	}

	/// <summary>
	/// Accumulates frame time and, once it exceeds EMPTY_TEXT_CHANGE_TIME, advances the empty-slot
	/// text and restarts the count.
	/// </summary>
	public void Update()
	{
		empty_text_change_time += Time.deltaTime;
		if (empty_text_change_time > PartyMenuUiFormation.EMPTY_TEXT_CHANGE_TIME)
		{
			PartyMenuUiFormation.UpdateEmptyText(empty_button_text, ref empty_text);
			empty_text_change_time = 0f;
		}
	}

	private void set_empty_button_text(Text _empty_button_text)
	{
		empty_button_text = _empty_button_text;
	}

	/// <summary>
	/// Releases window focus even if the panel is destroyed while shown.
	/// </summary>
	public void OnDestroy()
	{
		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	public void OnEscape()
	{
		menu_user.OrderTeamEdit_OnTouchClose();
	}
}
