using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Front of the orb (virtual money) shop on the web server: balance, product detail, situation
/// product purchase, shop maintenance and the shop / wallet web view windows.
/// Every request is a POST to ApplicationSettings.SHOP_DOMAIN with the web server user parameters;
/// a failed or unreadable answer reaches the caller as null (or -1 for the balance), never as paid.
/// </summary>
public class OrbShopManager : SingletonMonoBehaviour<OrbShopManager>
{
	#region 定数

	private const string PATH_GET_COIN				= "ignition/getcoin";
	private const string PATH_GET_PRODUCT_DETAIL	= "ignition/getproductdetail";
	private const string PATH_PURCHASE_PRODUCT		= "ignition/purchaseproduct";
	private const string PATH_SHOP_MAINTENANCE		= "ignition/shopmaintenance";
	private const string PATH_WALLET				= "ignition/wallet/";
	private const string PATH_SHOP					= "ignition/shop/";

	#endregion

	#region レスポンス

	/// <summary>
	/// 所持仮想通貨
	/// </summary>
	public class WebServerReponse_GetCoin
	{
		public int coin = -1;
	}

	/// <summary>
	/// 商品詳細
	/// </summary>
	public class WebServerReponse_GetProductDetail
	{
		public int product_id;
		public int price;
		public string product_obtain_code;
	}

	/// <summary>
	/// 商品購入結果
	/// </summary>
	public class WebServerReponse_PurchaseProduct
	{
		public int product_id;
		public int purchase_num;
		public string product_obtain_code;
	}

	/// <summary>
	/// ショップメンテナンス
	/// </summary>
	public class WebServerReponse_ShopMaintenance
	{
		public bool is_shop_maintenance = true;
	}

	#endregion

	/// <summary> ウォレット窓を閉じた時の通知. 購入を頼まれてから窓が閉じられるまで持つ（持つ間はWebログイン後に窓を開き直す） </summary>
	private Action purchase_window_close_callback;

	/// <summary> プレミアムショップ窓を開いているか </summary>
	private bool is_open_shop_menu;

	#region Unity method

	private void Awake()
	{
		SetParent("SysManager");
	}

	#endregion

	#region public method

	/// <summary>
	/// 所持仮想通貨の取得. 失敗時は -1 を返す.
	/// </summary>
	public void GetOrb(Action<int> _callback)
	{
		StartCoroutine(request<WebServerReponse_GetCoin>(PATH_GET_COIN, null, (WebServerReponse_GetCoin _res) =>
		{
			if (_callback != null)
			{
				_callback(_res == null ? -1 : _res.coin);
			}
		}));
	}

	/// <summary>
	/// 商品詳細の取得. 失敗時は null を返す.
	/// </summary>
	public void getProductDetail(int _product_id, Action<WebServerReponse_GetProductDetail> _callback)
	{
		var param = new Dictionary<string, string>();
		param.Add("product_id", _product_id.ToString());
		StartCoroutine(request(PATH_GET_PRODUCT_DETAIL, param, _callback));
	}

	/// <summary>
	/// シチュエーション商品の購入. 失敗時は null を返す.
	/// </summary>
	public void purchaseSituationProduct(int _product_id, int _purchase_num, string _situation_code, Action<WebServerReponse_PurchaseProduct> _callback)
	{
		var param = new Dictionary<string, string>();
		param.Add("product_id", _product_id.ToString());
		param.Add("purchase_num", _purchase_num.ToString());
		param.Add("situation_code", _situation_code);
		StartCoroutine(request(PATH_PURCHASE_PRODUCT, param, _callback));
	}

	/// <summary>
	/// ショップのメンテナンス確認. 答えが得られない時はメンテナンス中として扱う.
	/// </summary>
	public void checkShopMaintenance(Action<bool> _callback)
	{
		StartCoroutine(request<WebServerReponse_ShopMaintenance>(PATH_SHOP_MAINTENANCE, null, (WebServerReponse_ShopMaintenance _res) =>
		{
			if (_callback != null)
			{
				_callback(_res == null || _res.is_shop_maintenance);
			}
		}));
	}

	/// <summary>
	/// 仮想通貨購入（ウォレット）窓を開く. 閉じた時に _close_callback を呼ぶ.
	/// </summary>
	public void OpenOrbPurchaseWebviewWindow(Action _close_callback)
	{
		purchase_window_close_callback = _close_callback;
		open_purchase_window();
	}

	/// <summary>
	/// Webログイン後の再開. 購入を頼まれて待っている時だけウォレット窓を開き直す.
	/// </summary>
	public void InitiatePurchase()
	{
		if (null == purchase_window_close_callback)
		{
			return;
		}
		open_purchase_window();
	}

	/// <summary>
	/// プレミアムショップ窓の表示切替.
	/// </summary>
	public void OpenOrbShopMenuUI(bool _is_open)
	{
		if (_is_open)
		{
			is_open_shop_menu = true;
			var button = new UIWebViewButton[] {
				new UIWebViewButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
				50, 440, on_close_shop_menu)};
			UIWebViewManager.Instance.SetLayout(string.Empty, button);
			UIWebViewManager.Instance.Open(ApplicationSettings.SHOP_DOMAIN + PATH_SHOP);
			return;
		}

		if (is_open_shop_menu && UIWebViewManager.Instance.IsOpen())
		{
			UIWebViewManager.Instance.Close();
		}
		is_open_shop_menu = false;
	}

	#endregion

	#region private method

	/// <summary>
	/// ウォレット窓を開く.
	/// </summary>
	private void open_purchase_window()
	{
		var button = new UIWebViewButton[] {
			new UIWebViewButton(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
			50, 440, on_close_purchase_window)};
		UIWebViewManager.Instance.SetLayout(string.Empty, button);
		UIWebViewManager.Instance.Open(ApplicationSettings.SHOP_DOMAIN + PATH_WALLET);
	}

	private void on_close_purchase_window()
	{
		UIWebViewManager.Instance.Close();

		Action callback = purchase_window_close_callback;
		purchase_window_close_callback = null;
		if (callback != null)
		{
			callback();
		}
	}

	private void on_close_shop_menu()
	{
		OpenOrbShopMenuUI(false);
		SingletonDeletableMonoBehaviour<MainMenuManager>.Instance.ResetState();
	}

	/// <summary>
	/// POST を送り JSON を読む. 通信失敗・空・読めない答えは null.
	/// </summary>
	private IEnumerator request<T>(string _path, Dictionary<string, string> _param, Action<T> _callback) where T : class
	{
		var post_param = new Dictionary<string, string>();
		ApplicationSettings.AddWebServerUserParam(ref post_param);
		if (_param != null)
		{
			foreach (var pair in _param)
			{
				post_param[pair.Key] = pair.Value;
			}
		}

		var load_task = SingletonMonoBehaviour<HttpManager>.Instance.RequestPost(ApplicationSettings.SHOP_DOMAIN + _path, post_param, HttpManager.ContentType.Text);
		while (false == load_task.IsDone)
		{
			yield return null;
		}

		T result = null;
		if (null == load_task.Error)
		{
			result = JsonDataIO.Deserialize<T>(load_task.Content as string);
		}

		if (_callback != null)
		{
			_callback(result);
		}
	}

	#endregion
}
