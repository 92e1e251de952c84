/*
 * Posts the device's platform user id, country code and current UTC time, plus the user parameters
 * from ApplicationSettings, to the openbrowser endpoint and waits for the reply. Three cases take
 * the error path: a network error, an empty reply, or a reply whose is_open_browser is true or
 * whose open_browser_parameter is non-empty. Each of them hides the loading screen if shown, opens
 * a message box and ends once its callback has set Error. Only a reply with is_open_browser false
 * and an empty parameter reaches InitiatePurchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Webブラウザを使ったプラットフォーム認証処理.
/// ウォレットページからのリダイレクト時に使用されます.
/// 事前にWebサーバー側でプラットフォームIDと紐付けを行っておきます.
/// </summary>
public class Task_WebLogin : CoroutineTaskBase
{
    /// <summary>
    /// ブラウザ起動確認の戻り値.
    /// </summary>
    private class ResultJson
    {
        /// <summary>
        /// Both fields are tested after deserialization; either one being true or non-empty sends
        /// the task to the error path.
        /// </summary>
        public bool is_open_browser = true; //!< ウォレットへの接続情報.
        public string open_browser_parameter = "Dummy"; //!< ウォレット接続用文字列.
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public Task_WebLogin() { }

    /// <summary>
    /// 処理開始.
    /// </summary>
    /// <returns>コルーチン.</returns>
    public override IEnumerator Run()
    {
        var url = ApplicationSettings.SHOP_DOMAIN
            + "ignition/openbrowser/";

        var post_param = new Dictionary<string, string>();

        // The user parameters are added through the reference first, before the device fields
        // below.
        ApplicationSettings.AddWebServerUserParam(ref post_param);
        var plugin = PluginUtility.Plugin();

        post_param.Add("platform_user_id", plugin.DeviceId());
        post_param.Add("country_code", plugin.CountryCode());
        // The format uses "HH", a 24-hour clock, so 13:05 UTC and 01:05 UTC
        // produce different strings.
        string UTCTime = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        post_param.Add("register_dt", UTCTime);

        // The request is polled once per frame until done, and no timeout is applied here.
        var loadTask = SingletonMonoBehaviour<HttpManager>.Instance.RequestPost(url, post_param, HttpManager.ContentType.Text);
        while (false == loadTask.IsDone)
        {
            yield return 0;
        }
		// The three error branches share one shape and differ only in the detail code appended to
		// the error text.
		if (null != loadTask.Error) {
			if (SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad) {
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide ();
			}
			string message = Singleton<TextDataManager>.Instance.GetErrorText (WordsAndText.ErrorTextID.FailedGetInfoError) + DetailErrorCode.WebLoginNetworkError;
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox (message,
				delegate {
					SetError (new ErrorInfo (ErrorCode.Unknown, "Task_WebLogin."));
				});
			// Error is set only by the message box delegate, so the coroutine stays alive until
			// that delegate runs and then ends without reaching the purchase step.
			while(null == Error){
				yield return null;
			}
			yield break;
		}

		string resultString = loadTask.Content as string;
		if (string.IsNullOrEmpty (resultString)) {
			if (SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad) {
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide ();
			}
			string message = Singleton<TextDataManager>.Instance.GetErrorText (WordsAndText.ErrorTextID.FailedGetInfoError) + DetailErrorCode.WebLoginReturnEmptyError;
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox (message,
				delegate {
					SetError (new ErrorInfo (ErrorCode.Unknown, "Task_WebLogin."));
				});
			while(null == Error){
				yield return null;
			}
			yield break;
		}
		Task_WebLogin.ResultJson RegisterResult = JsonDataIO.Deserialize <Task_WebLogin.ResultJson> (resultString);
		// Purchase starts only when is_open_browser is false and open_browser_parameter is null or
		// empty.
		if (RegisterResult.is_open_browser || !string.IsNullOrEmpty (RegisterResult.open_browser_parameter)) {
			if (SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad) {
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide ();
			}
			string message = Singleton<TextDataManager>.Instance.GetErrorText (WordsAndText.ErrorTextID.FailedGetInfoError) + DetailErrorCode.WebLoginReturnNoJsonError;
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox (message,
				delegate {
					SetError (new ErrorInfo (ErrorCode.Unknown, "Task_WebLogin."));
				});
			while(null == Error){
				yield return null;
			}
			yield break;
		}
		SingletonMonoBehaviour<OrbShopManager>.Instance.InitiatePurchase ();
    }
}
