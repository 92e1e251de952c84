/*
 * Shows the top-level order list. Show drops orders whose OrderSubCategoryGroupId has already been
 * seen, hands the rest to OrderListSelector, sets the title, registers with WindowFocusManager and
 * slides the panel in from the right. A content tap arrives through OnSelectContentEvent and is
 * forwarded with its image to the IOrderListNotifier from Initialize, while the close button and
 * escape send (null, null). SetButton and SetNonButton attach and detach the close handler and the
 * selector's notifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrderList
	: MonoBehaviour
	, IOrderListSelectorNotifier
	, IWindow
{
	[SerializeField]
	private UnityEngine.UI.Text title_text = null;
	[SerializeField]
	private CommonButton close_button = null;
	[SerializeField]
	private OrderListSelector order_list_selector = null;
	
	private IOrderListNotifier menu_user = null;

	/// <summary>
	/// Duration in seconds of the slide-in run by set_position_move.
	/// </summary>
	private const float ANIMATION_TIME = 0.14f;
	private UIAnimationController ctr_anim;
	private ParamUIAnimation param_anim = new ParamUIAnimation();

	private void Awake()
	{
		// SetActive(true) in Show triggers Awake the first time, so ctr_anim is set before
		// set_position_move uses it.
		this.ctr_anim = GameObjectExtention.GetComponentWithAdd<UIAnimationController>(this.gameObject);
	}

	private void Start()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_menu_user"></param>
	public void Initialize(IOrderListNotifier _menu_user)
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
	
	/// <summary>
	/// ボタンによるイベント設定.
	/// </summary>
	public void SetButton()
	{
		if (null != this.close_button)
		{
			this.close_button.SetResponse(this.on_return_button);
		}
		
		if (null != this.order_list_selector)
		{
			this.order_list_selector.RegisterNotifier(this);
		}
	}
	/// <summary>
	/// Clears the close button's response and passes null to the selector's RegisterNotifier;
	/// SetButton restores both.
	/// </summary>
	public void SetNonButton()
	{
		if (null != this.close_button)
		{
			this.close_button.SetNonResponse();
		}
		
		if (null != this.order_list_selector)
		{
			this.order_list_selector.RegisterNotifier(null);
		}
	}
	
	/// <summary>
	/// 表示.
	/// </summary>
	/// <param name="_a_order_list_data"></param>
	/// <param name="_is_tutorial"></param>
	public void Show(OrderListData[] _a_order_list_data, bool _is_tutorial = false)
	{
		this.gameObject.SetActive(true);

		this.SetButton();

		OrderListData[] adjust_order_list = _a_order_list_data;

		adjust_order_list = this.adjust_order_list(adjust_order_list);
		
		this.order_list_selector.ShowOrderList(adjust_order_list);

		this.title_text.text = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(WordsAndText.OrderMenuID.ReceiveListTitle);

		IsEnableControll = true;
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);

		// The tutorial state is read from OrderReceiveMenuManager. The close button is disabled
		// after SetButton has set its handler, so that call does not re-enable it.
		if (SingletonDeletableMonoBehaviour<OrderReceiveMenuManager>.Instance.isTutorial)
		{
			this.close_button.SetDeactive();
		}

		// The current local position is where the panel comes to rest, and the start is one screen
		// width to the right. With (0, 50) and a 1280-pixel screen, for example, the slide starts
		// at (1280, 50).
		Vector2 goal_pos = this.gameObject.GetComponent<RectTransform>().localPosition;
		Vector2 start_pos = new Vector2(goal_pos.x + Screen.width, goal_pos.y);
		this.set_position_move(start_pos, goal_pos);
	}

	/// <summary>
	/// Keeps the first order of each OrderSubCategoryGroupId in input order, so groups A, B, A, C
	/// give A, B, C with the first A.
	/// </summary>
	public OrderListData[] adjust_order_list(OrderListData[] _a_data)
	{
		List<OrderListData> list_order = new List<OrderListData>();
		foreach (var _data in _a_data)
		{
			if (null == list_order.Find((_order) => { return _order.OrderSubCategoryGroupId == _data.OrderSubCategoryGroupId; }))
			{
				list_order.Add(_data);
			}
		}
		return list_order.ToArray();
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive(false);
		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	private void on_return_button()
	{
		if (null != this.menu_user)
		{
			this.menu_user.OrderList_OnSelect(null, null);
		}
	}
	
	public void OnSelectContentEvent(OrderListData _data)
	{
		if (null != this.menu_user)
		{
			// Passes the order's own image along with the order.
			this.menu_user.OrderList_OnSelect(_data, _data.image);
		}
		// Advances an open explanation whether or not a listener is set.
		if (SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen())
		{
			SingletonMonoBehaviour<UIExplanationManager>.Instance.Trigger();
		}
	}
	
	public void OnDestroy()
	{
		if (SingletonMonoBehaviour<UIExplanationManager>.Instance.IsOpen())
		{
			SingletonMonoBehaviour<UIExplanationManager>.Instance.Close();
		}
		IsEnableControll = false;
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	private void set_position_move(Vector2 _start_pos, Vector2 _goal_pos)
    {
		this.param_anim.SetTranslateAnimation(_start_pos, _goal_pos, InterpolationType.EASE_INOUT);
		this.param_anim.SetAnimationTime(ANIMATION_TIME);

		this.ctr_anim.RunAnimation(this.param_anim);
	}

    /// <summary>
    /// Returns the RectTransform of the first content's button, or null when the selector has no
    /// contents.
    /// </summary>
    public RectTransform GetRectListTopButton()
    {
		if (null == this.order_list_selector.orderListContent
			|| 0 == this.order_list_selector.orderListContent.Count)
		{
			return null;
		}
		CommonButton common_button = this.order_list_selector.orderListContent[0].contentButton;
		return common_button.GetComponent<RectTransform>();
	}

	public bool IsEnableControll { get; private set; }

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.OrderReceiveOrderList;
		}
	}

	public void OnEscape()
	{
		this.on_return_button();
	}
}
