/*
 * Loads a scene asynchronously and reports the result. The component survives scene loads, and
 * Load must store a scene name and a callback before Start runs. Start then waits for the load
 * plus one more frame, calls the callback with true and destroys its own GameObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>ロード終了後に呼ばれるコールバック</summary>
/// <param name="_is_success">ロードに成功したかどうか</param>
public delegate void KickLoadLevelASCallback( bool _is_success );

/// <summary>
/// ロードすると自分自身は壊される時限用コンポーネント
/// </summary>
public sealed class KickLoadLevelAS : MonoBehaviour {

	private KickLoadLevelASCallback	callback   = null;
	private string					scene_name = null;

    /// <summary>生成時に呼ばれる</summary>
    private void Awake() {
        GameObject.DontDestroyOnLoad(gameObject);
    }

	/// <summary>
	/// ロードを実行開始する
	/// </summary>
	/// <param name="_sceneName">ロードするシーン名</param>
	/// <param name="_cb">ロード終了時に呼ばれるコールバック</param>
	public void Load( string _sceneName, KickLoadLevelASCallback _cb ) {
		// Both values are stored together or not at all. An invalid call leaves callback null, so
		// Start calls nothing and only destroys the object.
		if( string.IsNullOrEmpty(_sceneName) || null == _cb ) { return; }

		callback	= _cb;
		scene_name	= _sceneName;
	}

	/// <summary>
	/// 1 フレーム目
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start() {

		if( string.IsNullOrEmpty(scene_name) || null == callback ) {
			if(null != callback) { callback(false); }
		} else {

			AsyncOperation _async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene_name);

			while( !_async.isDone ) { yield return null; }

			// 1 フレームの遅延がないと OnGUI() がシーンをル多後も残るので 1 フレーム待つ
			yield return null;

			callback(true);
		}

		Destroy( this.gameObject );
	}
}
