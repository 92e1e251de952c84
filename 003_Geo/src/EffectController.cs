/*
 * Loads 3D effect prefabs by effect id, creates instances that carry an EffectHandle, and controls
 * each instance through an integer id. The master data read by LoadResourcePathData maps each id
 * to a resource folder; until it arrives isReady is false, and names without a path are never
 * requested. A load marks the name pending in hashset_load_requests and maps a kickback id to it;
 * the callback clears both and caches the ResourceHolder. Generate calls made before the resource
 * is cached start the load and return -2, so callers retry later. EffectAnchorParameter bundles a
 * target transform with position, rotation and scale offsets.
 */
using UnityEngine;
using System.Collections.Generic;

using Geo.Common;
using Geo.Common.Tools;


/// <summary>
/// エフェクトコントローラ.
/// </summary>
public class EffectController : IReadyCheckable
{
	
// 定数 //
	/// <summary>エフェクトパス.</summary>
	private const string																			PATH_EFFECT				 = "Effect/Effects/";
	/// <summary>リソースパス情報取得import規格.</summary>
	private const	Geo.Common.Tools.TSVTextDataImporter.ImportType	RESOURCE_PATH_MASTER_IMPORT_TYPE	= TSVTextDataImporter.ImportType.ASSET;
	/// <summary>リソースパス情報パス.</summary>
	private static readonly string														RESOURCE_PATH_MASTER_PATH					= "Data/MasterData/" + Geo.MasterData.EffectPathData.MASTER_BASE_NAME;

// エディタ //
	/// <summary>マネージャ.</summary>
	private EffectManager																		manager;
	
// 変数 //
	/// <summary>生成カウント.</summary>
	private int																				id_count				= 0;
	/// <summary>非同期ロードリクエスト数.</summary>
	private	int																				async_load_request_count = 0;
	/// <summary>ロード済みのエフェクトリソース辞書.</summary>
	private Dictionary<string, ResourceHolder>												dict_effect_resources	= new Dictionary<string, ResourceHolder>();
	/// <summary>ロードリクエストされたエフェクトリソースキー辞書.</summary>
	private HashSet<string>														hashset_load_requests	= new HashSet<string>();
	/// <summary>エフェクト辞書.</summary>
	private Dictionary<int, EffectHandle>													dict_effects			= new Dictionary<int,EffectHandle>();
	/// <summary>リソースパス辞書.</summary>
	private Dictionary<string,string>														dict_resource_paths		= new Dictionary<string,string>();
	/// <summary>リソースパス情報ロード制御.</summary>
	private AsyncMasterDataLoader				<Geo.MasterData.EffectPathData>			resource_path_master_data_loader	= new AsyncMasterDataLoader<Geo.MasterData.EffectPathData>();
	/// <summary>ロード待ちコールバック辞書.</summary>
	private Dictionary<int, string>															dict_waiting_callback_id	= new Dictionary<int,string>();


// 関数 //
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_manager">マネージャアタッチ.</param>
	public EffectController( EffectManager _manager )
	{
		// The manager's transform is the scene parent for most instances, and the manager is
		// handed to each EffectHandle.
		manager	= _manager;
	}

	public bool isReady{
		get {
			// Ready once the master data mapping effect ids to resource paths has finished
			// loading; LoadEffects does nothing before that.
			return resource_path_master_data_loader.IsLoadEnd;
		}
	}

