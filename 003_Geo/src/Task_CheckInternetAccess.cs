/*
 * Checks network reachability once at the start. If any network is reported, the loop is skipped
 * and the task ends at once. Otherwise it hides the loading screen if one is up, shows the
 * connection error text with its code, and waits frame by frame until dismissing the box sets
 * Error. Reachability is not checked again while waiting.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ネットワークアクセス確認
/// </summary>
public class Task_CheckInternetAccess : CoroutineTaskBase
{	
	/// <summary>
	/// 開始
	/// </summary>
	public override IEnumerator Run() 
	{
		bool isAccess = false;

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			isAccess = true;
		}

		// ネットワークのチェック
		if (!isAccess)
		{
			// ネットワークに接続されていないのでエラーメッセージ
			// ネットワーク接続に失敗しました
			if( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
			{
				// ロード画面を リロード前に戻す
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			}

			string message = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.FailedConnectionError) + DetailErrorCode.FailedConnection;

			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(message 
			,	() =>
			{
				// タイトルへ戻る
				SetError(new ErrorInfo(ErrorCode.Unknown, "Error Task_CheckInternetAccess."));
			});
		}

		while(!isAccess)
		{
			if (Error != null)
			{
				yield break;
			}

			yield return null;
		}
	}
}
