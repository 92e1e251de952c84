/*
 * Builds one placeable field object from master data and hands the finished controller to the
 * callback together with the data's Id. Without a ModelPath, an empty GameObject named Obj_PF gets
 * the controller synchronously inside the constructor. With a ModelPath, the model under Obj is
 * loaded asynchronously and instantiated in load_async_model_callback. In both cases the sound
 * effect is requested to load when SeId is nonzero.
 */
using Geo.MasterData;
using System;
using UnityEngine;

public class PlaceableFieldObjectCreator
{
	static string PATH_PLACEABLE_FIELD_OBJECT = "Obj";
	
	PlaceableFieldObjectCreateCallback		callback;
	PlaceableFieldObjectData				placeable_field_object_data;

	private PlaceableFieldObjectCreator( PlaceableFieldObjectData _placeable_field_object_data, PlaceableFieldObjectCreateCallback _callback )
	{
		callback = _callback;
		placeable_field_object_data = _placeable_field_object_data;

		// In the model-less case the callback runs before the sound load below is requested.
		if( string.IsNullOrEmpty( _placeable_field_object_data.ModelPath ) )
		{
			unnecessary_model_placeable_field_object_create();
		}
		else
		{
			necessary_model_placeable_field_object_create();
		}

		int se_id = placeable_field_object_data.SeId;
		if( 0 != se_id )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.LoadResource( SoundManager.SoundType.SE, se_id );
		}
	}

	/// <summary>
	/// Returns false only for null data or a null callback. True means creation was started, not
	/// finished, since a model may still be loading.
	/// </summary>
	public static bool CreatePlaceableFieldObject( PlaceableFieldObjectData _create_placeable_field_object_data, PlaceableFieldObjectCreateCallback _callback )
	{
		if( null == _create_placeable_field_object_data )
		{
			return false;
		}
		
		if( null == _callback )
		{
			return false;
		}

		PlaceableFieldObjectCreator creator = new PlaceableFieldObjectCreator( _create_placeable_field_object_data, _callback );
		if( null == creator )
		{
			return false;
		}

		return true;
	}

	void necessary_model_placeable_field_object_create()
	{
		// Model paths are relative to the Obj folder, so a ModelPath of tree01 loads Obj/tree01.
		string path = PATH_PLACEABLE_FIELD_OBJECT + "/" + placeable_field_object_data.ModelPath;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>( path, 0, load_async_model_callback, ResourceManager.ResourceLocation.Auto );
	}

	void unnecessary_model_placeable_field_object_create()
	{
		GameObject placeable_field_object_object = new GameObject();
		placeable_field_object_object.name = "Obj_PF";
		PlaceableFieldObjectController placeable_field_object_controller = placeable_field_object_object.AddComponent<PlaceableFieldObjectController>();
		if( null == placeable_field_object_controller )
		{
			GameObject.Destroy( placeable_field_object_object );
		}
		
		placeable_field_object_controller.SetPlaceableFieldObjectData( placeable_field_object_data );
		if( null != callback )
		{
			callback( placeable_field_object_data.Id, placeable_field_object_controller );
		}
	}

	/// <summary>
	/// If the holder yields no GameObject, the callback is never called, and the manager's slot for
	/// this Id stays null.
	/// </summary>
	void load_async_model_callback( ResourceHolder _load_object, int kickback_id )
	{
		GameObject load_object = ResourceHolder.GetResource<GameObject>( _load_object );
		if( null == load_object )
		{
			return;
		}
		
		GameObject placeable_field_object_object = UnityEngine.Object.Instantiate<GameObject>( load_object );
		if( null == placeable_field_object_object )
		{
			_load_object.Dispose();
			return;
		}
		
		PlaceableFieldObjectController placeable_field_object_controller = placeable_field_object_object.GetComponentWithAdd<PlaceableFieldObjectController>();
		if( null == placeable_field_object_controller )
		{
			GameObject.Destroy( placeable_field_object_object );
			_load_object.Dispose();
			return;
		}

		// The controller now owns the holder and disposes it in Release.
		placeable_field_object_controller.SetResource( _load_object );
		placeable_field_object_controller.SetPlaceableFieldObjectData( placeable_field_object_data );
		if( null != callback )
		{
			callback( placeable_field_object_data.Id, placeable_field_object_controller );
		}
	}
}
