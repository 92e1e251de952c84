/*
 * Loads radar map textures per field and hands them out as sprites through callbacks. Requests for
 * a FieldModelId that is already loading are chained onto one multicast delegate, so only the
 * first request starts a load. When the texture arrives, a sprite spanning the whole texture is
 * built, every queued callback receives it, and the entry is removed. Loaded holders are kept
 * until UnloadAll releases them.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;


public class MiniMapSpriteManager
{
	const string str_path_root = "map/radermap";

	Dictionary<FieldModelId, CallbackSprite> callback_dictionary = new Dictionary<FieldModelId, CallbackSprite>();
	ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

	public delegate void CallbackSprite( Sprite _sprite );

	public MiniMapSpriteManager()
	{
	}

	public void GetSprite( FieldModelId _id, CallbackSprite _callback )
	{
		if( null == _callback ) {
			return;
		}

		if( false == callback_dictionary.ContainsKey( _id ) ) {
			callback_dictionary.Add( _id, _callback );
		} else {
			// A load is already pending, so the callback joins the delegate and no second load
			// starts.
			callback_dictionary[_id] += _callback;
			return;
		}

		string path = str_path_root + "/" + Singleton<FieldDataManager>.Instance.GetRaderMapName( _id ); 
		Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>( path
						, (int)_id
						, on_load_callback
						, ResourceManager.ResourceLocation.Auto );
	}

	void on_load_callback( ResourceHolder _loaded_object, int _kickback_id )
	{
		Texture2D loaded_tex = ResourceHolder.GetResource<Texture2D>( _loaded_object );
		// A failed load still answers every waiter, with a null sprite.
		if( null == loaded_tex ) {
			set_sprite( (FieldModelId)_kickback_id, null);
			return;
		}

		// The holder is kept until UnloadAll; the sprite built next covers the full texture, with
		// its pivot at the bottom-left corner.
		resource_holder_manager.Add( _loaded_object );

		// Sprite生成
		Sprite sprite = Sprite.Create(
			loaded_tex
			, new Rect( 0.0f, 0.0f, loaded_tex.width, loaded_tex.height )
			, Vector2.zero
		);

		set_sprite( (FieldModelId)_kickback_id, sprite );
	}

	void set_sprite( FieldModelId _id, Sprite _sprite )
	{
		CallbackSprite callback = null;
		if( false == callback_dictionary.TryGetValue( _id, out callback ) ) {
			return;
		}

		if( null != callback ) {
			callback( _sprite );
			callback_dictionary.Remove( _id );
		}
	}

	public void UnloadAll()
	{
		// Once callbacks are cleared, loads still in flight find no entry in set_sprite and answer
		// no one.
		callback_dictionary.Clear();
		resource_holder_manager.Release();
	}

}
