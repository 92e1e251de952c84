using System.Collections.Generic;

/// <summary>
/// Keeps the holders for one owner so they can all be released together.
/// </summary>
public class ResourceHolderManager
{
	List<ResourceHolder> list_resource_holder = new List<ResourceHolder>();

	/// <summary>
	/// リソースキャッシュ管理を登録.
	/// </summary>
	/// <param name="_resource_holder">Resource holder.</param>
	public void Add( ResourceHolder _resource_holder )
	{
		list_resource_holder.Add( _resource_holder );
	}

	/// <summary>
	/// リソース解放
	/// </summary>
	public void Release()
	{
		// Null entries are skipped, and the list is emptied afterwards so a second Release does
		// nothing.
		foreach( var resource in list_resource_holder ) {
			if( null != resource ) {
				resource.Dispose();
			}
		}
		list_resource_holder.Clear();
	}

	/// <summary>
	/// リソースキャッシュ管理オブジェクトの取得を試みる
	/// </summary>
	/// <returns><c>true</c>, if resource was found, <c>false</c> otherwise.</returns>
	/// <param name="_path">Path.</param>
	/// <param name="_holder">Holder.</param>
	public bool TryGetResource( string _path, out ResourceHolder _holder )
	{
		_holder = null;
		if( string.IsNullOrEmpty( _path ) ) {
			return false;
		}

		// Returns the first holder whose path matches; later holders with the same path are never
		// found.
		_holder = list_resource_holder.Find( _a => null != _a && _a.ResourcePath == _path );
		if( null == _holder ) {
			return false;
		}
		return true;
	}
}
