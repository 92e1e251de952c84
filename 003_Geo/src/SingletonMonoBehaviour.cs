/**
* @file   SingletonMonoBehaviour.cs
* @brief  シングルトンの MonoBehaviour のヘルパークラス
* @date   2015.5.26
* @memo
*・instance のサーチ回数を減らして、フレームレートの低下を防ぐ
*・シーンをまたがり、且つ、EditorMode でもシングルトンとして動作するようにする
*/
//==========================================================================
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	protected SingletonMonoBehaviour () { } //外部からの生成禁止

	//staticコンストラクタ
	static SingletonMonoBehaviour() 
	{ 
	}

	//シングルトンインスタンス取得
	public static T Instance
	{
		get
		{
			// Lookup order is the cached field, then any loaded T in the scene, then a GameObject
			// named after T's full type name, which gets T added to it and is created if absent.
			// The search runs only while the field is null.
			if( instance == null )
			{
				instance = (T)FindObjectOfType(typeof(T));
				
				if (null == instance )
				{
					string obj_name = typeof( T ).ToString();
					GameObject obj = GameObject.Find(obj_name);
					if (obj == null)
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

	//デバック時、解放してない状態でSceneを終了した時に使う。残しておきたいインスタンスは、このメソッドを外部からコールして回避する
	public virtual void OnApplicationQuit() 
	{
		// Clearing the field makes the next Instance read search again instead of returning the
		// old reference.
		instance = null;
	}

	//シングルトンインスタンスの親設定
	protected void SetParent( string _parent_game_object_name )
	{
		// A null name leaves the parent unchanged; a missing parent object is created under that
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

	//シングルトンにして後には破棄できないので、意味が無い。
	public T		Create()
	{
		return Instance;
	}

	public static bool IsEntity
	{
		get { return instance != null; }
	}
}
