using Geo.Common;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ロックオン管理.
/// </summary>
public class LockonTargetManager : SingletonDeletable<LockonTargetManager>
{
	private const string	LOCKON_NODE_NAME 	= "lockon_node";

	private LockonTarget player_target;
	private List<LockonTarget>  enemy_target_list		= new List<LockonTarget>();
	private List<LockonTarget>	other_player_target_list	= new List<LockonTarget>();

	public LockonTargetManager()
	{
	}

	/// <summary>
	/// 方向によってリストを取得する.
	/// </summary>
	/// <param name="_type">ロックオン情報を取得するターゲットの種類.</param>
	/// <returns>ターゲットリスト.</returns>
	public List<LockonTarget>.Enumerator GetTargetList( FieldObjectType _type )
	{
		List<LockonTarget> target_list = find_target_list( _type );
		
		// An empty list's enumerator is returned, so MoveNext returns false and the caller's loop
		// runs zero times.
		if( null == target_list )	{ return new List<LockonTarget>().GetEnumerator(); }

		return target_list.GetEnumerator();
	}

	/// <summary>
	/// 種類でリストを探す.
	/// </summary>
	/// <param name="_type">ロックオン対象の種類.</param>
	/// <returns>リスト.</returns>
	private List<LockonTarget> find_target_list( FieldObjectType _type )
	{
		switch( _type )
		{
		case FieldObjectType.Enemy:
			return enemy_target_list;

		// Every player reads as Player; the own one is kept in player_target, never in this list.
		case FieldObjectType.OtherPlayer:
			return other_player_target_list;

		default:
			break;
		}
		
		return null;
	}

	/// <summary>
	/// ロックオン対象の追加.
	/// </summary>
	/// <param name="_target">追加するターゲット.</param>
	private void add_target( LockonTarget _target )
	{
		// 自プレイヤーならそのまま.
		if( is_controll_player( _target.objectId ) )
		{
			player_target = _target;

			return ;
		}

		List<LockonTarget> target_list = find_target_list( _target.objectId.objectType );

		if( null == target_list )	{ return ; }

		// 他プレイヤーの与えているダメージのリストはOwner=誰かであるのと、ただしくそのターゲットがどの攻撃を受けたか判定できないので、PlayerIDだけで重複チェックを行う.
		if( _target.objectId.objectType == FieldObjectType.OtherPlayer )
		{
			LockonTarget find_target = target_list.Find( _tmp_target =>
			{
				return _tmp_target.objectId.Value == _target.objectId.Value;
			} );

			if( null != find_target )		{ return; }
		}

		target_list.Add( _target );
	}

	/// <summary>
	/// ロックオン対象の削除.
	/// </summary>
	/// <param name="_object_id">削除対象のオブジェクトID.</param>
	private void remove_target( FieldObjectId _object_id )
	{
		// 自プレイヤーならそのまま.
		if( is_controll_player( _object_id ) )
		{
			player_target = null;
		}

		List<LockonTarget> target_list = find_target_list( _object_id.objectType );

		if( null == target_list )	{ return ; }

		// オブジェクトIDでターゲットを探す ( 他プレイヤーの与えているダメージのリストはOwner=誰かであるのと、ただしくそのターゲットがどの攻撃を受けたか判定できないので、PlayerIDだけで比較を行う ).
		List<LockonTarget> found_target_list = target_list.FindAll( _target =>
		{
			// Matches by FieldObjectId equality and removes every matching entry, so duplicates
			// left by add_target go too.
			return _target.objectId == _object_id;
		} );

		if( null == found_target_list || found_target_list.Count <= 0 )	{ return; }
        
		// 削除対象を削除
		for( int i = 0; i < found_target_list.Count; ++i )
		{
			target_list.Remove( found_target_list[i] );
		}
		
		// 対象をロストしたことを通知する.
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.OnExitTarget( _object_id );
	}

	/// <summary>
	/// 自プレイヤーかどうか.
	/// </summary>
	/// <param name="_field_object_id">判定するオブジェクトID.</param>
	/// <returns>true : 自プレイヤー / false : それ以外.</returns>
	private bool is_controll_player( FieldObjectId _field_object_id )
	{
		return _field_object_id.toPlayerId == SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId;
	}

	/// <summary>
	/// 対象が存在するかどうか.
	/// </summary>
	/// <param name="_target">判定するターゲット.</param>
	/// <returns>true : 対象がある / false : 対象はいない.</returns>
	private bool is_exist_target( LockonTarget _target )
	{
		if( null == _target )	{ return false; }

		// 自プレイヤーなら保持しているかどうか.
		if( is_controll_player( _target.objectId ) )
		{
			return null != player_target;
		}

		List<LockonTarget> target_list = find_target_list( _target.objectId.objectType );

		if( null == target_list )	{ return false; }

		return target_list.Contains( _target );
	}

