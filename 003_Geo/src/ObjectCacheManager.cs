/**
* @file   ObjectCacheManager.cs
* @brief  オブジェクトのキャッシュ管理
* @date   2015.5.23
*//*==========================================================================*/
using System.Collections.Generic;

using System.Text;
using System.IO;


/**
* @class   ObjectCache
* @brief   オブジェクトキャッシュの基底クラス
*//*==========================================================================*/
public abstract class ObjectCache
{
	//--------------------------------------------------------------------------
	//  インターフェイス
	//--------------------------------------------------------------------------
	public ObjectCache()
	{
		// A new cache starts at one reference, so a single ReleaseRef with no matching AddRef
		// brings it to zero and disposes it.
		referenced_count = 1;
	}

	public bool		IsReferenced
	{
		// This property and ReferencedCount read the count without taking the lock.
		get { return referenced_count > 0; }
	}


	public int		ReferencedCount
	{
		get { return referenced_count; }
	}

	public void		AddRef()
	{
		// The lock stops concurrent increments and decrements from losing counts.
		lock( lock_object ) {
			referenced_count++;
		}
	}

	public void		ReleaseRef()
	{
		lock( lock_object ) {
			referenced_count--;

			// on_dispose runs while the lock is held, whenever a release leaves the count at zero
			// or below.
			if( referenced_count <= 0 ) {
				on_dispose();
			}
		}
	}



	//--------------------------------------------------------------------------
	//  派生先のみアクセス可能メンバ
	//--------------------------------------------------------------------------
	protected abstract void on_dispose();


	//--------------------------------------------------------------------------
	//  データメンバ
	//--------------------------------------------------------------------------
	private	int		referenced_count;		///<	参照しているオブジェクトの数
	/// <summary>
	/// Each cache has its own lock object, so counting on one cache does not block another.
	/// </summary>
	private	object	lock_object = new object();
}


/**
* @class   ObjectCacheManager
* @brief   オブジェクトキャッシュの管理クラス
*//*==========================================================================*/
public class ObjectCacheManager<KeyType, ValueType> where ValueType : ObjectCache
{
	//--------------------------------------------------------------------------
	//  インターフェイス
	//--------------------------------------------------------------------------
	public ObjectCacheManager()
	{

	}
	
	/**
	* @brief  管理しているキャッシュの数
	*//*-------------------------------------------------------------------------*/
	public int		Count
	{
		get {	return dic_cache.Count; }
	}

	/**
	* @brief  キャッシュを持っているか
	*//*-------------------------------------------------------------------------*/
	public bool		Contains( KeyType _key )
	{
		return dic_cache.ContainsKey( _key );
	}

	/**
	* @brief  キャッシュ取得( 無ければ、null が返る )
	*//*-------------------------------------------------------------------------*/
	public ValueType GetCache( KeyType _key )
	{
		ValueType	value = null;
		if( !dic_cache.TryGetValue( _key, out value ) ) {
			return null;
		}

		// A successful GetCache adds a reference, so each one must be matched by a Release on the
		// same key.
		value.AddRef();

		return value;
	}

	/**
	* @brief  キャッシュ開放要求
	* @note   参照カウントが 0 になったら、開放される
	* @return 開放に成功したら、true が返る
	*//*-------------------------------------------------------------------------*/
	public bool		Release( KeyType _key )
	{
		// A null key returns false here instead of reaching the dictionary; for value-type keys
		// this check is never true.
		if( null == _key ) {
			return false;
		}

		ValueType	value = null;
		if( !dic_cache.TryGetValue( _key, out value ) ) {
			return false;
		}

		// The entry leaves the table only when the count reaches zero. For example: registered
		// (1), GetCache (2), Release (1, kept), Release (0, disposed and removed).
		value.ReleaseRef();
		if( !value.IsReferenced ) {
			dic_cache.Remove( _key );
		}

		return true;
	}

