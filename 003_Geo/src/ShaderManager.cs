/*
 * Loads a fixed list of shaders asynchronously at startup through ResourceManager and caches them
 * by name. Each load passes its array index as the kickback id, so the callback can map the result
 * back to its name. The startup coroutine yields until every listed name is in the cache. Find
 * serves cached shaders and falls back to Shader.Find for anything else.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シェーダマネージャ
/// </summary>
public class ShaderManager: SingletonMonoBehaviour<ShaderManager>
{
	//---------------------------------------------------------
	// Private.
	//---------------------------------------------------------
	//! コモンエフェクトセッティング
	private static readonly ShaderSetting[] COMMON_SHADER_SETTINGS = new ShaderSetting[]{
		new ShaderSetting( "geo/chara/Arms",				"Shaders/geo/Chara/Arms" ),
		new ShaderSetting( "geo/chara/Chara",				"Shaders/geo/Chara/Chara" ),
		new ShaderSetting( "geo/chara/Eye",					"Shaders/geo/Chara/Eye" ),
		new ShaderSetting( "geo/chara/Hair",				"Shaders/geo/Chara/Hair" ),
		new ShaderSetting( "geo/chara/Skin",				"Shaders/geo/Chara/Skin" ),
		new ShaderSetting( "geo/chara/Enemy",				"Shaders/geo/Chara/Enemy" ),
		new ShaderSetting( "geo/chara/Enemy_Alpha",			"Shaders/geo/Chara/Enemy_Alpha" ),
		new ShaderSetting( "geo/chara/Enemy_Cutout",		"Shaders/geo/Chara/Enemy_Cutout" ),
		new ShaderSetting( "geo/chara/Enemy_Cutout_Alpha",	"Shaders/geo/Chara/Enemy_Cutout_Alpha" ),
	};

	//! リソース
	Dictionary<string, Shader> loaded_shader = new Dictionary<string, Shader>();

	//---------------------------------------------------------
	// Public.
	//---------------------------------------------------------
	// 初期処理
	void Awake()
	{
		// Parents this object under the "SysManager" object.
		SetParent( "SysManager" );
	}

	// 初回ロード
	public IEnumerator LoadInitialDataCoroutine()
	{
		// コモンシェーダ読込
		yield return StartCoroutine( load_common_shader_coroutine() );
	}

	//----------------------------------------------------------
	/// <summary>
	/// シャドー追加
	/// </summary>
	/// <param name="_name">Name.</param>
	/// <param name="_shader">Shader.</param>
	public void Add( string _name, Shader _shader )
	{
		// A later Add with an existing name replaces the cached shader.
		if( loaded_shader.ContainsKey(_name) ) {
			loaded_shader[ _name ] = _shader;
		} else {
			loaded_shader.Add( _name, _shader );
		}
	}

	//----------------------------------------------------------
	/// <summary>
	/// シャドー検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="_name">Name.</param>
	public Shader Find( string _name )
	{
		// 登録されていなかったら
		if( false == loaded_shader.ContainsKey( _name ) ) {
			// Uncached names go to Unity's built-in lookup, so the result can be null.
			return Shader.Find(_name);
		}

		// リソースが見つかっていればそれを返す
		return loaded_shader[ _name ];
	}

	//----------------------------------------------------------
	/// <summary>
	/// コモンシェーダの読込完了コンテキスト
	/// </summary>
	/// <returns>The common shader coroutine.</returns>
	IEnumerator load_common_shader_coroutine()
	{
		// 配列初期化
		loaded_shader.Clear();

		// ゲーム起動時にロードするresources読み込み
		request_load_on_gamestart();

		// 読み込み完了待ち
		while( false == is_end_load_on_gamestart() ) { yield return null; }
	}

	/// <summary>
	/// Passes each setting's index as the kickback id that on_load_shader_resource uses to find its
	/// name.
	/// </summary>
	void request_load_on_gamestart()
	{
		// ゲーム起動時コモンリソースのロード
		for( int loop = 0; loop < COMMON_SHADER_SETTINGS.Length; ++loop ) {
			ShaderSetting setting = COMMON_SHADER_SETTINGS[ loop ];
			ResourceManager.Instance.LoadResourceAsync<Shader>( setting.path, loop, this.on_load_shader_resource );
		}
	}
	/// <summary>
	/// Completion means every listed name is cached. A load that yields no shader never adds its
	/// name, so the wait keeps going.
	/// </summary>
	bool is_end_load_on_gamestart()
	{
		for( int loop = 0; loop < COMMON_SHADER_SETTINGS.Length; ++loop ) {
			ShaderSetting setting = COMMON_SHADER_SETTINGS[ loop ];

			// 登録有無をチェックし、未登録の場合は未完了とする
			if( false == loaded_shader.ContainsKey( setting.name ) ) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// GetResource is the null-safe static form, so a null holder ends here without a cache entry.
	/// </summary>
	void on_load_shader_resource( ResourceHolder _resource_holder, int _kickback_id )
	{
		Shader shader = ResourceHolder.GetResource<Shader>( _resource_holder );
		if( null == shader ) {
			return;
		}

		// リソース管理に追加
		Add( COMMON_SHADER_SETTINGS[ _kickback_id ].name, shader );
	}

	//--------------------------------------------------------
	// Private struct.
	//--------------------------------------------------------
	private struct ShaderSetting
	{
		/// <summary>
		/// Pairs the lookup name used by Find with the resource path passed to the loader.
		/// </summary>
		public ShaderSetting( string _name, string _path )
		{
			name	= _name;
			path	= _path;
		}

		public string name{ get; private set; }
		public string path{ get; private set; }
	}
}