	/// <summary>
	/// オブジェクトIDからターゲットを探す.
	/// </summary>
	/// <param name="_object_id">探すオブジェクトのオブジェクトID.</param>
	/// <returns>ターゲット.</returns>
	private LockonTarget find_target( FieldObjectId _object_id )
	{
		// 自プレイヤーならそのまま.
		if( is_controll_player( _object_id ) )
		{
			return player_target;
		}

		List<LockonTarget> target_list = find_target_list( _object_id.objectType );

		if( null == target_list )	{ return null; }

		return target_list.Find( _target =>
		{
			return _target.objectId.Value == _object_id.Value;
		} );
	}

	//------------------ static ------------------

	/// <summary>
	/// ロックオン対象の追加.
	/// </summary>
	/// <param name="_target">追加するターゲット.</param>
	public static void AddTarget( LockonTarget _target )
	{
		// These static calls are no-ops while no instance exists, so targets created or destroyed
		// before or after the manager are dropped quietly.
		if( !IsEntityInstance )		{ return; }

		SingletonDeletable<LockonTargetManager>.Instance.add_target( _target );
	}

	/// <summary>
	/// ロックオン対象の削除.
	/// </summary>
	/// <param name="_object_id">削除対象のオブジェクトID.</param>
	public static void RemoveTarget( FieldObjectId _object_id )
	{
		if( !IsEntityInstance )		{ return; }

		SingletonDeletable<LockonTargetManager>.Instance.remove_target(_object_id);
	}

	/// <summary>
	/// 対象が存在するかどうか.
	/// </summary>
	/// <param name="_target">判定するターゲット.</param>
	/// <returns>true : 対象がある / false : 対象はいないか、破棄されている</returns>
	public static bool IsExistTarget( LockonTarget _target )
	{
		if( !IsEntityInstance )		{ return false; }

		return SingletonDeletable<LockonTargetManager>.Instance.is_exist_target( _target );
	}

	/// <summary>
	/// オブジェクトIDからターゲットを探す.
	/// </summary>
	/// <param name="_object_id">所持しているターゲットを探すオブジェクトのオブジェクトID</param>
	/// <returns> ターゲット.</returns>
	public static LockonTarget FindTarget( FieldObjectId _object_id )
	{
		if( !IsEntityInstance )		{ return null; }

		return SingletonDeletable<LockonTargetManager>.Instance.find_target( _object_id );
	}


	/// <summary>
	/// 自プレイヤーのLockonTargetを作成する.
	/// </summary>
	/// <param name="_target_object">生成時に親とするゲームオブジェクト.</param>
	/// <param name="_target_bone">生成時に親とするボーン.</param>
	/// <param name="_object_id">生成するオブジェクトのID.</param>
	/// <param name="_finish_create_callback">生成が終わった時に呼ばれるメソッド(メソッド引数の配列は長さが0のものが入る).</param>
	public static void CreatePlayerTarget( GameObject _target_object, Transform _target_bone, FieldObjectId _object_id, System.Action<LockonTarget[]> _finish_create_callback)
	{
		// ロックオンターゲットを新規作成.
		Transform lockon_target_transform = _target_object.transform.Find(LOCKON_NODE_NAME);

		// If the node already has a child, nothing is created and the existing target is passed to the callback.
		if( null != lockon_target_transform && 0 < lockon_target_transform.childCount )
		{
			Transform child = lockon_target_transform.GetChild(0);
			LockonTarget tmp_lockon_targets = child.GetComponent<LockonTarget>();
			if( null != _finish_create_callback )	{ _finish_create_callback( new LockonTarget[] { tmp_lockon_targets } ); }
			return;
		}

		// The node has the same name, so the Find above catches a second call once the creator has
		// added its child.
		GameObject target_node = new GameObject( LOCKON_NODE_NAME );
		target_node.transform.SetParent( _target_object.transform, false );
		LockonTargetCreater targetCreater = target_node.GetComponentWithAdd<LockonTargetCreater>();
		LockonTargetParameter param = new LockonTargetParameter();
		
		// 頭のボーンにアタッチする.
		param.TargetBone = _target_bone;
		// Radius is passed through as set; its unit is up to LockonTargetCreater.
		param.Radius = 60;
		targetCreater.SetLockonParameter( param );
		targetCreater.InitalizeSetting( _object_id, false, _finish_create_callback );
	}
}
