/*
 * Plays the installed opening movie full screen from Start. It then retries the switch to WebLogin
 * once per frame until SceneManager is idle and accepts it, or until PreDelete stops the loop.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ムービーシーンの管理
/// インストール済みのオープニングムービーを再生して、終わったらWebログインへ移る
/// </summary>
public class MovieManager : SingletonDeletableMonoBehaviour<MovieManager>
{
	/// <summary>再生後の移行先</summary>
	private const Scenes NEXT_SCENE = Scenes.WebLogin;

	private bool is_pre_deleted = false;

	private IEnumerator Start()
	{
		string path = Singleton<CriAssetsManager>.Instance.GetFilePath( CriAssetsManager.File.OpeningMovie );

		// 全画面再生は終わるまで戻らない( タップで中断できる )
		Handheld.PlayFullScreenMovie( "file://" + path, Color.black, FullScreenMovieControlMode.CancelOnInput );
		yield return null;

		while( !is_pre_deleted )
		{
			// ChangeScene is tried only while idle, and a false return keeps the loop going on the
			// next frame.
			if( SingletonMonoBehaviour<SceneManager>.Instance.isIdle
			&& SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene( NEXT_SCENE, SceneManager.ChangeType.Normal ) )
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
	}
}
