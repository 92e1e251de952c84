/*
 * Fetches the current terms-of-use version from a fixed URL and lets the caller compare it with,
 * or store it as, the accepted version. Run must finish first. It fills user_policy_version_in_web
 * and sets Progress to 1 only when both the request and the number parse succeed; otherwise it
 * records an error and leaves Progress at 0. CheckAcceptedPolicyVersion and the agree button of
 * ShowAcceptPolicyWindow both read that cached value.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// 利用規約バージョンチェック、利用規約要求処理
/// </summary>
public class PolicyCheckController : CoroutineTaskBase {

  /// <summary>
  /// Webにある利用規約バージョン
  /// </summary>
  float user_policy_version_in_web;

  /// <summary>
  /// 内部の進行度
  /// </summary>
  float _progress = 0;
  /// <summary>
  /// 進行度
  /// </summary>
  public override float Progress {
    // Callers poll this together with Error, since a failed Run never reaches 1.
    get { return _progress; }
  }

  /// <summary>
  /// 開始
  /// </summary>
  public override IEnumerator Run() {
    // データ準備
    HttpLoadOperation _operation = SingletonMonoBehaviour<HttpManager>.Instance.RequestGet(ApplicationSettings.USER_POLICY_VERSION_URL , HttpManager.ContentType.Text );
    // リクエスト結果を待つ
    yield return _operation;

    // エラー確認
    if (_operation.Error != null) {
      // Every failure maps to ErrorCode.Unknown with an empty message, and Progress stays 0.
      SetError(new ErrorInfo(ErrorCode.Unknown, string.Empty));
      yield break;
    }

    // バージョン情報をキャッシュ
    if (!float.TryParse(_operation.Content as string, NumberStyles.Float, CultureInfo.InvariantCulture, out user_policy_version_in_web)) {
      SetError(new ErrorInfo(ErrorCode.Unknown, string.Empty));
      yield break;
    }

    // 進行度を100%へ進ませる
    _progress = 1;
  }

  /// <summary>
  /// アプリが保存している利用規約のバージョンをチェック。バージョンが一致しているとTrue
  /// </summary>
  /// <returns></returns>
  public bool CheckAcceptedPolicyVersion() {
    // Exact float equality; if Run has not succeeded, the cached web value is still 0.
    return user_policy_version_in_web == Singleton<PlayerPrefsManager>.Instance.GetUserPolicyVersion();
  }

  /// <summary>
  /// 規約同意画面を表示
  /// </summary>
  /// <param name="_on_jump_url">
  /// 利用規約のリンクを押した
  /// </param>
  /// <param name="_on_agree_policy">
  /// 利用規約に同意した
  /// </param>
  /// <param name="_on_disagree_polisy">
  /// 利用規約に不同意した
  /// </param>
  public void ShowAcceptPolicyWindow( System.Action _on_jump_url , System.Action _on_agree_policy , System.Action _on_disagree_polisy ) {
    // メッセージボックスが出現
    SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance.SetOnPushButtonJumpUrl(
      () => {
        // 規約 Webへ遷移
        UIWebViewButton[] _buttons = {
          // 閉じる
          new UIWebViewButton(
            Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close),
            50,
            440,
            () => {
              SingletonMonoBehaviour<UIWebViewManager>.Instance.Close();
            }
          ),
        };
        // The title and close button are laid out before Open loads the page.
        SingletonMonoBehaviour<UIWebViewManager>.Instance.SetLayout(Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.UserPolicy), _buttons);
        SingletonMonoBehaviour<UIWebViewManager>.Instance.Open(ApplicationSettings.USER_POLICY_URL);

        // コールバック受け取り
        if (null != _on_jump_url) {
          _on_jump_url();
        }
      }
    );
    // Saving the web version here is what makes the next CheckAcceptedPolicyVersion return true.
    SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance.SetOnPushButtonAgreedUserPolicy(
      () => {
        // 決定音が鳴る
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ENTER);
        // 利用規約承諾
        Singleton<PlayerPrefsManager>.Instance.SaveUserPolicyVersion(user_policy_version_in_web);

        // メッセージボックスが消える
        SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance.Close();
        // コールバック受け取り
        if (null != _on_agree_policy) {
          _on_agree_policy();
        }
      }
    );
    // Nothing is saved, so the version check still fails next time.
    SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance.SetOnPushButtonDisagreeUserPolicy(
      () => {
        // 決定音が鳴る
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_CANCEL);
        // メッセージボックスが消える
        SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance.Close();
        // コールバック受け取り
        if (null != _on_disagree_polisy) {
          _on_disagree_polisy();
        }
      }
    );
    // 開く
    SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance.Open();
  }
}