	public bool isLoadEnd{
		get {
			// True when no request is pending; a name leaves the pending set in the completion
			// callback whether the load returned a holder or null.
			if( hashset_load_requests.Count > 0 ){ return false; }
			return true;
		}
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void Release()
	{
		RemoveAll();

		foreach( string name in dict_effect_resources.Keys )
		{
			ResourceHolder	effect_resource	= dict_effect_resources[name];
			if( effect_resource != null ){
				// Dispose is called again until IsDisposed reports true, so the holder ends up
				// released even when one call does not finish it.
				while( !effect_resource.IsDisposed ){
					effect_resource.Dispose();
				}
			}
		}
		dict_effect_resources.Clear();
	}

	/// <summary>
	/// リソースパスデータをロードする.
	/// </summary>
	public void LoadResourcePathData()
	{
		// Cached holders are dropped from the dictionary before the path table is reloaded; the
		// loader passes the loaded rows to set_path_data.
		dict_effect_resources.Clear();

		resource_path_master_data_loader.Load( RESOURCE_PATH_MASTER_PATH, RESOURCE_PATH_MASTER_IMPORT_TYPE, set_path_data );
	}

	/// <summary>
	/// 指定IDのエフェクトをロードする.
	/// </summary>
	/// <param name="_effect_ids">ロードするID.</param>
	public void LoadEffects( string[] _effect_ids )
	{
		if( !this.isReady ){ return; }

		for( int i = 0; i < _effect_ids.Length; ++i ){

			string effect_id	= _effect_ids[i];

			if( !dict_resource_paths.ContainsKey( effect_id ) ){ return; }
			
			load_effect_resource( effect_id );
		}
	}

	/// <summary>
	/// エフェクトのロード終了チェック
	/// </summary>
	/// <param name="_effect_names">指定エフェクト名リスト</param>
	/// <returns>[false:未ロード / true:ロード終了]</returns>
	public bool IsEndLoadEffects( string[] _effect_names )
	{
		// Names already loaded or never requested count as finished, and only a pending name makes
		// this false: with "a" loaded and "b" pending, {"a","b"} gives false.
		foreach( var name in _effect_names ){
			if( !dict_effect_resources.ContainsKey(name) ){

				// A missing name that is still pending means loading has not finished.
				if( hashset_load_requests.Contains( name ) ){ return false; }
			}
		}
		return true;
	}
	

	/// <summary>
	/// エフェクト単体ロード.
	/// </summary>
	/// <param name="_effect_id">エフェクトID.</param>
	public void LoadResource( string _effect_id )
	{
		load_effect_resource( _effect_id );
	}

	/// <summary>
	/// ロード終了判定.
	/// </summary>
	public bool IsLoadEnd( string _effect_id )
	{
		// Also true for a name never requested or whose load ended with null, since only a pending
		// request makes it false.
		if( dict_effect_resources.ContainsKey( _effect_id ) ){ return true; }

		return ( !hashset_load_requests.Contains( _effect_id ) );
	}

	/// <summary>
	/// リソースをロードしているか
	/// </summary>
	public bool IsLoaded( string _effect_id )
	{
		if( dict_effect_resources.ContainsKey( _effect_id ) ){ return true; }

		bool		is_loaded		= true;

		// True when the holder is stored or a request for it is still pending; false only when
		// neither holds.
		return ( hashset_load_requests.Contains( _effect_id ) == is_loaded );
	}

	/// <summary>
	/// ロードデータの登録
	/// </summary>
	/// <param name="_loaded_master_datas">ロードデータ群</param>
	/// <returns>[true:正常登録 / false: それ以外]</returns>
	private bool set_path_data( Geo.MasterData.EffectPathData[] _loaded_master_datas )
	{
		// Null or empty data leaves the path table unchanged and returns false.
		if( _loaded_master_datas == null || _loaded_master_datas.Length == 0 ){ return false; }

		for( int i = 0; i < _loaded_master_datas.Length; ++i ){

			Geo.MasterData.EffectPathData	data	= _loaded_master_datas[i];

			// For a repeated EffectID the first row wins and later rows are skipped.
			if( dict_resource_paths.ContainsKey( data.EffectID ) ){ continue; }

			dict_resource_paths.Add( data.EffectID, data.ResourcePath );
		}
		
		return true;
	}

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_pos">配置位置.</paramref>
	/// <paramref name="_rotation">角度.</paramref>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <returns>[-1:生成失敗 / -2:ロード未開始 / それ以外:生成成功]</returns>
	public int Generate( string _name, Transform _parent, Vector3 _pos, Quaternion _rotation, Camera _camera, float _local_scale )
	{
		// Uses no field object and places the instance under the manager's transform.
		return generate( FieldObjectId.InvalidFieldObjectId, _name, _parent, true, _pos, _rotation, _camera, _local_scale );
	}

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_field_object_id">連結させるフィールドオブジェクトID.</param>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_pos">配置位置.</paramref>
	/// <paramref name="_rotation">角度.</paramref>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <returns>[-1:生成失敗 / -2:ロード未開始 / それ以外:生成成功]</returns>
	public int Generate( FieldObjectId _field_object_id, string _name, Transform _parent, Vector3 _pos, Quaternion _rotation, Camera _camera, float _local_scale )
	{
		return generate( _field_object_id, _name, _parent, true, _pos, _rotation, _camera, _local_scale );
	}

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_pos">配置位置.</paramref>
	/// <paramref name="_rotation">角度.</paramref>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <returns>[-1:生成失敗 / -2:ロード未開始 / それ以外:生成成功]</returns>
	public int GenerateScreenEffect( string _name, Transform _parent, Vector2 _pos, Quaternion _rotation, Camera _camera )
	{
		// The Vector2 position converts to a Vector3 with z = 0, and false makes the instance a
		// child of _parent instead of the manager.
		return generate( _name, _parent, false, _pos, _rotation, _camera, 1.0f );
	}
	
	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_set_parent_manager">マネージャに親子付けするか.</paramref>
	/// <paramref name="_pos">配置位置.</paramref>
	/// <paramref name="_rotation">角度.</paramref>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <returns>[-1:生成失敗 / -2:ロード未開始 / それ以外:生成成功]</returns>
	private int generate( string _effect_id, Transform _parent, bool _set_parent_manager, Vector3 _pos, Quaternion _rotation, Camera _camera, float _local_scale )
	{
		return generate( FieldObjectId.InvalidFieldObjectId, _effect_id, _parent, _set_parent_manager, _pos, _rotation, _camera, _local_scale );
	}

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="_field_object_id">連結させるフィールドオブジェクトID.</param>
	/// <param name="_name">生成エフェクト名.</param>
	/// <param name="_parent">親Transform.<param>
	/// <paramref name="_set_parent_manager">マネージャに親子付けするか.</paramref>
	/// <paramref name="_pos">配置位置.</paramref>
	/// <paramref name="_rotation">角度.</paramref>
	/// <paramref name="_camera">参照カメラ.</paramref>
	/// <returns>[-1:生成失敗 / -2:ロード未開始 / それ以外:生成成功]</returns>
	private int generate( FieldObjectId _field_object_id, string _effect_id, Transform _parent, bool _set_parent_manager, Vector3 _pos, Quaternion _rotation, Camera _camera, float _local_scale )
	{
		// -1 means failure; -2 means the resource was not cached and a load has just been
		// requested, so the caller can retry once IsLoadEnd is true.
		int	generate_id	= -1;

		if( !dict_effect_resources.ContainsKey( _effect_id ) ){

			load_effect_resource( _effect_id );

			generate_id	= -2;
			return generate_id;
		}

		GameObject	resource	= ResourceHolder.GetResource<GameObject>( dict_effect_resources[_effect_id] );
		if( null == resource ){ return generate_id; }

		GameObject	effect	= UnityEngine.Object.Instantiate( resource ) as GameObject;
		if( null == effect ){ return generate_id; }

		// ハンドルを取得.
		EffectHandle	ehandle	= effect.GetComponent<EffectHandle>();
		// The prefab root must carry an EffectHandle; otherwise the new instance is destroyed and
		// -1 returned.
		if( null == ehandle ){ UnityEngine.Object.Destroy( effect );	return generate_id; }

		// 辞書へ登録.
		generate_id	= add_dict_effects( ehandle );
		
		// 初期化
		ehandle.SetID( generate_id );
		ehandle.SetManager( manager );
		ehandle.SetCamera( _camera );
		// With _set_parent_manager true, _parent goes to Init and the object itself sits under
		// manager.transform; with false, Init gets null and the object goes under _parent.
		// SetParent with false keeps local values instead of the world position.
		Transform	effect_parent	= ( _set_parent_manager ) ? _parent : null;
		ehandle.Init( _field_object_id, effect_parent, _pos, _rotation, _local_scale );
		ehandle.Disable();

		Transform	set_parent		= ( _set_parent_manager ) ? manager.transform : _parent;
		ehandle.transform.SetParent( set_parent, false );

		return generate_id;
	}
	
	
	/// <summary>
	/// 必要なエフェクトのロード.
	/// </summary>
	/// <param name="_effect_id">エフェクト名.</param>
	private void load_effect_resource( string _effect_id )
	{
		// Names absent from the path table are never requested, so generate keeps returning -2 for
		// them.
		if( !dict_resource_paths.ContainsKey( _effect_id ) ){ return; }
		if( hashset_load_requests.Contains( _effect_id ) ){ return; }

		async_load_request_count ++;
		// The running request count doubles as the kickback id: the first request gets 1, the
		// second 2.
		int kickback_id	= async_load_request_count;
		dict_waiting_callback_id.Add( kickback_id, _effect_id );

		string		load_dir_path	= dict_resource_paths[_effect_id];
		// IndexOf starting at the last index checks only the final character: path "Hit" with id
		// "hit01" gives "Effect/Effects/Hit/hit01", and "Hit/" is left as it is.
		if( load_dir_path.IndexOf( "/", load_dir_path.Length - 1 ) == -1 ){
			load_dir_path	+= "/";
		}
		string		load_path		= PATH_EFFECT + load_dir_path + _effect_id;

		Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<GameObject>(
			load_path,
			kickback_id,
			this.callback_load_effect_resource
		);

		// Added after the request call; the set marks the name as pending, so later requests
		// for it are skipped above.
		hashset_load_requests.Add( _effect_id );
	}

	/// <summary>
	/// エフェクトリソースロード完了コールバック.
	/// </summary>
	/// <param name="_load_object">ロードオブジェクト.</param>
	private void callback_load_effect_resource( ResourceHolder _load_object, int _kickback_id )
	{
		// A kickback id that is not waiting is ignored, so a repeated callback changes nothing.
		if( !dict_waiting_callback_id.ContainsKey( _kickback_id ) ){ return; }

		string	effect_id	= dict_waiting_callback_id[ _kickback_id ];
		dict_waiting_callback_id.Remove( _kickback_id ); 
		// Pending state is cleared before the null check, so after a failed load isLoadEnd and
		// IsLoadEnd report true and a later call may request the name again.
		hashset_load_requests.Remove( effect_id );

		// ※_load_object == nullは発生しないが一応.
		if( _load_object == null ){ return; }

		// A holder already stored for the name is kept, and the new one is not added.
		if( !dict_effect_resources.ContainsKey( effect_id ) ){
			dict_effect_resources.Add( effect_id, _load_object );
		}
	}

	/// <summary>
	/// 軌跡エフェクト専用の生成メソッド.
	/// </summary>
	/// <param name="_field_object_id">連結させるフィールドオブジェクトID</param>
	/// <param name="_effect_id">使用するエフェクトのID.</param>
	/// <param name="_pos">配置位置.</param>
	/// <param name="_parent">親Transform.<param>
	/// <returns>[-1:生成失敗 / -2:ロード未開始 / それ以外:生成成功]</returns>
	public int GenerateTrail( FieldObjectId _field_object_id, string _effect_id, Vector3 _pos, Transform _parent )
	{
		int	generate_id	= -1;

		if( !dict_effect_resources.ContainsKey( _effect_id ) ){
			load_effect_resource( _effect_id );

			generate_id	= -2;
			return generate_id;
		}

		GameObject	resource	= ResourceHolder.GetResource<GameObject>( dict_effect_resources[_effect_id] );

		GameObject	effect	= UnityEngine.Object.Instantiate( resource ) as GameObject;
		if( null == effect ){ return generate_id; }

		// ハンドルを取得.
		EffectHandle	ehandle	= effect.GetComponent<EffectHandle>();
		// Only prefabs whose handle type is BetterTrail are accepted; any other instance is
		// destroyed and -1 returned.
		if( null == ehandle || ehandle.type != EFFECT_TYPE.BetterTrail ){ UnityEngine.Object.Destroy( effect );	return generate_id; }

		// 辞書へ登録.
		generate_id	= add_dict_effects( ehandle );
		
		// 初期化
		ehandle.SetID( generate_id );
		ehandle.SetManager( manager );
		// The trail gets _parent through Init with no rotation and unit scale, while the object
		// itself is placed under the manager.
		ehandle.Init( _field_object_id, _parent, _pos, Quaternion.identity, 1.0f );
		ehandle.Disable();

		ehandle.transform.SetParent( manager.transform, false );

		return generate_id;
	}


	/// <summary>
	/// エフェクト破棄.
	/// </summary>
	/// <param name="_effect_id">リソースID.</param>
	/// <returns>[0:成功 / -2:未ロード]</returns>
	public int DisposeEffect( string _effect_id )
	{
		// A name not cached gets its load requested and returns -2, the same convention as
		// generate.
		if( !dict_effect_resources.ContainsKey( _effect_id ) ){
			load_effect_resource( _effect_id );

			int	return_value	= -2;
			return return_value;
		}

		ResourceHolder	effect_holder	= dict_effect_resources[_effect_id];
		// The holder leaves the cache only if Dispose leaves it disposed; otherwise it stays
		// stored under the same name.
		effect_holder.Dispose();

		if( effect_holder.IsDisposed ){
			dict_effect_resources.Remove( _effect_id );
		}

		return 0;
	}

	/// <summary>
	/// 辞書へエフェクト登録.
	/// </summary>
	/// <param name="_effect">エフェクト.</param>
	/// <returns>登録したID.</returns>
	private int add_dict_effects( EffectHandle _effect )
	{
		// The do-while skips ids still in use: with id_count at 3 and ids 4 and 5 registered, the
		// new effect gets 6.
		do{ id_count ++;	}while( dict_effects.ContainsKey( id_count ) );
		dict_effects.Add( id_count, _effect );

		return id_count;
	}

	/// <summary>
	/// 指定したエフェクトが存在しているか
	/// </summary>
	/// <param name="_id">エフェクトID</param>
	/// <returns>[false:削除 / true:存在]</returns>
	public bool IsExist( int _id )
	{
		bool	is_exist	= false;

		if( !dict_effects.ContainsKey(_id) ){ return is_exist; }

		// A destroyed Unity object compares equal to null, so its entry gives false but stays in
		// the dictionary.
		is_exist	= ( dict_effects[_id] != null );

		return is_exist;
	}


	/// <summary>
	/// エフェクトが再生可能な状態か
	/// ※ルート親を持っているエフェクトで、その親が再生不可な場合は再生しない
	/// </summary>
	public bool IsRenderer( int _id )
	{
		if( !dict_effects.ContainsKey(_id) ){ return false; }

		EffectHandle	eti_effect = dict_effects[_id];
		if ( null == eti_effect ) { return false; }

		// Unknown ids and destroyed objects give false; otherwise the handle's isRenderer decides.
		return eti_effect.isRenderer;
	}

	/// <summary>
	/// エフェクト再生.
	/// </summary>
	/// <param name="_id">再生するエフェクトID.</param>
	public void Play( int _id )
	{
		if( !dict_effects.ContainsKey(_id) ){ return; }

		EffectHandle	eti_effect = dict_effects[_id];
		// A stale entry for a destroyed object is removed instead of being enabled.
		if ( eti_effect == null ) { dict_effects.Remove(_id); return; }

		eti_effect.Enable();
	}

	/// <summary>
	/// エフェクト停止.
	/// </summary>
	/// <param name="_id">停止するエフェクトID.</param>
	public void Stop( int _id )
	{
		if( !dict_effects.ContainsKey(_id) ){ return; }

		EffectHandle	eti_effect = dict_effects[_id];
		if ( eti_effect == null ) { dict_effects.Remove(_id); return; }

		eti_effect.Disable();
	}

	/// <summary>
	/// 全エフェクトを削除する
	/// </summary>
	public void RemoveAll()
	{
		// The dictionary is cleared only after the loop, since changing it inside foreach would
		// throw.
		foreach( KeyValuePair<int, EffectHandle> pair in dict_effects )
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
		// Unity defers Destroy to the end of the frame, but the id is unregistered at once.
		UnityEngine.Object.Destroy( eti_effect );

		dict_effects.Remove(_id);
	}

	/// <summary>
	/// トレイルエフェクトを一時停止する
	/// ※トレイルエフェクトのみの対応
	/// </summary>
	public void TrailPause( int _id )
	{
		EffectHandle	effect;
		// TryGetValue does the lookup once; a null handle drops its stale entry.
		if( !dict_effects.TryGetValue( _id, out effect ) ){ return; }

		if ( effect == null ) { dict_effects.Remove(_id); return; }

		effect.TrailPause();
	}

	/// <summary>
	/// トレイルエフェクトを再開させる
	/// ※トレイルエフェクトのみの対応
	/// </summary>
	public void TrailRedume( int _id )
	{
		EffectHandle	effect;
		if( !dict_effects.TryGetValue( _id, out effect ) ){ return; }

		if ( effect == null ) { dict_effects.Remove(_id); return; }

		effect.TrailReduce();
	}


	/// <summary>
	/// ループエフェクトか
	/// </summary>
	public bool IsLoop( int _id )
	{
		// IsExist confirms the key exists and the handle is not null, so the indexer below cannot
		// fail; unknown or destroyed ids give false here and are ignored by the setters that
		// follow.
		if( !IsExist( _id ) ){ return false; }

		return dict_effects[_id].isLoop;
	}

	/// <summary>
	/// 寿命を変更する
	/// </summary>
	public void SetLifeTime( int _id, float _time )
	{
		if( !IsExist( _id ) ) { return; }

		dict_effects[_id].SetLifeTime( _time );
	}
	

	/// <summary>
	/// ビルボード用パラメータ設定
	/// </summary>
	public void SetBillboardParams( int _id, float _rot_angle )
	{
		if( !IsExist( _id ) ) { return; }

		dict_effects[_id].SetBillboardRotation( _rot_angle );
	}


	/// <summary>
	/// トレイル中エフェクトのパラメータを書き換える
	/// </summary>
	public void SetTrailParameters( int _id, TrailEffectParameter _trail_param )
	{
		if( !IsExist( _id ) ) { return; }

		dict_effects[_id].SetTrailParameter( _trail_param );
		return;
	}
}


/// <summary>
/// エフェクトアンカーパラメータ.
/// </summary>
public class EffectAnchorParameter
{
	/// <summary>
	/// All fields are readonly and set once in the constructor.
	/// </summary>
	public readonly Transform	target; 
	public readonly Vector3		offsetPosition;
	public readonly Quaternion	offsetRotation;
	public readonly Vector3		effectScale; 


	/// <summary>
	/// フィールドオブジェクトアタッチ.
	/// </summary>
	/// <param name="_target">対象のトランスフォーム.</param>
	/// <param name="_position">ワールド座標オフセット.</param>
	/// <param name="_rotation">ローカル回転オフセット.</param>
	/// <param name="_scale">エフェクトスケール.</param>
	public EffectAnchorParameter( Transform _target, Vector3 _position, Quaternion _rotation, float _scale )
	{
		target			= _target;
		offsetPosition	= _position;
		// The single factor becomes a uniform scale: 2 gives (2, 2, 2).
		effectScale		= Vector3.one;		effectScale	*= _scale;
		offsetRotation	= _rotation;
		
	}
}
