/**
* @file   SingletonDeletable.cs
* @brief  シングルトンのヘルパークラス
* @date   2015.5.26
*/
//==========================================================================
public class SingletonDeletable<T> where T : class, new()
{
	public static T Instance
	{
		// Uses the same lazy double-checked creation as CreateInstance, and both share one lock,
		// so concurrent first calls build a single T.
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

	public static bool		IsEntityInstance
	{
		get { return !( null == instance ); }
	}

	public static T			CreateInstance()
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

	public static void		DeleteInstance()
	{
		// ロック前に１度チェック
		if( null != instance )
		{
			lock( sync_object )
			{
				// ロック後に再確認( CreateInstance で、中括弧でＹＺＸしないため )
				// ※ロック前にもチェックしていることで、チェックの回数が減るので、ロックへの負担が少し減る
				if( null != instance )
				{
					// After this, the next Instance or CreateInstance call builds a fresh T.
					// References to the old object held elsewhere still point to it, not to the
					// new one.
					instance = null;
				}
			}
		}
	}

	private static volatile T	instance = null;
	private static object		sync_object = new object();
}
