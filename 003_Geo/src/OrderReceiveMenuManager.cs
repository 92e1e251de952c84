/*
 * Runs the order-receive menu. It loads a prefab asynchronously, builds a full-screen window
 * around it, wires up six child panels, then asks the server whether an order is already held.
 * With none held (id 0) it loads the order list and every banner and shows the category picker;
 * with one held it goes straight to team edit; a missing reply closes the menu after a short
 * delay. The panels call back through the interface methods here, narrowing from category to
 * sub-category group to difficulty and then sending a receive request. Close and SceneInitalize
 * both tear down through finalize, which releases data and resources and deletes the singleton
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Packet;
using Geo.MasterData;
using UnityEngine;
using UnityEngine.UI;

public class OrderReceiveMenuManager : SingletonDeletableMonoBehaviour<OrderReceiveMenuManager>, IOrderDifficultyListNotifier, IOrderListNotifier, IOrderReceiveCategoryMenuUser, IOrderTeamEditMenuUser, IQuickMatchingSelectUser
{
	/// <summary>
	/// Tutorial is chosen in Open when OrderCommon.isOrderTutorial is set. It is passed to child
	/// Show calls, hides the exit button and changes what a successful receive does next.
	/// </summary>
	private enum OpenMode
	{
		Normal,
		Tutorial
	}

	private const string PATH_PREFAB = "Prefabs/OrderMenu/OrderReceive";

	public const string PATH_ROOT = "OrdeReceiveMenu";

	private const string PATH_BAG_ICON = "ItemList/InventoryCount/image";

	private const string PATH_BACK_FADE = "BackFade";

	private GameObject root_gameobject;

	private OrderReceiveCategoryMenuUI category_menu_ui;

	private OrderList order_list_menu_ui;

	private OrderDifficultyList order_difficulty_list_menu_ui;

	private OrderInfoWindow order_info_window_ui;

	private OrderTeamEdit order_team_edit_ui;

	private QuickMatchingSelect quick_matching_select_ui;

	private CommonFullScreenWindow full_screen_window;

	private bool isShow;

	/// <summary>
	/// Seconds left before timer_action runs; 0 means no action is pending.
	/// </summary>
	private float timer;

	private Action timer_action;

	private Action finish_callback;

	private int select_category_id;

	private OpenMode open_mode;

	/// <summary>
	/// Full order list fetched once per open; category and group filters are derived from it, and
	/// every entry is released in finalize.
	/// </summary>
	private List<OrderListData> order_list_data_list = new List<OrderListData>();

	/// <summary>
	/// Keeps the loaded prefab resource so finalize can release it.
	/// </summary>
	private ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

	private readonly Color color_title_deposit = new Color32(205, 95, 65, byte.MaxValue);

	private float FADE_TIME = 0.2f;

	/// <summary>
	/// Returns null until init_menu has assigned the order list panel.
	/// </summary>
	public RectTransform tutorialOrderListRectTransform
	{
		get
		{
			if (null == order_list_menu_ui)
			{
				return null;
			}
			return order_list_menu_ui.GetRectListTopButton();
		}
	}

	private void Awake()
	{
		SetParent("UIManager");
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Example: with timer at 0.2 and frames of 0.016 s, the timer is still 0.008 after 12 frames,
	/// so the action runs on the 13th frame and the timer is then zeroed.
	/// </summary>
	private void Update()
	{
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				if (timer_action != null)
				{
					timer_action();
				}
				timer = 0f;
			}
		}
	}

	public bool isTutorial
	{
		get
		{
			return open_mode == OpenMode.Tutorial;
		}
	}

	/// <summary>
	/// The screen is faded out instantly and camera rendering is switched off before loading, so
	/// nothing shows until a later FadeIn. The steps run in order: prefab load, then full-screen
	/// window creation, then init_menu.
	/// </summary>
	public void Open(Action _finish_callback = null)
	{
		open_mode = OpenMode.Normal;
		if (OrderCommon.isOrderTutorial)
		{
			open_mode = OpenMode.Tutorial;
		}
		finish_callback = _finish_callback;
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut(0f);
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(false);
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>("Prefabs/OrderMenu/OrderReceive", 0, delegate(ResourceHolder _load_object, int _kickback_id)
		{
			resource_holder_manager.Add(_load_object);
			GameObject original = ResourceHolder.GetResource<GameObject>(_load_object);
			root_gameobject = UnityEngine.Object.Instantiate(original);
			root_gameobject.name = "OrdeReceiveMenu";
			SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.OrderReceiveMenu, root_gameobject);
			root_gameobject.GetComponent<RectTransform>().anchoredPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);
			root_gameobject.transform.localScale = new Vector2(UIManager.RelativeUIScale, UIManager.RelativeUIScale);
			SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
			// Matched by UnregisterCameraSuppression in finalize on the same RectTransform.
			if (null != SingletonMonoBehaviour<GameManager>.Instance.playerCamera)
			{
				SingletonMonoBehaviour<GameManager>.Instance.playerCamera.RegisterCameraSuppression(root_gameobject.GetComponent<RectTransform>(), CameraSuppressionType.Both);
			}
			full_screen_window = new CommonFullScreenWindow();
			full_screen_window.CreateObjectAndInstantiateReq(delegate
			{
				init_menu();
			}, 0);
		});
	}

	/// <summary>
	/// The prefab must contain these child paths; the difficulty list sits under OrderList/Select.
	/// Every panel is hidden before the server reply picks which one to show.
	/// </summary>
	private void init_menu()
	{
		category_menu_ui = root_gameobject.transform.Find("OrderCategory").gameObject.GetComponent<OrderReceiveCategoryMenuUI>();
		category_menu_ui.Initialize(this);
		order_list_menu_ui = root_gameobject.transform.Find("OrderList").gameObject.GetComponent<OrderList>();
		order_list_menu_ui.Initialize(this);
		order_difficulty_list_menu_ui = root_gameobject.transform.Find("OrderList/Select").gameObject.GetComponent<OrderDifficultyList>();
		order_difficulty_list_menu_ui.Initialize(this);
		order_info_window_ui = root_gameobject.transform.Find("OrderInfoWindow").gameObject.GetComponent<OrderInfoWindow>();
		order_info_window_ui.Initialize();
		order_team_edit_ui = root_gameobject.transform.Find("OrderTeamEdit").gameObject.GetComponent<OrderTeamEdit>();
		order_team_edit_ui.Initialize(this);
		quick_matching_select_ui = root_gameobject.transform.Find("QuickMatchingSelect").gameObject.GetComponent<QuickMatchingSelect>();
		quick_matching_select_ui.Initialize(this);
		menu_reset();
		SingletonDeletable<OrderCommManager>.Instance.OrderReceiveInfoRequest(delegate(OrderRes _res_packet)
		{
			if (_res_packet == null)
			{
				init_menu_error();
			}
			else
			{
				OrderReceiveInfoRes orderReceiveInfoRes = _res_packet.CreateOrderPacket<OrderReceiveInfoRes>();
				if (orderReceiveInfoRes == null)
				{
					init_menu_error();
				}
				else if (orderReceiveInfoRes.OrderId == 0)
				{
					init_menu_order_receive();
				}
				else
				{
					init_menu_team_edit(orderReceiveInfoRes.OrderId);
				}
			}
		});
	}

	/// <summary>
	/// No FadeOut is needed here because Open already faded out instantly; after FADE_TIME the menu
	/// closes and the screen fades back in.
	/// </summary>
	private void init_menu_error()
	{
		set_timer_action(FADE_TIME, delegate
		{
			Close();
			SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
		});
	}

	private void init_menu_order_receive()
	{
		OrderCommon.GetOrderListData(delegate(OrderListData[] _a_order_list_data)
		{
			if (_a_order_list_data != null)
			{
				// A null result is treated as an empty list, which later shows the no-delivery
				// message.
				order_list_data_list = new List<OrderListData>(_a_order_list_data);
			}
			else
			{
				order_list_data_list = new List<OrderListData>();
			}
			// The category menu is filled and shown only after every banner has finished loading.
			StartCoroutine(banner_loading(delegate
			{
				category_menu_ui.SetDataList(order_list_data_list);
				menu_start_order_receive(true);
			}));
		}, isTutorial);
	}

	private void init_menu_team_edit(int _order_id)
	{
		Color titleColor = color_title_deposit;
		full_screen_window.SetTitleText(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveTitleTeam), titleColor);
		order_team_edit_ui.Show(_order_id);
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
		full_screen_window.SetParentAndSiblingIndex(root_gameobject.transform, 0);
		full_screen_window.SetExitButtonResponse(on_close);
		isShow = true;
	}

	/// <summary>
	/// Starts one banner load per entry, passing its index, and waits until that many completions
	/// have been counted. It then waits for the category banners and finally calls the callback.
	/// With an empty list the first wait ends at once.
	/// </summary>
	private IEnumerator banner_loading(Action _finish_callback)
	{
		int _load_finish_count = 0;
		for (int i = 0; i < order_list_data_list.Count; i++)
		{
			order_list_data_list[i].LoadBanner(i, delegate
			{
				_load_finish_count++;
			});
		}
		while (_load_finish_count < order_list_data_list.Count)
		{
			yield return null;
		}
		bool _finish = false;
		category_menu_ui.LoadBanner(delegate
		{
			_finish = true;
		});
		while (!_finish)
		{
			yield return null;
		}
		_finish_callback();
	}

	private void menu_reset()
	{
		category_menu_ui.Reset();
		order_list_menu_ui.Reset();
		order_difficulty_list_menu_ui.Reset();
		order_info_window_ui.Reset();
		order_team_edit_ui.Reset();
		quick_matching_select_ui.Reset();
	}

	/// <summary>
	/// The checks run in this order, and only the first that matches applies: tutorial, guest,
	/// empty list, full garage. A guest with an empty list, for example, sees only the guest
	/// message. Each message's callback fades out and closes after FADE_TIME.
	/// </summary>
	private void menu_start_order_receive(bool _init)
	{
		Color titleColor = color_title_deposit;
		full_screen_window.SetTitleText(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveTitleSelect), titleColor);
		category_menu_ui.Show(isTutorial);
		SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
		full_screen_window.SetParentAndSiblingIndex(root_gameobject.transform, 0);
		full_screen_window.SetExitButtonResponse(on_close);
		isShow = true;
		if (isTutorial)
		{
			// In tutorial mode the exit button is disabled and hidden, so the menu cannot be left
			// from here.
			full_screen_window.SetExitButtonEnable(false);
			full_screen_window.SetExitButtonDeactive();
		}
		else if (SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition() == PartyManager.Position.Guest)
		{
			OrderMessageBox.ShowCommon(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxGuestReceive), delegate
			{
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut();
				set_timer_action(FADE_TIME, delegate
				{
					Close();
					SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
				});
			});
		}
		else if (order_list_data_list.Count == 0)
		{
			OrderMessageBox.ShowCommon(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxDeliveryNot), delegate
			{
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut();
				set_timer_action(FADE_TIME, delegate
				{
					Close();
					SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
				});
			});
		}
		else if (SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(GameParameter.InventoryType.Garage))
		{
			OrderMessageBox.ShowCommon(Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.MessageBoxMaxInventory), delegate
			{
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut();
				set_timer_action(FADE_TIME, delegate
				{
					Close();
					SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
				});
			});
		}
	}

	private void on_close()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
		Close();
	}

	public void Close()
	{
		finalize();
	}

	/// <summary>
	/// On the scene-initialise path the camera is not re-enabled, suppression is not removed and
	/// finish_callback is not invoked. Other cleanup still runs, and DeleteInstance comes last.
	/// </summary>
	private void finalize(bool _scene_initalize = false)
	{
		if (!_scene_initalize)
		{
			SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(true);
			if (null != SingletonMonoBehaviour<GameManager>.Instance.playerCamera)
			{
				SingletonMonoBehaviour<GameManager>.Instance.playerCamera.UnregisterCameraSuppression(root_gameobject.GetComponent<RectTransform>(), CameraSuppressionType.Both);
			}
		}
		foreach (OrderListData order_list_data in order_list_data_list)
		{
			order_list_data.Release();
		}
		if (null != root_gameobject)
		{
			UnityEngine.Object.Destroy(root_gameobject);
		}
		resource_holder_manager.Release();
		isShow = false;
		if (!_scene_initalize)
		{
			if (finish_callback != null)
			{
				finish_callback();
			}
		}
		DeleteInstance();
	}

	public void OnTouchCategoryItem(int _item_index)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		category_menu_ui.SetEnterItem(_item_index);
		// Category ids are 1-based, so item index 0 selects orders whose OrderCategory is 1.
		select_category_id = _item_index + 1;
		List<OrderListData> list = order_list_data_list.FindAll((OrderListData _find) => _find.OrderMasterData.OrderCategory == select_category_id);
		order_list_menu_ui.Show(list.ToArray(), isTutorial);
	}

	public void CategoryOnEscape()
	{
		on_close();
	}

	public void OrderList_OnSelect(OrderListData _data, Image _image)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		// A non-null entry opens the difficulty list for all orders in the same category and
		// sub-category group, and the order list buttons are disabled meanwhile. A null entry
		// returns to the category screen.
		if (_data != null)
		{
			List<OrderListData> list = order_list_data_list.FindAll((OrderListData _find) => _find.OrderMasterData.OrderCategory == select_category_id && _find.OrderSubCategoryGroupId == _data.OrderSubCategoryGroupId);
			order_list_menu_ui.SetNonButton();
			order_difficulty_list_menu_ui.Show(list.ToArray(), _image, isTutorial);
		}
		else
		{
			menu_reset();
			menu_start_order_receive(false);
		}
	}

	public void OrderDifficultyList_OnSelect(OrderListData _data)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		if (_data != null)
		{
			// Detaching the panel callback blocks further selection while the receive request is
			// pending. The exit button is disabled for the same reason.
			order_difficulty_list_menu_ui.SetCallBack(null);
			OrderCommon.OrderRecieve(_data.OrderId, delegate(bool _is_success)
			{
				if (_is_success)
				{
					// In tutorial mode the screen is faded out instantly before closing, and
					// tutorial step 07 then begins; otherwise an approval announcement plays with
					// the order name.
					if (isTutorial)
					{
						SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut(0f);
						Close();
						SingletonMonoBehaviour<TutorialManager>.Instance.BeginTutorial(TUTORIAL_ID.TutorialId_07);
					}
					else
					{
						Close();
						string orderNameText = OrderCommon.GetOrderNameText(_data.OrderMasterData);
						OrderApprovedAnnounceUI.Play(orderNameText, delegate
						{
						});
					}
				}
				else
				{
					Close();
				}
			}, (open_mode != OpenMode.Tutorial) ? false : true);
			full_screen_window.SetExitButtonEnable(false);
			order_difficulty_list_menu_ui.SetCallBack(null);
		}
		else
		{
			// A null selection hides the difficulty list and re-enables the order list buttons.
			order_difficulty_list_menu_ui.Hide();
			order_list_menu_ui.SetButton();
		}
	}

	public void OrderDifficultyList_OnBaner(OrderListData[] _a_order_list_data)
	{
		// The difficulty list callback is detached while the info window is open and restored when
		// it closes.
		order_difficulty_list_menu_ui.SetCallBack(null);
		order_info_window_ui.Show(_a_order_list_data, delegate
		{
			order_difficulty_list_menu_ui.SetCallBack(this);
		});
	}

	public void QuickMatchingSelect_OnTouchQuickMatching()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	public void QuickMatchingSelect_OnTouchParty()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	public void QuickMatchingSelect_OnTouchCancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
	}

	/// <summary>
	/// The exit button stays disabled during the cancel request. The first callback closes the
	/// menu; the second re-enables the exit button.
	/// </summary>
	public void OrderTeamEdit_OnTouchOrderCancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		full_screen_window.SetExitButtonEnable(false);
		OrderCommon.UiOrderCancel(delegate
		{
			Close();
		}, delegate
		{
			full_screen_window.SetExitButtonEnable(true);
		});
	}

	public void OrderTeamEdit_OnTouchClose()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
		Close();
	}

	/// <summary>
	/// Does nothing unless the menu is showing. Otherwise it tears down without restoring the
	/// camera or firing the finish callback.
	/// </summary>
	public void SceneInitalize()
	{
		if (!isShow)
		{
			return;
		}
		finalize(true);
	}

	/// <summary>
	/// Replaces any pending action and its remaining time.
	/// </summary>
	private void set_timer_action(float _time, Action _action)
	{
		timer = _time;
		timer_action = _action;
	}
}