	/**
	* @brief  キャッシュ登録
	*//*-------------------------------------------------------------------------*/
	public bool		RegisterCache( KeyType _key, ValueType _cache )
	{
		// An existing key wins: the new cache is not stored and is not released here.
		if( dic_cache.ContainsKey( _key ) ) {
			// Value が既に存在している場合、何もしない
			return false;
		}
		if( null == _cache ) {
			return false;
		}

		// Registering takes over the cache's initial reference without calling AddRef, so one
		// Release undoes the registration.
		dic_cache.Add( _key, _cache );

		return true;
	}


	/**
	* @brief  キャッシュ一覧表示( デバッグ用 )
	*//*-------------------------------------------------------------------------*/
	[System.Diagnostics.Conditional("DEBUG_ENABLE")]
	public void		DebugPrint( string _title )
	{
		// Calls to DebugPrint only take effect in builds that define DEBUG_ENABLE.
		string	all_cache_info = GetAllCacheInfoString( _title );
	}



	//--------------------------------------------------------------------------
	//  派生先クラスから、アクセス可能メンバ
	//--------------------------------------------------------------------------
	protected string		GetAllCacheInfoString( string _title )
	{
		StringBuilder		sb = new StringBuilder();
		sb.Append( _title );
		// The output is the title, then [TotalCount:n], then one line per key as key[ref_count=n].
		// For example, title Cache with one key a at count 2 gives Cache[TotalCount:1], a newline,
		// then a[ref_count=2].
		sb.Append( "[TotalCount:" ); sb.Append( dic_cache.Count ); sb.Append( "]" );
		foreach( KeyType name in dic_cache.Keys )
		{
			sb.Append( "\n" );
			sb.Append( name.ToString() ); sb.Append( "[ref_count=" ); sb.Append( dic_cache[name].ReferencedCount ); sb.Append( "]" );
		}

		return sb.ToString();
	}


	//--------------------------------------------------------------------------
	//  ローカルメンバ関数
	//--------------------------------------------------------------------------
	/**
	* @brief	デバッグログの出力
	* @param	_log	出力するログ
	*//*-------------------------------------------------------------------------*/
	[System.Diagnostics.Conditional("DEBUG_PRINT_TO_LOG_FILE")]
	private void debug_print_to_log_file( string _log )
	{
		// フォルダの作成
		if( !Directory.Exists( "log" ) ) {
			// The log folder is relative to the current working directory.
			Directory.CreateDirectory( "log" );
		}

		// 現在時間を取得
		string	date_time	= System.DateTime.Now.ToString( "yyMMdd_hhmmss" );

		// ファイル名作成
		StringBuilder	sb = new StringBuilder();
		// The file name is log/<class name>_log_<yyMMdd_hhmmss>.txt, where hh is the 12-hour
		// clock. With append set to false, an existing file of that name is replaced.
		sb.Append( "log/" ); sb.Append( this.GetType().Name ); sb.Append( "_log_" ); sb.Append( date_time ); sb.Append( ".txt" );

		StreamWriter		writer = null;
		try {
			// The log is written as UTF-8 text.
			writer = new StreamWriter( sb.ToString(), false, Encoding.GetEncoding( "utf-8" ) );
			writer.WriteLine( _log );
			writer.Close();
		}
		catch( System.Exception ) {
		}
		finally {
			// Dispose runs even when writing threw, and the exception is swallowed, so a logging
			// failure does not reach the caller.
			if( null != writer ) {
				writer.Dispose();
			}
		}
	}



	//--------------------------------------------------------------------------
	//  ローカルメンバ関数
	//--------------------------------------------------------------------------
	/**
	* @brief  キャッシュ一覧表示( デバッグ用 )
	*//*-------------------------------------------------------------------------*/
	public void		DisplayAllCaches()
	{
		foreach( KeyType name in dic_cache.Keys ) {
		}
	}


	//--------------------------------------------------------------------------
	//  データメンバ
	//--------------------------------------------------------------------------
	private	Dictionary<KeyType, ValueType>		dic_cache = new Dictionary<KeyType, ValueType>();
}
