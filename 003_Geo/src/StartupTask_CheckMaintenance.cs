/*
 * Asks the maintenance endpoint, by POST with fixed platform and distribution codes, whether the
 * game is under maintenance. A failed request sets an error right away. A maintenance response
 * opens a dialog and waits until its callback sets the error. Otherwise the counter is raised and
 * the task ends without an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 起動時タスク：メンテナンスチェック
/// </summary>
public class StartupTask_CheckMaintenance : CoroutineTaskBase
{
	const int WAIT_TIME_SECCONDS = 10;
	const int TASK_MAX = 1;



	int		task_count = 0;

	/// <summary>
	/// Only is_game_maintenance is read from the JSON response.
	/// </summary>
	private class MantecheckJson
	{
		public bool	is_game_maintenance;
	}

	public override float Progress
	{
		get { return (task_count / (float)TASK_MAX); }
	}

	public override IEnumerator Run()
	{
		Dictionary<string, string> post_param = new Dictionary<string, string>();
		post_param.Add("platform_code", "android");
		post_param.Add("distribution_code", "googleplay");

		AsyncLoadOperation mante_load = SingletonMonoBehaviour<HttpManager>.Instance.RequestPost( ApplicationSettings.MAINTENANCE_CHECK_URL
																								, post_param
																								, HttpManager.ContentType.Text);
		
		while( mante_load.IsDone == false )
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		if( mante_load.Error != null )
		{
			this.task_count++;
			
			// ローディング中なら固定解除
			if( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
			{
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			}

			// No dialog is shown on this path, unlike the maintenance case.
			this.SetError( new ErrorInfo( ErrorCode.Unknown, "Error Task_CheckMaintenance !!" ) );

			yield break;
		}

		MantecheckJson	resultJson = JsonFx.Json.JsonReader.Deserialize<MantecheckJson>( mante_load.Content as string );
		bool	_is_game_maintenance = resultJson.is_game_maintenance;

		// During maintenance the task waits until the dialog callback sets the error.
		if (true == _is_game_maintenance)
		{
			//レスポンス毎にローディング表示していたらローディングを消す
			if( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
			{
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			}

			//メンテナンス中
			Singleton<MaintenanceManager>.Instance.OpenErrorDialogMaintenance(() =>
			{
				this.SetError(new ErrorInfo(ErrorCode.Unknown, "Error Task_CheckMaintenance !!"));
			});

			// Waits each frame for the dialog callback to set the error.
			while(true)
			{
				if( Error != null )
				{
					yield break;
				}
				yield return null;
			}
		}
		
		this.task_count++;
		
	}
}
