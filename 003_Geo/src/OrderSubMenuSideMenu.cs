/*
 * Drives a three-item side menu on an order sub-menu: it labels the buttons, keeps a blinking
 * selection frame on the chosen button and reports each choice to a parent object. Initialize must
 * run before Show, because Show's selection path calls back into the parent stored there, and the
 * frame's blink is started there. Show resets the radio group, locks items whose data is
 * unavailable, and then selects Info. Every selection, whether initial or clicked, goes through
 * button_select, which first moves the frame and then notifies the parent. Reset and Hide only
 * toggle the GameObject's active state.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;


/// <summary>
/// 注文サブメニューのサイドメニュークラスです.
/// </summary>
public class OrderSubMenuSideMenu : MonoBehaviour
{
	//=========================================================================
	//==========		共有データ(定数・変数).
	//=========================================================================
	/// <summary>
	/// サブメニューのサイドメニュー.
	/// </summary>
	public enum SideMenu
	{
		/// <summary>
		/// Member order matters: the values 0 to 2 index a_button and a_button_text, and they match
		/// the suffixes of the radio keys "SideMenu_0" to "SideMenu_2".
		/// </summary>
		Info,		// ゲーム情報.
		QuickMatching,	// クイックマッチング.
		History,		// 受注履歴.
	}



	//=========================================================================
	//==========		定数・変数.
	//=========================================================================
	/// <summary>アニメーション.時間.</summary>
	private const float ANIMATION_TIME = 0.8f;

	/// <summary>
	/// Show does nothing at all while this is unassigned: no deselecting, no locking and no initial
	/// selection.
	/// </summary>
	[SerializeField]
	private RadioCommonButton radio_button;	// ラジオボタン.

	/// <summary>
	/// Needs at least three entries in SideMenu order, since effect_select indexes this array by
	/// the enum value.
	/// </summary>
	[SerializeField]
	private CommonButton[] a_button;			// サイドメニュー.

	/// <summary>
	/// Filled by index in Initialize, so it also needs at least three entries in SideMenu order.
	/// </summary>
	[SerializeField]
	private Text[] a_button_text;			// サイドメニューテキスト.

	/// <summary>
	/// The blinking frame; it is re-parented under whichever button is selected.
	/// </summary>
	[SerializeField]
	private Image select_image;				// 選択枠.


	/// <summary>親のデリゲート.</summary>
	private IOrderSubMenuSideMenuUser user;


	/// <summary>アニメーション用スケール1.</summary>
	readonly Vector2 animation_scale_1 = new Vector2(1.1f, 1.1f);
	/// <summary>アニメーション用スケール2.</summary>
	readonly Vector2 animation_scale_2 = new Vector2(0.7f, 0.7f);
	/// <summary>アニメーション用カラー1.</summary>
	readonly Color animation_color_1 = Color.white;
	/// <summary>アニメーション用カラー2.</summary>
	readonly Color animation_color_2 = Color.yellow;
	/// <summary>エフェクト座標.</summary>
	readonly Vector2 effect_position = new Vector2(-200f, 0f);



	//=========================================================================
	//==========		プロダクト.初期化.
	//=========================================================================
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_user">User.</param>
	public void Initialize(IOrderSubMenuSideMenuUser _user)
	{
		// デリゲート.
		user = _user;

		// テキスト設定.
		a_button_text[(int)SideMenu.Info].text         = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(OrderMenuID.SubMenuSideMenuInfo);			// ゲーム情報
		// Each text is fetched from the text data manager, so the labels follow its current data
		// rather than being fixed in the scene.
		a_button_text[(int)SideMenu.QuickMatching].text= Singleton<TextDataManager>.Instance.GetOrderMenuTextData(OrderMenuID.SubMenuSideMenuQuickMatching);	// クイックマッチング
		a_button_text[(int)SideMenu.History].text      = Singleton<TextDataManager>.Instance.GetOrderMenuTextData(OrderMenuID.SubMenuSideMenuOrderHistory);	// 受注履歴.

		// 点滅アニメーション開始.
		SimpleBlinkUIAnimation sb = select_image.gameObject.GetComponentWithAdd<SimpleBlinkUIAnimation>();
		// Pulses the frame between scales 1.1 and 0.7 and colours white and yellow, using the
		// 0.8-second timing.
		sb.StartBlink(animation_scale_1 ,animation_scale_2 ,animation_color_1 ,animation_color_2 ,ANIMATION_TIME);
	}



	//=========================================================================
	//==========		プロダクト.復帰.
	//=========================================================================
	/// <summary>
	/// リセット.
	/// </summary>
	public void Reset()
	{
		// アクティブにする.
		gameObject.SetActive(true);
	}



	//=========================================================================
	//==========		プロダクト.表示.
	//=========================================================================
	/// <summary>
	/// 表示.
	/// </summary>
	/// <param name="_history_ui">history用のデータ.</param>
	public void Show(OrderSubMenuHistory _history_ui)
	{
		// The order of steps below is deliberate: all items are deselected first, locks are
		// applied, and a single explicit selection is made last.
		if(null != radio_button)
		{
			// すべて非選択にします.
			radio_button.DeselectImmediateAll();

			// 注文を受けていない、または履歴データが無いなら.
			if(OrderSubMenuHistory.isOrderRreceive == false || _history_ui.isEnableOrderHistoryData == false)
			{
				// 受注履歴：は押せない.
				radio_button.SetDeactive("SideMenu_2");
			}

			// ボタンの応答処理を登録します.
			radio_button.SetResponce((_str) =>
			{
				// 決定音を鳴らす.
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				// The click sound plays before the switch, so it sounds for any key, even one that
				// matches no case.
				switch(_str)
				{
					// Each key's suffix equals the numeric value of its SideMenu member.
					case "SideMenu_0": button_select(SideMenu.Info); break;
					case "SideMenu_1": button_select(SideMenu.QuickMatching); break;
					case "SideMenu_2": button_select(SideMenu.History); break;
				}
			});

			// クイックマッチング.
			if(OrderSubMenuQuickMatching.isQuickMatching == false)
			{
				// クイックマッチング：は押せない.
				radio_button.SetDeactive("SideMenu_1");
			}

			// 初期選択状態.
			radio_button.SelectImmediate("SideMenu_0");
			// This is called directly, so the frame moves to Info and the parent hears of the
			// initial choice without any click.
			button_select(SideMenu.Info);
		}
	}



	//=========================================================================
	//==========		プロダクト.非表示.
	//=========================================================================
	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		// 非アクティブにする.
		gameObject.SetActive(false);
	}



	//=========================================================================
	//==========		ローカル.エフェクトを選択した項目に移動させます.
	//=========================================================================
	/// <summary>
	/// エフェクトを選択した項目に移動させます.
	/// </summary>
	/// <param name="_side_menu">Side menu.</param>
	void effect_select(SideMenu _side_menu)
	{
		// 指定したボタンの子供に.
		select_image.transform.SetParent(a_button[(int)_side_menu].transform);

		// アニメーションの邪魔になるので.
		// 座標をセットしなおす.
		RectTransform rect = select_image.gameObject.GetComponent<RectTransform>();
		// SetParent keeps the world position by default, so the offset is set again here to place
		// the frame 200 units left of the new parent's anchor, for example (-200, 0).
		rect.anchoredPosition = effect_position;
	}



	//=========================================================================
	//==========		ローカル.選択したらサイドメニュー.
	//=========================================================================
	/// <summary>
	/// 選択したらサイドメニュー.
	/// </summary>
	/// <param name="_side_menu">Side menu.</param>
	void button_select(SideMenu _side_menu)
	{
		// エフェクトを選択した項目まで移動.
		effect_select(_side_menu);

		// nullチェック.
		if(user != null)
		{
			// 親にコールバックを返す.
			user.SideMenu_Select(_side_menu);
		}
	}
}
