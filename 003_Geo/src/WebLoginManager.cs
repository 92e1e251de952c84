/*
 * Runs the login steps as one TaskManager pass, rebuilding and rerunning the whole sequence after
 * any error, then keeps asking SceneManager for the title scene until it accepts. PreDelete stops
 * both loops.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Webログインシーンの管理
/// ネットワーク確認、マーケットSDK初期化、利用規約確認、Webログイン、認証を順に行い、終わったらタイトルへ移る
/// 途中でエラーになった場合は( メッセージを閉じた後 )最初からやり直す
/// </summary>
public class WebLoginManager : SingletonDeletableMonoBehaviour<WebLoginManager>
{
	/// <summary>完了後の移行先</summary>
	private const Scenes NEXT_SCENE = Scenes.Title;

	private TaskManager task_manager = null;

	private bool is_pre_deleted = false;

	private IEnumerator Start()
	{
		while( !is_pre_deleted )
		{
			task_manager = this.gameObject.AddComponent<TaskManager>();
			task_manager.AddTask( new Task_CheckInternetAccess() );
			task_manager.AddTask( new Task_MarcketSDKInit() );
			task_manager.AddTask( new Task_CheckPolicy( this ) );
			task_manager.AddTask( new Task_WebLogin() );
			task_manager.AddTask( new Task_Auth() );

			yield return StartCoroutine( task_manager.Run() );

			// IsError is read before Destroy because the component is discarded after each
			// attempt; a retry builds a fresh one with new tasks.
			bool is_error = task_manager.IsError;
			Destroy( task_manager );
			task_manager = null;

			if( !is_error )
			{
				break;
			}
		}

		// シーン移行できるまで待つ
		while( !is_pre_deleted )
		{
			// A false return means the change isn't accepted yet, so the request is retried next
			// frame.
			if( SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene( NEXT_SCENE, SceneManager.ChangeType.Normal ) )
			{
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// 破棄前の処理
	/// </summary>
	public void PreDelete()
	{
		is_pre_deleted = true;
		StopAllCoroutines();
	}
}
