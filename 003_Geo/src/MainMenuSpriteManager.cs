/*
 * Caches background sprites for the world map, area maps and mission maps, loading their textures
 * asynchronously through ResourceManager. World and area loads are started with the Load methods,
 * tracked by the two counters behind isLoadEnd, and read back later with the Get methods; both
 * caches are keyed by the background file name resolved from the map ID. Mission-map requests
 * instead hand in an Image, which the load callback fills directly. Each holder that yields a
 * texture is kept so UnloadAll can dispose it while clearing the caches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メインメニューで動的にロードする画像リソースの管理クラス
/// ここでキャッシュを持っているのは
/// "説明：現在は「なんちゃって」キャッシュを利用しています" 
/// ので「って」ここでちゃんと管理します
/// </summary>
public class MainMenuSpriteManager : SingletonDeletableMonoBehaviour<MainMenuSpriteManager>
{
	private const string path_root = "MainMenu/";                       // メインメニュー関連のリソース管理ディレクトリ
	private const string path_world = "WorldMap/";                      // ワールドマップの背景管理ディレクトリ
	private const string path_area = "AreaMap/";                        // エリアマップの背景管理ディレクトリ
	private const string path_mission_map = "MissionMap/";              // ミッションマップの背景管理ディレクトリ

	private int load_end_count;                                         // ロードが完了した回数
	private int register_load_count;                                    // 監視対象に登録されたロードの回数

	/// <summary>
	/// ロードが完了したかどうか
	/// 成功と失敗関係なく、自分が監視対象として登録した回数分のロード完了が呼ばれるとTrue
	/// </summary>
	public bool isLoadEnd
	{
		get
		{
			// Only world and area loads move these counters; mission-map loads never do. E.g. with
			// three loads registered and two callbacks back, 2 >= 3 is false.
			return load_end_count >= register_load_count;
		}
	}

	private Dictionary<string, Sprite> dic_world_sprite   = new Dictionary<string, Sprite>();               // [世界地図]ロード済みスプライトコンテナ
	private Dictionary<string, Sprite> dic_area_sprite    = new Dictionary<string, Sprite>();                // [エリア地図]ロード済みスプライトコンテナ
	private Dictionary<FieldModelId, Sprite> dic_mission_map_sprite = new Dictionary<FieldModelId, Sprite>();       // [ミッションマップ]ロード済みのスプライトコンテナ
	/// <summary>
	/// Pending mission-map requests, keyed by the int value of the FieldModelId, each holding the
	/// Image that receives the sprite when the texture arrives.
	/// </summary>
	private Dictionary<int, UnityEngine.UI.Image> dic_loading_stack_mission_map = new Dictionary<int, UnityEngine.UI.Image>();

	private List<ResourceHolder> loaded_resources = new List<ResourceHolder>();       // 解放用 取得した分を格納しておく

	// ================================================================================ //
	private void Awake()
	{
		SetParent( "MainMenuManager" );
	}


	// ================================================================================ //
	// 世界地図
	// ================================================================================ //
	public Sprite GetWorldMapSprite( int _worldmap_id )
	{
		// Yields null while the load is still pending, because the cache holds a null placeholder.
		// It also yields null when the load failed, since a failed callback leaves that
		// placeholder in place.
		string file_name = MasterDataManager.worldmapData.GetBackGroundName( _worldmap_id );
		if( string.IsNullOrEmpty( file_name ) )
		{
			return null;
		}

		Sprite spr;
		if( dic_world_sprite.TryGetValue( file_name, out spr ) )
		{
			return spr;
		}
		return null;
	}


	public void LoadWorldSprite( int _worldmap_id )
	{
		string file_name = MasterDataManager.worldmapData.GetBackGroundName( _worldmap_id );     // ワールドマップはファイル名ではなく世界地図IDで参照するためそっちを解決する
		if( string.IsNullOrEmpty( file_name ) )
		{
			return;
		}

		if( dic_world_sprite.ContainsKey( file_name ) )
		{
			return;
		}

		// The null placeholder marks the file as requested, so the ContainsKey check drops repeat
		// calls. It is replaced only on success, so a failed file is not requested again until
		// UnloadAll clears the cache.
		dic_world_sprite.Add( file_name, null );
		string asset_path = path_root + path_world + file_name;     // ロードするアセット情報

		++register_load_count;
		// The world map ID travels as the kickback ID so the callback can resolve the same file
		// name again.
		ResourceManager.Instance.LoadResourceAsync<Texture2D>( asset_path, _worldmap_id, load_callback_world_map, ResourceManager.ResourceLocation.Auto );
	}


	private void load_callback_world_map( ResourceHolder _load_object, int _kickback_id )
	{
		// Counted before any early return, so isLoadEnd turns true even for failed or unresolvable
		// loads.
		++load_end_count;

		string file_name = MasterDataManager.worldmapData.GetBackGroundName( _kickback_id );
		if( string.IsNullOrEmpty( file_name ) )
		{
			return;
		}

		// キックバックしてきたリソースを保存(管理)
		Texture2D texture = ResourceHolder.GetResource<Texture2D>( _load_object );
		if( texture == null )
		{
			return;
		}
		// Only holders that yielded a texture are kept for UnloadAll to dispose. The sprite below
		// spans the whole texture, with its pivot at the bottom-left corner.
		loaded_resources.Add( _load_object );

		// スプライトで保存
		Sprite sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), Vector2.zero );
		if( sprite == null )
		{
			return;
		}
		dic_world_sprite[file_name] = sprite;
	}


	// ================================================================================ //
	// エリアマップ
	// ================================================================================ //
	public Sprite GetAreaMapSprite( int _area_id )
	{
		string file_name = MasterDataManager.areamapData.GetAreaMapFileNameBG( _area_id );
		if( string.IsNullOrEmpty( file_name ) )
		{
			return null;
		}

		Sprite spr;
		if( dic_area_sprite.TryGetValue( file_name, out spr ) )
		{
			return spr;
		}
		return null;
	}


	public void LoadAreaSprite( int _area_id )
	{
		string file_name = MasterDataManager.areamapData.GetAreaMapFileNameBG( _area_id );
		if( string.IsNullOrEmpty( file_name ) )
		{
			return;
		}

		if( dic_area_sprite.ContainsKey( file_name ) )
		{
			return;
		}

		dic_area_sprite.Add( file_name, null );
		string asset_path = path_root + path_area + file_name;     // ロードするアセット情報

		++register_load_count;
		ResourceManager.Instance.LoadResourceAsync<Texture2D>( asset_path, _area_id, load_callback_area_map, ResourceManager.ResourceLocation.Auto );
	}


	private void load_callback_area_map( ResourceHolder _load_object, int _kickback_id )
	{
		++load_end_count;
		
		string file_name = MasterDataManager.areamapData.GetAreaMapFileNameBG( _kickback_id );
		if( string.IsNullOrEmpty( file_name ) )
		{
			return;
		}

		// キックバックしてきたリソースを保存(管理)
		Texture2D texture = ResourceHolder.GetResource<Texture2D>( _load_object );
		if( texture == null )
		{
			return;
		}
		loaded_resources.Add( _load_object );

		// スプライトで保存
		Sprite sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), Vector2.zero );
		if( sprite == null )
		{
			return;
		}
		dic_area_sprite[file_name] = sprite;
	}


	// ================================================================================ //
	// ミッションマップ
	// ================================================================================ //
	public void GetMissionMapSprite( FieldModelId _field_model_id, UnityEngine.UI.Image _image )
	{
		if( _image == null )
		{
			return;
		}

		Sprite spr;
		// A cached sprite is assigned at once; otherwise the Image is filled later by
		// load_callback_mission_map.
		if( dic_mission_map_sprite.TryGetValue( _field_model_id, out spr ) )
		{
			// 既に作ってあるものは再利用
			_image.sprite = spr;
			return;
		}

		// パス解決
		string file_name = Singleton<FieldDataManager>.Instance.GetMissionMapName( _field_model_id );
		string asset_path = path_root + path_mission_map + file_name;
		// While a load for this model is pending, a second request is dropped, so only the first
		// Image passed in gets the sprite. A call made after loading finishes finds the sprite in
		// the cache.
		if( dic_loading_stack_mission_map.ContainsKey( ( int )_field_model_id ) )
		{
			return;
		}

		// ロードスタックに積む
		dic_loading_stack_mission_map.Add( ( int )_field_model_id, _image );
		ResourceManager.Instance.LoadResourceAsync<Texture2D>( asset_path, ( int )_field_model_id, load_callback_mission_map, ResourceManager.ResourceLocation.Auto );
	}


	private void load_callback_mission_map( ResourceHolder _load_object, int _kickback_id )
	{
		// キックバックしてきたリソースを保存(管理)
		Texture2D texture = ResourceHolder.GetResource<Texture2D>( _load_object );
		if( texture == null )
		{
			// Removing the pending entry on failure lets a later call request the texture again.
			dic_loading_stack_mission_map.Remove( _kickback_id );
			return;
		}
		loaded_resources.Add( _load_object );

		// スプライトで保存
		Sprite sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), Vector2.zero );
		// The sprite goes to the pending Image, skipping one Unity has since destroyed, and is
		// cached even when no Image is left so the next request reuses it.
		if( sprite != null )
		{
			// ロード待ち登録されているObjectにスプライトを設定
			UnityEngine.UI.Image image;
			if( dic_loading_stack_mission_map.TryGetValue( _kickback_id, out image ) && image != null )
			{
				image.sprite = sprite;
			}
			
			// 再利用用に保存しておく
			dic_mission_map_sprite.Add( ( FieldModelId )_kickback_id, sprite );
		}

		// ロード済みスタックから削除
		dic_loading_stack_mission_map.Remove( _kickback_id );
	}

	public void UnloadAll()
	{
		// Clears the sprite caches and disposes the holders, but leaves the load counters and
		// pending mission-map requests as they are.
		dic_world_sprite.Clear();
		dic_area_sprite.Clear();
		dic_mission_map_sprite.Clear();

		foreach( ResourceHolder loaded_resource in loaded_resources )
		{
			loaded_resource.Dispose();
		}
		loaded_resources.Clear();
	}
}
