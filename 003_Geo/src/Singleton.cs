/**
* @file   Singleton.cs
* @brief  シングルトンのヘルパークラス
* @date   2015.5.26
*/
//==========================================================================
public class Singleton<T> where T : class, new()
{

	public static T Instance
	{
		// Lazily creates the single instance with double-checked locking. The volatile field lets
		// the unlocked first check see a fully published instance.
		get
		{
			// ロック前に１度チェック
			if( null == instance )
			{
				lock( sync_object )
				{
					// ロック後に再確認( CreateInstance で、中括弧でＹＺＸしないため )
					// ※ロック前にもチェックしていることで、チェックの回数が減るので、ロックへの負担が少し減る
					if( null == instance )
					{
						instance = new T();
					}
				}
			}

			return instance;
		}
	}

	//シングルトンにして後には破棄できないので、意味が無い。
	public T Create()
	{
		// Create only returns the current instance, which is null if Instance has never been read.
		return instance;
	}

	public static bool IsEntity
	{
		get { return !( null == instance ); }
	}

	private static volatile T	instance = null;
	private static object		sync_object = new object();
}
