/*
 * Popup showing the details of an order, with one tab per difficulty level 1 to 6 and a
 * base/reward info tab. Initialize must run first, because it looks up the InfoBase and InfoReward
 * panels that init_show and the info tab switch. Show stores the callbacks and data, sets the
 * static labels and button handlers, and enables only the difficulty tabs that have data. It then
 * fills the detail fields from the first entry and opens the popup, back fade and focus window.
 * Picking a difficulty tab refills the fields from the first entry of that level, and Hide closes
 * everything and calls the finish callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// クエスト討伐ウィンドウ.
/// </summary>
public class OrderInfoWindow
	: MonoBehaviour
	, IWindow
{
	[SerializeField]
	private Text title_text = null;
	[SerializeField]
	private CommonButton close_icon = null;
	[SerializeField]
	private PopUpWindow popup_window = null;
	[SerializeField]
	private UIBackFadeFilter back_fade = null;
	[SerializeField]
	private RadioCommonButton difficuty_radio_button = null;
	[SerializeField]
	private RadioCommonButton info_radio_button = null;
	[SerializeField]
	private CommonButton close_button = null;
	[SerializeField]
	private Text close_button_text = null;

	[SerializeField]
	private Text difficulty_title_text = null;
	[SerializeField]
	private Text[] difficulty_select_text = null;
	
	[SerializeField]
	private Text order_type_text = null;
	[SerializeField]
	private Text time_limit_text = null;
	[SerializeField]
	private Text level_limit_text = null;
	[SerializeField]
	private Text target_text = null;
	[SerializeField]
	private Text base_indo_text = null;
	
	[SerializeField]
	private Text reward_indo_text = null;
	[SerializeField]
	private Text order_reward_text = null;
	[SerializeField]
	private Text sub_target_text = null;
	[SerializeField]
	private Text sub_target_reward_text = null;

	[SerializeField]
	private Text order_type_value_text = null;
	[SerializeField]
	private Text time_limit_value_text = null;
	[SerializeField]
	private Text level_limit_value_text = null;

	[SerializeField]
	private GameObject[] a_target_aragami = null;
	[SerializeField]
	private Text[] a_target_aragami_name_value_text = null;
	[SerializeField]
	private Text[] a_target_aragami_num_value_text = null;

	[SerializeField]
	private GameObject[] a_reward_value = null;
	[SerializeField]
	private Text[] a_reward_value_name_text = null;
	[SerializeField]
	private Text[] a_reward_value_num_text = null;
	[SerializeField]
	private GameObject[] a_reward_value_icon = null;

	[SerializeField]
	private GameObject[] a_sub_target_value = null;
	[SerializeField]
	private Text[] a_sub_target_aragami_name_value_text = null;
	[SerializeField]
	private Text[] a_sub_target_aragami_num_value_text = null;

	[SerializeField]
	private GameObject[] a_sub_target_reward_value = null;
	[SerializeField]
	private Text[] a_sub_reward_value_name_text = null;
	[SerializeField]
	private Text[] a_sub_reward_value_num_text = null;
	[SerializeField]
	private GameObject[] a_sub_reward_value_icon = null;
	
	[SerializeField]
	private CommonButton enter_button = null;
	[SerializeField]
	private Text enter_button_text = null;

	/// <summary>
	/// Looked up by name in Initialize; init_show and the info tab handler switch between these two
	/// panels.
	/// </summary>
	private GameObject info_base = null;
	private GameObject info_reward = null;

	/// <summary>
	/// Copy of the data passed to Show, searched by DifficultyLevel when a difficulty tab is set up
	/// or picked.
	/// </summary>
	private List<OrderListData> order_list_data_list = new List<OrderListData>();

	/// <summary>
	/// Called by every Hide, including the close buttons, escape and the enter closure.
	/// </summary>
	private Action finish_callback = null;
	private Action<Action> enter_callback = null;	// 決定ボタン.コールバックに戻る関数を入れる.
	/// <summary>
	/// Index i is the tab for difficulty i + 1, so Button00 is level 1 and Button05 is level 6;
	/// levels outside 1..6 get no tab.
	/// </summary>
	private readonly string[] a_difficuty_button_name = new string[]
	{
		"Button00",
		"Button01",
		"Button02",
		"Button03",
		"Button04",
		"Button05",
	};
	
	public void Initialize()
	{
		// Both children must exist under this transform; Find returns null otherwise, and reading
		// gameObject would throw.
		this.info_base = this.transform.Find("InfoBase").gameObject;
		this.info_reward = this.transform.Find("InfoReward").gameObject;

		close_button_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonCloseButtonText);

		if (null != this.enter_button_text)
		{
			this.enter_button_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.SubMenuHistoryReceiveEnter);
		}
	}
	
	/// <summary>
	/// 表示状態をリセット.
	/// </summary>
	public void Reset()
	{
		// Activates the object but hides the popup and fade at once, without animation.
		this.gameObject.SetActive(true);
		this.popup_window.HideImmediately();
		this.back_fade.SetVisibleImmediate(false);
	}

	/// <summary>
	/// 情報ウィンドウを表示します.
	/// </summary>
	/// <param name="_a_data"></param>
	/// <param name="_finish_callback"></param>
	/// <param name="_enter_callback"></param>
	public void Show(OrderListData[] _a_data, System.Action _finish_callback, System.Action<System.Action> _enter_callback = null)
	{
		this.finish_callback = _finish_callback;
		this.enter_callback = _enter_callback;
		// The data is copied before init_tab_difficuty, which reads the copy.
		this.order_list_data_list = new List<OrderListData>(_a_data);

		this.init_show();
		this.init_tab_difficuty();

		if (null != _a_data && 0 < _a_data.Length)
		{
			// Shows the first entry as given. It matches the tab chosen by init_tab_difficuty only
			// when that entry has the lowest DifficultyLevel present.
			this.set_show_data(_a_data[0]);
		}

		if (null != this.difficuty_radio_button)
		{
			this.difficuty_radio_button.SetResponce(this.on_difficuty_button);
		}

		this.popup_window.Show();
		this.back_fade.SetVisibleImmediate(true);

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);

		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}

	private void init_tab_difficuty()
	{
		if (null != this.difficuty_radio_button)
		{
			// Walks from level 6 down to level 1 and selects each level that has data, so the
			// selection left is the lowest level present. With data at levels 2 and 5, for
			// example, Button04 is selected and then Button01.
			for (int i = this.a_difficuty_button_name.Length - 1;
				0 <= i;
				i--)
			{
				int difficuty = i + 1;
				if (null != this.order_list_data_list.Find((OrderListData _find) =>
				{
					return difficuty == _find.OrderMasterData.DifficultyLevel;
				}))
				{
					this.difficuty_radio_button.SelectImmediate(this.a_difficuty_button_name[i]);

					this.difficuty_radio_button.SetVisibleButton(this.a_difficuty_button_name[i], true);
				}
			}
			// Levels with no data are disabled and hidden. Together with the first loop, each of
			// the six tabs ends up either shown or hidden.
			for (int i = 0;
				i < this.a_difficuty_button_name.Length;
				i++)
			{
				int difficuty = i + 1;
				if (null == this.order_list_data_list.Find((OrderListData _find) =>
				{
					return difficuty == _find.OrderMasterData.DifficultyLevel;
				}))
				{
					this.difficuty_radio_button.SetDeactive(this.a_difficuty_button_name[i]);

					this.difficuty_radio_button.SetVisibleButton(this.a_difficuty_button_name[i], false);
				}
			}
		}

		// The enter sound plays even when there is no difficulty radio button.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	/// <summary>
	/// 難易度ボタン処理.
	/// </summary>
	/// <param name="_str"></param>
	private void on_difficuty_button(string _str)
	{
		// Finds the tab index from its name and shows the first order at level index + 1. If no
		// order has that level the fields keep their old values, and the same handler is
		// registered again after every press.
		for (int i = 0;
			i < this.a_difficuty_button_name.Length;
			i++)
		{
			string button_name = this.a_difficuty_button_name[i];
			if (button_name == _str)
			{
				this.info_radio_button.SelectImmediate(button_name);
				int difficuty = i + 1;
				OrderListData set_data = this.order_list_data_list.Find((OrderListData _find) => { return _find.OrderMasterData.DifficultyLevel == difficuty; });
				if (null != set_data)
				{
					this.set_show_data(set_data);
				}
			}
		}
		this.difficuty_radio_button.SetResponce(this.on_difficuty_button);

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
}

	/// <summary>
	/// 静的データの設定.
	/// </summary>
	private void init_show()
	{
		// Labels that do not depend on the chosen order; difficulty_select_text[i] gets the text
		// for level i + 1, matching a_difficuty_button_name.
		this.difficulty_title_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveDifficultyTitle);
		for (int i = 0;
			i < this.difficulty_select_text.Length;
			i++)
		{
			this.difficulty_select_text[i].text = OrderCommon.GetDifficultyText(i + 1);
		}

		this.order_type_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveOrderType);
		this.time_limit_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveOrderLimit);
		this.level_limit_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveLevelLimit);
		this.target_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveTarget);
		this.base_indo_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveBaseInfo);
		this.reward_indo_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveRewardInfo);
		this.order_reward_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveOrderReward);
		this.sub_target_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveSubTarget);
		this.sub_target_reward_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveSubTargetReward);

		if (null != this.close_icon)
		{
			// The close icon and the close button both play the cancel sound and call Hide, which
			// also runs finish_callback.
			this.close_icon.SetResponse(() =>
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
				this.Hide();
			});
		}
		if (null != this.close_button)
		{
			this.close_button.SetResponse(() =>
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
				this.Hide();
			});
		}
		
		if (null != this.info_radio_button)
		{
			// Only ButtonBase and ButtonReward switch panels; any other name just plays the sound.
			this.info_radio_button.SetResponce((string _str) =>
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				switch(_str)
				{
				case "ButtonBase":
					this.info_base.SetActive(true);
					this.info_reward.SetActive(false);
					break;
				case "ButtonReward":
					this.info_base.SetActive(false);
					this.info_reward.SetActive(true);
					break;
				}
			});
			// Every Show starts on the base info tab, and the panels are also set directly at the
			// end of this method.
			this.info_radio_button.SelectImmediate("ButtonBase");
		}

		if (null != this.enter_button)
		{
			// The enter button does not close the window itself. It passes enter_callback a
			// closure that calls Hide, so the caller decides when to close; with no enter_callback
			// it only plays the sound.
			this.enter_button.SetResponse(() =>
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				if (null != this.enter_callback)
				{
					this.enter_callback(() =>
					{
						this.Hide();
					});
				}
			});
		}

		this.info_base.SetActive(true);
		this.info_reward.SetActive(false);
	
	}

	/// <summary>
	/// 表示データのみ設定.
	/// </summary>
	private void set_show_data(OrderListData _data)
	{
		// A null entry leaves every field as it was.
		if (null == _data)
		{
			return;
		}

		this.title_text.text = OrderCommon.GetOrderNameText(_data.OrderMasterData);

		this.order_type_value_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonOrderTypeAragami);

		// The limit in seconds is divided by 60 and formatted into the CommonMinute text; 300
		// seconds, for example, shows as 5.
		this.time_limit_value_text.text = string.Format(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonMinute),
			(_data.OrderMasterData.LimitTimeSeconds / 60).ToString()
			);

		// The level limit always shows the no-limit text.
		this.level_limit_value_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.CommonLevelLimitNone);

		// ターゲット
		int[] target_aragami_id_list =
		{
			_data.OrderMasterData.TargetSpeaciesId1,
			_data.OrderMasterData.TargetSpeaciesId2,
			_data.OrderMasterData.TargetSpeaciesId3,
		};
		int[] target_num_list =
		{
			_data.OrderMasterData.TargetCount1,
			_data.OrderMasterData.TargetCount2,
			_data.OrderMasterData.TargetCount3,
		};
		// Three species/count pairs, matched by index, are passed to OrderCommon with the row
		// objects and texts for the main targets.
		OrderCommon.SetTargetList(target_aragami_id_list,
			target_num_list,
			this.a_target_aragami,
			this.a_target_aragami_name_value_text,
			this.a_target_aragami_num_value_text,
			OrderCommon.SetTargetListOption.NumTextSignOnly
			);

		// 報酬
		List<int> reward_item_id_list = MasterDataManager.orderRewardDataManager.GetItemMasterIdList(_data.OrderMasterData.BaseRewardId);
		List<int> reward_amount_list = MasterDataManager.orderRewardDataManager.GetAmountList(_data.OrderMasterData.BaseRewardId);
		// Item ids and amounts come from the reward master by BaseRewardId as two lists, converted
		// to arrays and matched by index.
		OrderCommon.SetRewardList(reward_item_id_list.ToArray(),
			reward_amount_list.ToArray(),
			this.a_reward_value,
			this.a_reward_value_name_text,
			this.a_reward_value_num_text,
			this.a_reward_value_icon
			);
		
		// 副ターゲット
		int[] sub_target_aragami_id_list =
		{
			_data.OrderMasterData.SubTargetSpeaciesId,
		};
		int[] sub_target_num_list =
		{
			_data.OrderMasterData.SubTargetCount,
		};
		// A single sub-target pair goes through the same call as the main targets.
		OrderCommon.SetTargetList(sub_target_aragami_id_list,
			sub_target_num_list,
			this.a_sub_target_value,
			this.a_sub_target_aragami_name_value_text,
			this.a_sub_target_aragami_num_value_text,
			OrderCommon.SetTargetListOption.NumTextSignOnly
			);

		// 副報酬
		int[] sub_reward_item_id_list =
		{
			_data.OrderMasterData.SubTargetRewardId,
		};
		// The sub reward's amount is SubTargetNumber, paired with SubTargetRewardId as the item.
		int[] sub_reward_amount_list =
		{
			_data.OrderMasterData.SubTargetNumber,
		};

		OrderCommon.SetRewardList(sub_reward_item_id_list,
			sub_reward_amount_list,
			this.a_sub_target_reward_value,
			this.a_sub_reward_value_name_text,
			this.a_sub_reward_value_num_text,
			this.a_sub_reward_value_icon
			);
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		// finish_callback runs after the popup and fade are hidden, but before IsEnableControll is
		// cleared and the window leaves WindowFocusManager.
		this.popup_window.Hide();
		this.back_fade.SetVisibleImmediate(false);
		if (null != this.finish_callback)
		{
			this.finish_callback();
		}
		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// Sets the Text on the child named _name; a null object, a missing child or a missing Text
	/// component leaves everything unchanged.
	/// </summary>
	private void set_text(GameObject _game_object, string _name, string _text)
	{
		if (null == _game_object)
		{
			return;
		}
		Transform find_trans = _game_object.transform.Find(_name);
		if (null == find_trans)
		{
			return;
		}
		Text text = find_trans.gameObject.GetComponent<Text>();
		if (null == text)
		{
			return;
		}
		text.text = _text;
	}

	public bool IsEnableControll { get; private set; }

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.OrderInfoWindow;
		}
	}

	/// <summary>
	/// Escape closes the window as the close buttons do, but without the cancel sound.
	/// </summary>
	public void OnEscape()
	{
		Hide();
	}
}
