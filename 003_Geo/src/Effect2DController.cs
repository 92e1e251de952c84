/*
 * Loads 2D effect prefabs asynchronously through ResourceManager, keeps each loaded ResourceHolder
 * by effect name, and turns them into numbered instances placed under a caller's transform. A
 * request stays in dict_waiting_callback_id from load_effect_resource until its callback removes
 * it, and IsEndLoadEffects watches that dictionary. Callers are expected to run LoadFieldEffects,
 * wait for IsEndLoadEffects, then call Generate, whose returned id is what Play, Stop and Remove
 * take. Release destroys every instance before it disposes the holders they were made from.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 2Dエフェクト管理.
/// </summary>
public class Effect2DController {

// 定数 //
	/// <summary>エフェクトが格納されたディレクトリ.</summary>
	private const string	PATH_EFFECT			= "2DEffects/Prefab/";

	/// <summary>無効なID.</summary>
	public const int		INVALID_ID			= 0;
	/// <summary>最大のエフェクトID.</summary>
	private const int		MAX_EFFECT_ID		= int.MaxValue - 1;

	
// 変数 //
	/// <summary>作成したエフェクト数.</summary>
	private int								current_create_effect_id	= 0;

	/// <summary>非同期ロードリクエスト数.</summary>
	private	int								async_load_request_count		= 0;

	/// <summary>エフェクトリソース辞書.</summary>
	private Dictionary<string, ResourceHolder>	dict_effect_resources	= new Dictionary<string,ResourceHolder>();

	/// <summary>エフェクト辞書.</summary>
	private Dictionary<int, GameObject>			dict_effects			= new Dictionary<int,GameObject>();

	/// <summary>ロード待ちコールバック辞書.</summary>
	private Dictionary<int, string>					dict_waiting_callback_id	= new Dictionary<int,string>();
	


// 関数 //
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public Effect2DController()
	{

	}

	/// <summary>
	/// ロード終了判定.
	/// </summary>
	public bool IsLoadEnd( string _effect_id )
	{
		// True only once register_effect_resource has stored the holder; a request still in flight
		// gives false.
		return dict_effect_resources.ContainsKey( _effect_id );
	}

	/// <summary>
	/// ロード終了判定.
	/// </summary>
	public bool IsEndLoadEffects()
	{
		// True when nothing is waiting; a stored result and a null result both remove the waiting
		// entry, so a failed load does not keep this false.
		return ( dict_waiting_callback_id.Count <= 0 );
	}


	/// <summary>
	/// フィールドのエフェクトロード..
	/// </summary>
	public void LoadFieldEffects()
	{
		var effect_names	= Effect2DNamesAtField.GetNames();

		foreach( string name in effect_names ){
			
			// Names already loaded or already waiting are skipped inside load_effect_resource, so
			// calling this twice sends no duplicate requests.
			load_effect_resource( name );
		}
	}
	
	/// <summary>
	/// 必要なエフェクトのロード.
	/// </summary>
	/// <param name="_effect_id">エフェクト名.</param>
	private void load_effect_resource( string _effect_id )
	{
		if( IsLoadEnd( _effect_id ) ){ return; }
		// ContainsValue scans every waiting entry; it stops a second request for a name whose
		// first request is still pending.
		if( dict_waiting_callback_id.ContainsValue( _effect_id ) ){ return; }

		async_load_request_count ++;
		// The running request count doubles as the kickback id: the first request gets 1, the
		// second 2, and the callback maps its id back to the effect name through
		// dict_waiting_callback_id.
		int kickback_id	= async_load_request_count;
		dict_waiting_callback_id.Add( kickback_id, _effect_id );

		string load_path	= PATH_EFFECT + _effect_id;
		
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
			load_path,
			kickback_id,
			this.callback_load_effect_resource,
			ResourceManager.ResourceLocation.Auto
		);
	}

	/// <summary>
	/// エフェクトリソースロード完了コールバック.
	/// </summary>
	/// <param name="_load_object">ロードオブジェクト.</param>
	/// <param name="_kickback_id">コールバックID.</param>
	private void callback_load_effect_resource( ResourceHolder _load_object, int _kickback_id )
	{
		// A null result only clears the waiting entry, so IsLoadEnd stays false for that name and
		// a later LoadFieldEffects may request it again.
		if( _load_object == null ){ dict_waiting_callback_id.Remove( _kickback_id );	return; }

		register_effect_resource( _kickback_id, _load_object );
	}

	/// <summary>
	/// ロードリソースの登録.
	/// </summary>
	/// <param name="_waiting_key">待ち受けキー.</param>
	/// <param name="_load_object">ロードリソース.</param>
	/// <returns>[flase:過登録 / true:登録成功]</returns>
	private bool register_effect_resource( int _waiting_key, ResourceHolder _load_object )
	{
		// An id that is no longer waiting returns false and leaves both dictionaries unchanged.
		if( !dict_waiting_callback_id.ContainsKey( _waiting_key ) ){ return false; }

		string	effect_id	= dict_waiting_callback_id[ _waiting_key ];
		dict_waiting_callback_id.Remove( _waiting_key ); 

		// Add throws on a duplicate name; the checks in load_effect_resource keep one request per
		// name, so each name is stored once.
		dict_effect_resources.Add( effect_id, _load_object );

		return true;
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
	{
		// Instances are destroyed first, before the holders they were instantiated from are
		// disposed.
		RemoveAll();

		foreach( string name in dict_effect_resources.Keys )
		{
			ResourceHolder	effect_resource	= dict_effect_resources[name];
			if( effect_resource != null ){

				effect_resource.Dispose();
			}
		}
		dict_effect_resources.Clear();
	}

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <paramref name="_anchor_pos">配置位置.</paramref>
	/// <returns>[0:生成失敗 / それ以外:生成成功]</returns>
	public int Generate( string _effect_id, Vector2 _anchor_pos, Transform _parent, Vector2 _scale )
	{
		int	generate_id	= INVALID_ID;
		if( null == _parent ){ return generate_id; }

		// The effect must already be loaded: the dictionary indexer throws KeyNotFoundException
		// for a name not yet stored, so check IsLoadEnd or IsEndLoadEffects first.
		GameObject	resource	= ResourceHolder.GetResource<GameObject>( dict_effect_resources[_effect_id] );

		GameObject	effect	= UnityEngine.Object.Instantiate( resource ) as GameObject;
		if( null == effect ){ return generate_id; }

		// 辞書へ登録.
		generate_id	= add_dict_effects( effect );
		
		// The instance stays inactive until Play is called with the returned id; SetParent with
		// false keeps local values, so the anchored position and scale set next are relative to
		// _parent.
		effect.SetActive( false );
		effect.transform.SetParent( _parent, false );
		RectTransform	rect_trans	= effect.GetComponentWithAdd<RectTransform>();
		rect_trans.anchoredPosition	= _anchor_pos;
		rect_trans.localScale		= _scale;

		return generate_id;
	}

	/// <summary>
	/// 辞書へエフェクト登録.
	/// </summary>
	/// <param name="_effect">エフェクト.</param>
	/// <returns>登録したID.</returns>
	private int add_dict_effects( GameObject _effect )
	{
		// Ids start at 1 and count up; once int.MaxValue - 1 has been handed out, the next
		// increment reaches int.MaxValue, exceeds MAX_EFFECT_ID and sets the counter to 0.
		current_create_effect_id ++;
		if( current_create_effect_id > MAX_EFFECT_ID ){
			current_create_effect_id	= 0;
		}

		dict_effects.Add( current_create_effect_id, _effect );

		return current_create_effect_id;
	}

	/// <summary>
	/// エフェクト再生.
	/// </summary>
	/// <param name="_id">再生するエフェクトID.</param>
	public void Play( int _id )
	{
		if( !dict_effects.ContainsKey(_id) ){ return; }

		GameObject	eti_effect = dict_effects[_id];
		// A Unity object destroyed elsewhere compares equal to null, so the stale entry is dropped
		// here instead of being activated.
		if ( eti_effect == null ) { dict_effects.Remove(_id); return; }

		eti_effect.SetActive(true);
	}

	/// <summary>
	/// エフェクト停止.
	/// </summary>
	/// <param name="_id">停止するエフェクトID.</param>
	public void Stop( int _id )
	{
		if( !dict_effects.ContainsKey(_id) ){ return; }

		GameObject	eti_effect = dict_effects[_id];
		if ( eti_effect == null ) { dict_effects.Remove(_id); return; }

		eti_effect.SetActive(false);
	}

	/// <summary>
	/// 全エフェクトを削除する
	/// </summary>
	public void RemoveAll()
	{
		// The dictionary is cleared only after the loop, since changing it inside foreach would
		// throw.
		foreach( KeyValuePair<int, GameObject> pair in dict_effects )
		{
			if( pair.Value != null ) 
			{
				UnityEngine.Object.Destroy(pair.Value.gameObject);
			}
		}
		
		dict_effects.Clear();
	}

	/// <summary>
	/// エフェクト削除.
	/// </summary>
	/// <param name="_id">削除するエフェクトID.</param>
	public void Remove( int _id )
	{
		if( !dict_effects.ContainsKey(_id) ){ return; }

		// An entry whose object was already destroyed is removed with a warning and nothing is
		// destroyed.
		if ( dict_effects[_id] == null )
		{
			dict_effects.Remove(_id);
			Debug.LogWarning( "Remove target is NULL (id : " + _id + ")" );
			return;
		}

		GameObject	eti_effect	= dict_effects[_id].gameObject;
		// Unity defers Destroy to the end of the frame, but the id is unregistered at once, so
		// Play or Stop with it afterwards do nothing.
		UnityEngine.Object.Destroy( eti_effect );

		dict_effects.Remove(_id);
	}
}
