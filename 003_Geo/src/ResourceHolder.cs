using UnityEngine;

/// <summary>
/// リソースキャッシュ管理オブジェクト
/// </summary>
public class ResourceHolder: System.IDisposable
{ //---------------------------------------------------------
	// Public.
	//---------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_resource_path">リソースパス</param>
	/// <param name="_resource_cache">リソースキャッシュ</param>
	public ResourceHolder( string _resource_path, ResourceCache _resource_cache )
	{
		resource_path = _resource_path;
		resource_cache = _resource_cache;
	}

	/// <summary>
	/// リソースキャッシュ管理オブジェクトを取得.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="_resource_holder">Resource holder.</param>
	/// <typeparam name="Type">The 1st type parameter.</typeparam>
	public static Type GetResource<Type>( ResourceHolder _resource_holder ) where Type : UnityEngine.Object
	{
		if( _resource_holder == null ) {
			return (Type)null;
		}

		return _resource_holder.GetResource<Type>();
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void Dispose()
	{
		if( resource_cache == null ) {
			return;
		}

		// Drops this holder's reference on the shared cache entry.
		ResourceCache.Release( resource_cache );

		// リソースキャッシュの参照が無くなっていたら削除
		if( false == resource_cache.IsReferenced ) {
			resource_cache = null;
		}

		// この管理オブジェクトは破棄済み
		resource_cache = null;
	}

	/// <summary>
	/// リソースパスを取得.
	/// </summary>
	/// <value>The resource path.</value>
	public string ResourcePath
	{
		get{
			return resource_path;
		}
	}

	/// <summary>
	/// リソースキャッシュの参照数を取得.
	/// </summary>
	/// <value>The reference count.</value>
	public int ResourceCacheReferencedCount
	{
		get{
			// Throws once IsDisposed is true, because the cache field is null by then.
			return resource_cache.ReferencedCount;
		}
	}

	/// <summary>
	/// 管理オブジェクトが破棄されているか
	/// </summary>
	/// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
	public bool IsDisposed
	{
		get{
			return resource_cache == null;
		}
	}

	/// <summary>
	/// リソースオブジェクトを取得.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <typeparam name="Type">The 1st type parameter.</typeparam>
	public Type GetResource<Type>() where Type : UnityEngine.Object
	{
		// Returns null when the cached object is not of the requested type, not an exception.
		return resource_cache.Resource as Type;
	}

	//---------------------------------------------------------
	// Private.
	//---------------------------------------------------------
	string resource_path;
	ResourceCache resource_cache;
}
