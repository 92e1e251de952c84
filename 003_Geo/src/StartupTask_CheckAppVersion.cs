/*
 * Checks at startup whether this app version is allowed. It fetches a text list from the version
 * URL. If the request fails, or if some list line lacks the current version, it opens a dialog and
 * waits until the dialog's callback sets an error, which ends the coroutine. A clean pass raises
 * the counter so Progress reports 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Geo;
using Message = Geo.Message;
using JsonFx.Json;

/// <summary>
/// 起動時タスク：アプリバージョンチェック
/// </summary>
public class StartupTask_CheckAppVersion : CoroutineTaskBase
{
	const int WAIT_TIME_SECCONDS = 10;
	const int TASK_MAX = 1;

	int		task_count = 0;


	public override float Progress
	{
		get { return (task_count / (float)TASK_MAX); }
	}

	public override IEnumerator Run()
	{
		HttpLoadOperation http_load = SingletonMonoBehaviour<HttpManager>.Instance.RequestGet( ApplicationSettings.APPLICATION_VERSION_URL
																								, HttpManager.ContentType.Text );
		// Polls every 0.1 s with no time limit.
		while( http_load.IsDone == false )
		{
			yield return new WaitForSeconds(0.1f);
		}

		if( http_load.Error != null )
		{
			// Progress reaches 1 on this failure path too.
			this.task_count++;

			// ローディング中なら固定解除
			if( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
			{
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			}

			Singleton<ApplicationVersionManager>.Instance.OpenErrorDialogNotFindVersionFile( () =>
			{
				this.SetError( new ErrorInfo( ErrorCode.Unknown, "Error Task_CheckAppVersion !!" ) );
			} );


			// Waits frame by frame for the dialog callback; until it fires, this task does not
			// finish.
			while(true)
			{
				if( Error != null )
				{
					yield break;
				}
				yield return null;
			}
		}

		// The content is cast with as, so a non-string result becomes null, and StringReader
		// throws on null.
		string data = http_load.Content as string;

		using(StringReader rs = new StringReader( data ))
		{
			// Each line that is not a comment or blank is a ';'-separated list of versions. Every such line
			// must contain the current version, otherwise the run stops with the dialog.
			while( rs.Peek() > -1 )
			{
				//データを1行ずつ読み込む
				string line = rs.ReadLine();

				//コメント部分は読み込まない
				if (line.Trim().Length == 0 || line.StartsWith( "//" ) == true)
				{
					// Only lines whose first characters are "//" count as comments; leading spaces
					// before "//" do not.
					continue;
				}

				//今のバージョンがサポートされているかチェック
				string[] enableVersionCodes = line.Split(';');

				string version = PluginUtility.Plugin().VersionName();

				//リストになければサポート外
				string findVersion = Array.Find(enableVersionCodes, ( param ) => { return string.Equals(version, param); });
				// The match is exact and case-sensitive. Version v passes the line "u;v" but fails
				// "u; v", because Split keeps the space.
				if (string.IsNullOrEmpty(findVersion) == true)
				{
					Singleton<ApplicationVersionManager>.Instance.OpenErrorDialogNotTargetVersion(() =>
					{
						this.SetError(new ErrorInfo(ErrorCode.Unknown, "Error Task_CheckAppVersion !!"));
					});

					while(true)
					{
						if( Error != null )
						{
							yield break;
						}
						yield return null;
					}
				}
			}
		}

		this.task_count++;
	}
}
