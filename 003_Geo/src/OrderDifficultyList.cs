/*
 * Shows the difficulty list for one group of orders. Show copies the given orders, sorts them by
 * ascending DifficultyLevel and hands them to the OrderDifficultySelector. It also fills the
 * banner sprite, belt and close-time text from that list and registers the window with
 * WindowFocusManager. Choices arrive through OnSelectContentEvent from the selector and through
 * the banner and return buttons, and each is forwarded to the IOrderDifficultyListNotifier set by
 * Initialize or SetCallBack. Hide, Reset and OnDestroy clear IsEnableControll and close the focus
 * window, while Update drives a looping fade of the banner filter's alpha every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OrderDifficultyList
	: MonoBehaviour
	, IOrderDifficulySelectorNotifier
	, IWindow
{
	[SerializeField]
	private CommonButton return_button = null;
	[SerializeField]
	private CommonButton baner_button = null;
	[SerializeField]
	private Image baner_image = null;
	[SerializeField]
	private Text close_time_text = null;
	[SerializeField]
	private OrderDifficultySelector order_difficulty_selector = null;
	[SerializeField]
	private Image banner_filter = null;
	[SerializeField]
	private float INTERVAL_TIME_SECOND = 0f;
	[SerializeField]
	private float FADE_TIME_SECOND = 0f;
	[SerializeField]
	private float ALPHA_MAX = 0f;
	[SerializeField]
	private GameObject banner_belt = null;
	[SerializeField]
	private Text banner_info_navi_text = null;

	/// <summary>
	/// Receiver of banner, select and return events; nothing is forwarded while it is null.
	/// </summary>
	private IOrderDifficultyListNotifier menu_user = null;
	/// <summary>
	/// Sorted copy made by Show. The banner button sends it as an array, and index 0, the lowest
	/// difficulty, supplies the belt state and close time.
	/// </summary>
	private List<OrderListData> order_list_data_list = null;
	/// <summary>
	/// Total time accumulated by Update; taking it modulo INTERVAL_TIME_SECOND gives the position
	/// inside the current fade cycle.
	/// </summary>
	private float banner_filter_timer = 0f;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_menu_user"></param>
	public void Initialize(IOrderDifficultyListNotifier _menu_user)
	{
		this.menu_user = _menu_user;
	}

	public void SetCallBack(IOrderDifficultyListNotifier _menu_user)
	{
		this.menu_user = _menu_user;
	}

	/// <summary>
	/// 状態を戻す.
	/// </summary>
	public void Reset()
	{
		this.Hide();
	}

	public void Update()
	{
		this.banner_filter_timer += Time.deltaTime;
		this.update_banner_filter_fade(this.banner_filter_timer % this.INTERVAL_TIME_SECOND, this.INTERVAL_TIME_SECOND);
	}

	/// <summary>
	/// Maps a time inside one cycle to the filter alpha. The alpha falls from 1 to 0 over the first
	/// FADE_TIME_SECOND, stays 0 in the middle, rises back to 1 over the last FADE_TIME_SECOND, and
	/// is then scaled by ALPHA_MAX. With a 4 s cycle and a 1 s fade, 0.5 s gives 0.5, 2 s gives 0,
	/// and 3.5 s gives (3.5 - 3) / 1 = 0.5.
	/// </summary>
	void update_banner_filter_fade(float _timer, float _fade_loop_time)
	{
		float alpha = 0f;
		if (_timer < this.FADE_TIME_SECOND)
		{
			alpha = 1f - (_timer / this.FADE_TIME_SECOND);
		}
		else if (_timer > (_fade_loop_time - this.FADE_TIME_SECOND))
		{
			float temp = _timer - (_fade_loop_time - this.FADE_TIME_SECOND);
			alpha = temp / this.FADE_TIME_SECOND;
		}
		// Only alpha changes; the filter's RGB is kept.
		this.banner_filter.color = new Color(this.banner_filter.color.r, this.banner_filter.color.g, this.banner_filter.color.b, alpha * this.ALPHA_MAX);
	}

	/// <summary>
	/// ボタンによるイベント設定.
	/// </summary>
	public void SetButton()
	{
		// Show calls this every time, so the selector's notifier is registered again on each
		// display.
		if (null != this.baner_button)
		{
			this.baner_button.SetResponse(this.on_baner_button);
		}

		if (null != this.return_button)
		{
			this.return_button.SetResponse(this.on_return_button);
		}
		
		if (null != this.order_difficulty_selector)
		{
			this.order_difficulty_selector.RegisterNotifier(this);
		}
	}

	/// <summary>
	/// 表示.
	/// </summary>
	/// <param name="_a_order_list_data"></param>
	/// <param name="_image"></param>
	/// <param name="_is_tutorial"></param>
	public void Show(OrderListData[] _a_order_list_data, Image _image, bool _is_tutorial)
	{
		if (null != _image)
		{
			// Only the sprite of the passed image is copied and the tint is reset to opaque white;
			// with a null _image the previous banner stays.
			this.baner_image.sprite = _image.sprite;
			this.baner_image.color = new Color(1f, 1f, 1f);
		}
		this.gameObject.SetActive(true);
		this.SetButton();

		this.order_list_data_list = new List<OrderListData>(_a_order_list_data);
		// Ascending DifficultyLevel, so levels 3, 1, 2 become 1, 2, 3. Equal levels compare as 0,
		// and List.Sort does not keep their input order.
		this.order_list_data_list.Sort((OrderListData a, OrderListData b) =>
		{
			return a.OrderMasterData.DifficultyLevel - b.OrderMasterData.DifficultyLevel;
		});


		this.order_difficulty_selector.ShowOrderList(this.order_list_data_list.ToArray());

		// The belt is shown only when there is at least one order and the first, lowest-difficulty
		// order has nonLimit false; an empty list hides it.
		bool banner_belt_enabled = false;
		if (this.order_list_data_list.Count > 0
			&& !this.order_list_data_list[0].nonLimit)
		{
			banner_belt_enabled = true;
		}
		if (null != this.banner_belt)
		{
			this.banner_belt.SetActive(banner_belt_enabled);
		}

		if (	null != this.close_time_text
			&&	this.order_list_data_list.Count > 0)
		{
			// The close time comes from the first order; with an empty list the text keeps its
			// previous value.
			this.close_time_text.text = this.order_list_data_list[0].closeTimeText;
		}

		if (null != this.banner_info_navi_text)
		{
			this.banner_info_navi_text.text =
				Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveReceiveBannerInfoNavi);
		}

		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);

		// Both buttons are disabled after SetButton has given them handlers, so that call does not
		// undo the disabling.
		if (_is_tutorial)
		{
			this.return_button.SetDeactive();
			this.baner_button.SetDeactive();
		}
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive(false);
		this.IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	private void on_baner_button()
	{
		if (null != this.menu_user)
		{
			// Sends the whole sorted list as a new array, then registers the same handler on the
			// button again.
			this.menu_user.OrderDifficultyList_OnBaner(this.order_list_data_list.ToArray());
		}
		this.baner_button.SetResponse(this.on_baner_button);
	}
	
	private void on_return_button()
	{
		if (null != this.menu_user)
		{
			// A null selection tells the listener to go back.
			this.menu_user.OrderDifficultyList_OnSelect(null);
		}
	}
	
	public void OnSelectContentEvent(OrderListData _data)
	{
		if (null != this.menu_user)
		{
			this.menu_user.OrderDifficultyList_OnSelect(_data);

			// An open explanation panel is advanced only when a listener was notified.
			if (SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen())
			{
				SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
			}
		}
	}

	public void OnDestroy()
	{
		// Closes any open explanation and removes this window from WindowFocusManager, as Hide
		// does.
		if (SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen())
		{
			SingletonMonoBehaviour<UIExplanationManager>.Instance.Close();
		}

		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	public bool IsEnableControll { get; private set; }

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.OrderReceiveDifficultyList;
		}
	}

	/// <summary>
	/// Escape acts like the return button.
	/// </summary>
	public void OnEscape()
	{
		on_return_button();
	}
}
