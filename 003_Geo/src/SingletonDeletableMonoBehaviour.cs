/**
* @file   SingletonDeletableMonoBehaviour.cs
* @brief  生成と破棄ができるシングルトンの MonoBehaviour のヘルパークラス
* @memo
*・シーンの初期化で CreateInstance、終了処理で DeleteInstance する管理クラス用
*/
//==========================================================================
using UnityEngine;

/// <summary>
/// Singleton base whose instance is found or created lazily and can be torn down explicitly with
/// DeleteInstance.
/// </summary>
public abstract class SingletonDeletableMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	protected SingletonDeletableMonoBehaviour () { } //外部からの生成禁止

	//シングルトンインスタンス取得( 無ければ生成 )
	public static T Instance
	{
		get
		{
			if( instance == null )
			{
				// Reuses an existing component in the scene before creating one.
				instance = (T)FindObjectOfType(typeof(T));

				if( null == instance )
				{
					string obj_name = typeof( T ).ToString();
					// The new component goes on an object named after the type, reusing one with
					// that name if found.
					GameObject obj = GameObject.Find(obj_name);
					if( obj == null )
					{
						obj = new GameObject();
						obj.name = obj_name;
					}
					instance = obj.AddComponent<T>();
				}
			}

			return instance;
		}
	}

	public static bool		IsEntityInstance
	{
		get { return instance != null; }
	}

	//インスタンス生成
	public static T			CreateInstance()
	{
		return Instance;
	}

	//インスタンス破棄( GameObject ごと破棄する )
	public static void		DeleteInstance()
	{
		if( instance != null )
		{
			// Destroys the whole GameObject, not just the component; the reference is cleared even
			// when it was already null.
			Destroy( instance.gameObject );
		}
		instance = null;
	}

	public virtual void OnApplicationQuit()
	{
		// Clears the reference on quit so Instance does not keep handing back a destroyed object.
		instance = null;
	}

	//シングルトンインスタンスの親設定
	protected void SetParent( string _parent_game_object_name )
	{
		// A null name leaves the parent unchanged; a missing parent object is created with that
		// name.
		if( null != _parent_game_object_name ) {
			GameObject game_object = GameObject.Find( _parent_game_object_name );
			if( null == game_object ) {
				game_object = new GameObject();
				game_object.name = _parent_game_object_name;
			}

			transform.parent = game_object.transform;
		}
	}
}
