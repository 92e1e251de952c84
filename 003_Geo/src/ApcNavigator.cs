/*
 * Holds the waypoint list an APC follows on the field, built from the field's APC navigation data,
 * which is fetched once at construction. SetPathList rebuilds the list. Callers then read the head
 * with TryGetFirstDestPosition, drop it with NextPath once it is reached, and empty the list with
 * PathClear.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Navigation;

//	フィールドでの APC の経路探索で使用する経路を管理する
public class ApcNavigator
{
	readonly FieldNavigationData	navigation_data;
	List<Vector3Bridge>				path_list;
	float							sqr_distance;

	public ApcNavigator()
	{
		navigation_data = SingletonDeletableMonoBehaviour<FieldManager>.Instance.GetFieldNavigationDataAPC();
	}

	public float SqrDistance
	{
		get{ return sqr_distance; }
	}

	//	経路探索用の指定した距離を内包していなかったら、経路を再計算して true
	public bool SetPathList( GameObject _start, GameObject _end, float _distance )
	{
		bool ret = false;
		// If either object or the navigation data is null, nothing changes and the method returns
		// false.
		if( null != _start && null != _end && null != navigation_data )
		{
			Vector3Bridge param_start	= new Vector3Bridge( _start.transform.position );
			Vector3Bridge param_end		= new Vector3Bridge( _end.transform.position );

			Vector3Bridge[] result_path = navigation_data.GetPath( param_start, param_end );
			// Holds the square of _distance, so 5 becomes 25, which lets it be compared with
			// sqrMagnitude without a square root.
			float sqrt_distance = ( _distance * _distance );
			if ( null != result_path && result_path.Length > 1 )
			{
				// A two-point path is a straight line. If the endpoints are already closer than
				// _distance (for example 3 apart, giving 9 < 25), the list is emptied and false is
				// returned, with sqr_distance left unchanged.
				if( result_path.Length < 3)
				{
					if( ( ( _end.transform.position - _start.transform.position ).sqrMagnitude < sqrt_distance ) )
					{
						if( null != path_list )
						{
							path_list.Clear();
						}

						return false;
					}
				}

				path_list = new List<Vector3Bridge>( result_path );
				sqr_distance = sqrt_distance;
				ret = true;
			}
			else
			{
				// When no usable path is found, the list falls back to start and end directly, yet
				// the method still returns false.
				path_list = new List<Vector3Bridge>();
				path_list.Add( param_start );
				path_list.Add( param_end );
				sqr_distance = sqrt_distance;
			}
		}

		return ret;
	}

	//	保持している経路から次の目的地を返す
	public bool TryGetFirstDestPosition( out Vector3 _dest_position )
	{
		if( null != path_list && path_list.Count > 0 )
		{
			_dest_position = path_list[0].Value;
			return true;
		}

		_dest_position = Vector3.zero;
		return false;
	}

	//	保持している経路から最後のポジションを返す
	public bool TryGetLastDestPosition( out Vector3 _dest_position )
	{
		if( null != path_list && path_list.Count > 0 )
		{
			_dest_position = path_list[ path_list.Count - 1 ].Value;
			return true;
		}
		
		_dest_position = Vector3.zero;
		return false;
	}
	
	public int GetPathCount()
	{
		return null != path_list ? path_list.Count : 0;
	}
	
	//	経路リストを1件削除する
	public void NextPath()
	{
		if( null != path_list && path_list.Count > 0 )
		{
			path_list.RemoveAt( 0 );
		}
	}

	public void PathClear()
	{
		if( null != path_list )
		{
			path_list.Clear();
		}
	}
}
