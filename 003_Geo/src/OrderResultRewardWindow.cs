/*
 * Walks the player through a fixed sequence of result pages held in a_page, one visible at a time,
 * with page_count as the shared cursor. Initialize must run first: it fetches each page's
 * component, prepares the sell popup, hides every page and shows the current one. Each
 * OrderResultPage_NextPage call hides the current page, closes the popup, advances the cursor and
 * loads the new page's rewards into the popup, returning true once the pages run out.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// ご注文報酬画面
public class OrderResultRewardWindow : MonoBehaviour, IOrderResultPageUser
{
	// ページ
	private enum Page
	{
		/// <summary>
		/// These values double as indexes into a_page, so the inspector order of the page objects
		/// must match this enum.
		/// </summary>
		OrderReward = 0,	// ご注文報酬
		AddReward,			// 追加報酬
		LinkLevel,			// 絆レベル
	};

	// ページオブジェクト
	[SerializeField]
	private GameObject[] a_page;

	// 売却ポップアップ
	[SerializeField]
	private GameObject sell_pop_window_gameobject;

	// ページカウント
	private int page_count = 0;

	// ご注文報酬
	private OrderResultOrderRewardPage order_reward_page;

	// 追加報酬
	private OrderResultAddRewardPage add_reward_page;

	// 絆レベル
	private OrderResultLinkLevelPage link_level_page;

	// 売却ポップアップ
	private OrderResultSellPopWindow sell_pop_window;

	// ユーザー
	private IOrderResultRewardWindowUser user;


	// 次のページに進めるか
	public bool IsCanNextPage()
	{
		return this.sell_pop_window.isCanNextPage;
	}
	
	// 初期化
	public void Initialize( IOrderResultRewardWindowUser _user )
	{
		this.user = _user;

		// 【ご注文報酬
		this.order_reward_page = this.a_page[ 0 ].GetComponent< OrderResultOrderRewardPage >();
		this.order_reward_page.SetDispParam();

		// 【追加報酬
		this.add_reward_page = this.a_page[ 1 ].GetComponent< OrderResultAddRewardPage >();
		this.add_reward_page.SetDispParam();

		// 【絆レベル
		this.link_level_page = this.a_page[ 2 ].GetComponent< OrderResultLinkLevelPage >();

		// 【売却ポップアップ
		this.sell_pop_window = this.sell_pop_window_gameobject.GetComponent< OrderResultSellPopWindow >();
		this.sell_pop_window.Initialize();

		// すべてのページを非表示にして配置する
		for ( int i = 0; i < this.a_page.Length; ++i )
		{
			// Hiding every page first leaves only the page at page_count active afterwards.
			this.disp_page( i, false );
		}

		// 表示すべきページにする
		this.disp_page( this.page_count, true );

		// 表示すべきページに売却ウィンドウをセットする
		this.set_sell_window( this.page_count );
	}
	
	// リセットする
	public void Reset()
	{
		this.Hide();
	}

	// 非表示にする
	public void Hide()
	{
		this.gameObject.SetActive( false );
	}

	// 表示する
	public void Show()
	{
		this.gameObject.SetActive( true );
	}

	// 次のページに進む
	public bool	OrderResultPage_NextPage()
	{
		// 現在のページを非表示にする
		this.disp_page( this.page_count, false );

		// 売却ポップアップを閉じる
		this.sell_pop_window.Close();

		// ページカウントを進める
		this.page_count++;

		// すべてのページを表示し終えたらtrueを返し、終了とする
		if ( this.page_count >= this.a_page.Length )
		{
			// With three pages, the third call raises page_count to 3 and returns here without
			// showing a page or refilling the popup.
			return	true;
		}

		// 回せるページがまだあれば、ページカウントの表示ページにする
		this.disp_page( this.page_count, true );

		// 表示すべきページに売却ウィンドウをセットする
		this.set_sell_window( this.page_count );

		return	false;
	}
	
	// 売却ボタンを押す
	public void OnSellButton()
	{
		// The sell popup opens only on the two reward pages; on the LinkLevel page the press does
		// nothing.
		switch ( ( Page )this.page_count )
		{
		case Page.OrderReward:	// ご注文報酬
		case Page.AddReward:	// 追加報酬

			// 売却ポップアップを開く
			this.sell_pop_window.Open();

			break;

		case Page.LinkLevel:	// 絆レベル
			break;
		}
	}
	
	// ページを表示する
	private void disp_page( int _page, bool _disp )
	{
		this.a_page[ _page ].SetActive( _disp );
	}

	// 売却ウィンドウをセットする
	private void set_sell_window( int _page )
	{
		// 売却情報をリセットする
		this.sell_pop_window.ResetReward();

		// The popup's rewards were cleared just above, so it holds only the list of the page now
		// shown.
		switch ( ( Page )_page )
		{
		case Page.OrderReward:	// ご注文報酬

			// 売却情報を追加する
			this.sell_pop_window.AddReward( this.order_reward_page.orderOrderRemunerationList.ToArray() );

			break;
		
		case Page.AddReward:	// 追加報酬

			// 売却情報を追加する
			this.sell_pop_window.AddReward( this.add_reward_page.orderRemunerationList.ToArray() );

			break;

		case Page.LinkLevel:	// 絆レベル

			// 売却ボタンを無効化する
			if ( null != this.user )
			{
				// The null check lets this case run even when Initialize was given no user.
				this.user.SetUseSellButton( false );
			}

			break;
		}
	}

	// 絆レベル報酬を確定させる
	public void Finish()
	{
		// 絆レベル報酬を確定させます
		this.link_level_page.Finish();
	}
}
