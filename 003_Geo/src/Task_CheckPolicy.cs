/*
 * Runs the terms-of-use step. A PolicyCheckController is started on the given MonoBehaviour, and
 * the task waits until it reaches full progress or fails; on failure it shows a one-button notice
 * and fails too. When the web version differs from the saved one, it keeps offering the accept
 * window until the user agrees. Disagreeing shows a notice whose button brings the window back, so
 * the task does not finish while the user refuses.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// プライバシーポリシーを確認
/// </summary>
public class Task_CheckPolicy : CoroutineTaskBase
{
    /// <summary>
    /// Host that runs the controller's Run coroutine.
    /// </summary>
    MonoBehaviour baseBehavior;

    public Task_CheckPolicy( MonoBehaviour baseBehavior )
    {
        this.baseBehavior = baseBehavior;
    }
	/// <summary>
	/// 開始
	/// </summary>
	public override IEnumerator Run() 
	{

        // 利用規約 バージョン確認、取得
		PolicyCheckController _user_polisy_controller = new PolicyCheckController();
        baseBehavior.StartCoroutine( _user_polisy_controller.Run() );
        // Both conditions are needed: a failed Run stops with Progress at 0, so waiting on
        // Progress alone would never end.
        while( _user_polisy_controller.Progress < 1 && null == _user_polisy_controller.Error ) {
			yield return null;
        }

        if( null != _user_polisy_controller.Error ) {
            if (SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad) {
				// ロード画面を リロード前に戻す
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			}

			var _param = new ParamMessageBox();

			string _message = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.UserPolicyVersionError);

			_param.SetParameters(
				MessageBoxType.Selections1,
				_message,
				_is_zoom: true,
				_alpha: ParamMessageBox.AlphaStrength.MIDDLE,
				_anchor: TextAnchor.MiddleCenter
				);

			string _choiceText = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);

			_param.AddButtonParamater(
				_choiceText,
				true,
				() =>
				{
					// 決定
					SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
				},
				false
				);
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(_param);

            // The error is set right after the box is created, without waiting for its button.
            SetError(new ErrorInfo(ErrorCode.Unknown, "Task_CheckPolicy."));

			yield break;
		}

        // True when the web version differs from the saved one; when they match, the loop below is
        // skipped.
        bool _is_show_accept_polisy = !_user_polisy_controller.CheckAcceptedPolicyVersion();
        bool _is_accept_polisy = false;
        // アプリに保存されている利用規約のバージョンとwebにある最新の利用規約バージョンを確認。違いがあると 利用規約同意ウィンドゥを出す
        if( !_is_show_accept_polisy ) {
			_is_accept_polisy = true;
		}
        
        // Polled each frame; the window opens only while _is_show_accept_polisy is true, and that
        // flag is cleared right after opening so the window is not reopened every frame.
        while( !_is_accept_polisy ) {
			if (_is_show_accept_polisy) {
				if( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
				{
					// ロード画面を リロード前に戻す
					SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
				}

                _user_polisy_controller.ShowAcceptPolicyWindow(
                    () =>
					{
						// 利用規約 Webを開く
					},
                    () =>
                    {
                        // The only place the loop's exit flag is set.
                        _is_accept_polisy = true;
                    },
                    () =>
					{
                        //　選択された場合、利用規約へ同意しないと利用できないというメッセージを表示して、決定した後再度この画面に戻る
						ParamMessageBox _param = new ParamMessageBox();

						string _message = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.NeedAgreeUserPolicy);

						_param.SetParameters(
							MessageBoxType.Selections1,
							_message,
							_is_zoom: true,
							_alpha: ParamMessageBox.AlphaStrength.MIDDLE,
							_anchor: TextAnchor.MiddleCenter
							);

						string _choiceText = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);

						_param.AddButtonParamater(
							_choiceText,
							true,
							() =>
							{
								// 決定
								SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	
								// Raises the flag the loop checks, so the accept window opens
								// again on the next frame.
								_is_show_accept_polisy = true;
							},
							false
							);
						SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(_param);
					}
                );
                
                _is_show_accept_polisy = false;
            }
			
			yield return null;
		}
    }
}
