/*
 * Runs authentication as a coroutine task. It starts AuthManager and polls IsDone once per frame;
 * on success it ends without error. On failure it hides the loading screen if one is up, shows the
 * error text plus the auth error code, and ends only after dismissing that box sets Error.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 認証
/// </summary>
public class Task_Auth : CoroutineTaskBase
{
	/// <summary>
	/// 開始
	/// </summary>
	public override IEnumerator Run() 
	{
		SingletonMonoBehaviour<AuthManager>.Instance.Create();
		SingletonMonoBehaviour<AuthManager>.Instance.Auth();

		while( !SingletonMonoBehaviour<AuthManager>.Instance.IsDone ) 
		{
			yield return null;
		}

		if (SingletonMonoBehaviour<AuthManager>.Instance.IsFailed)
		{
			// 認証に失敗しました
			if( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
			{
				// ロード画面を リロード前に戻す
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			}
			
			string message = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.FailedGetInfoError) + SingletonMonoBehaviour<AuthManager>.Instance.ErrorCode;
			
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(message 
				,	() =>
				{

					SetError(new ErrorInfo(ErrorCode.Unknown, "Error Task_Auth."));
				});
			
			// Keeps the task alive until the message box callback records the error.
			while(true)
			{
				if (Error != null)
				{
					yield break;
				}
				
				yield return null;
			}
		}
	}
}
