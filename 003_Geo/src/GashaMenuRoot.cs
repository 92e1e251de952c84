using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds the draw screen's UI parts: tap blocker, result detail, result list and skip button.
/// </summary>
public class GashaMenuRoot : MonoBehaviour
{
	[SerializeField]
	private GashaScreenCollision gasha_screen_collision = null;	// 画面遮断
	
	[SerializeField]
	private GashaResultDetail gasha_result_detail = null;	// ガシャ結果詳細

	[SerializeField]
	private CommonButton skip_button = null;	// ボタン

	[SerializeField]
	private Text text_skip_button = null;	// テキスト

	[SerializeField]
	private GashaResultList gasha_result_list = null;

	private System.Action callback_skip_button = null;

	//--------------------------------------------------

	void Awake()
	{
		// 結果詳細 初期状態
		gasha_result_detail.gameObject.SetActive( false);
		gasha_result_list.gameObject.SetActive( false);
	}

	// Use this for initialization
	void Start()
	{
		// スキップボタン
		skip_button.SetResponse( on_tap_skip_button);

		// スーパーレア以上が出た時のエフェクトとの描画優先度に注意！
		{
			Vector3 screen_right_top = UIManager.AnchorPosition( AnchorHoriz.Right, AnchorVert.Top);
			RectTransform skip_button_rect_transform = skip_button.GetComponent<RectTransform>();
			// Puts the button's centre half its size plus a 10-unit margin in from the top-right
			// anchor, so the whole button sits 10 units inside that corner.
			skip_button_rect_transform.anchoredPosition
				= new Vector3( screen_right_top.x - skip_button_rect_transform.sizeDelta.x / 2f - 10f,
				               screen_right_top.y - skip_button_rect_transform.sizeDelta.y / 2f - 10f,
				               screen_right_top.z);
		}
	}
	
	// Update is called once per frame
	void Update()
	{	
	}

	//--------------------------------------------------

	/// <summary>
	/// 画面遮断 コールバック　設定
	/// </summary>
	public void SetOnPushScreenCollision( System.Action _action)
	{
		gasha_screen_collision.SetOnPushScreenCollision( _action);
	}

	/// <summary>
	/// 画面遮断 状態
	/// </summary>
	public void SetActiveScreenCollision( bool _is_active)
	{
		gasha_screen_collision.gameObject.SetActive( _is_active);
	}

	/// <summary>
	/// 結果詳細 状態
	/// </summary>
	public void SetActiveResultDetail( bool _is_active)
	{
		gasha_result_detail.gameObject.SetActive( _is_active);
	}

	/// <summary>
	/// 結果一覧 状態
	/// </summary>
	public void SetActiveResultList( bool _is_active)
	{
		gasha_result_list.gameObject.SetActive( _is_active);
	}

	public void SetGashaResultListItem( int[] _item_master_ids)
	{
		// The list is initialised first so item data from an earlier draw is replaced, not added
		// to.
		gasha_result_list.Init();
		gasha_result_list.SetItemData( _item_master_ids);
	}

	public void SetCallbackGashaResultListButtonClose( System.Action _callback)
	{
		gasha_result_list.SetCallbackOnTapCommonButtonClose( _callback);
	}

	/// <summary>
	/// スキップボタン テキスト　設定
	/// </summary>
	public void SetTextSkipButton()
	{
		// The label always gets the current localized Skip string, replacing any text set in the
		// prefab or by an earlier draw.
		string skip_text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Skip);
		if( text_skip_button.text != skip_text)
		{
			text_skip_button.text
				= skip_text;
		}
	}

	/// <summary>
	/// スキップボタン　コールバック　設定
	/// </summary>
	public void SetCallbackSkipButton( System.Action _callback_skip_button)
	{
		callback_skip_button = _callback_skip_button;
	}

	/// <summary>
	/// スキップボタン 状態
	/// </summary>
	public void SetActiveSkipButton( bool _is_active)
	{
		skip_button.gameObject.SetActive( _is_active);
	}


	/// <summary>
	/// スキップボタン 色 初期化
	/// </summary>
	public void InitSkipButtonScale()
	{
		skip_button.SetDestinationColor();
	}
	
	void on_tap_skip_button()
	{
		// コールバック
		if( callback_skip_button != null)
		{
			callback_skip_button();
		}
		
		// The response is registered again after each tap so the button keeps working for later
		// taps.
		skip_button.SetResponse( on_tap_skip_button);
	}


}
