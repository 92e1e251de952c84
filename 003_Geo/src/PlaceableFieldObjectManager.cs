/*
 * Creates and tracks the placeable field objects of one field set, keyed by Id. Create registers
 * each Id with a null placeholder and starts its creation, and the creator's callback later fills
 * the slot with its controller. IsEndCreate reports when every slot is ready, and
 * PreDeleteInstance releases all controllers and empties the table.
 */
using Geo.MasterData;
using System.Collections.Generic;
using UnityEngine;

public class PlaceableFieldObjectManager
{
	Dictionary<int, PlaceableFieldObjectController>		dict_placeable_field_object;

	public PlaceableFieldObjectManager()
	{
		dict_placeable_field_object = new Dictionary<int, PlaceableFieldObjectController>();
	}

	public void Create( ushort _field_set_id )
	{
		PlaceableFieldObjectData[] placeable_field_object_datas = Singleton<FieldDataManager>.Instance.GetPlaceableFieldObjectDatas( _field_set_id );
		if( null == placeable_field_object_datas )
		{
			return;
		}

		foreach( PlaceableFieldObjectData placeable_field_object_data in placeable_field_object_datas )
		{
			// Dictionary.Add throws on a duplicate key, so Ids within one field set must be
			// unique. The null placeholder makes IsEndCreate wait for this object.
			dict_placeable_field_object.Add( placeable_field_object_data.Id, null );
			PlaceableFieldObjectCreator.CreatePlaceableFieldObject( placeable_field_object_data, on_create_placesable_field_object );
		}
	}

	/// <summary>
	/// True only when every registered slot has a controller whose sound is loaded. An empty table
	/// returns true.
	/// </summary>
	public bool IsEndCreate()
	{
		foreach( KeyValuePair<int, PlaceableFieldObjectController> pair in dict_placeable_field_object )
		{
			if( null == pair.Value )
			{
				return false;
			}

			if( false == pair.Value.IsLoadedSe() )
			{
				return false;
			}
		}
		
		return true;
	}

	public void PreDeleteInstance()
	{
		foreach( KeyValuePair<int, PlaceableFieldObjectController> pair in dict_placeable_field_object )
		{
			PlaceableFieldObjectController placeable_field_object_controller = pair.Value;
			if( null != placeable_field_object_controller )
			{
				placeable_field_object_controller.Release();
			}
		}
		
		dict_placeable_field_object.Clear();
	}

	/// <summary>
	/// Callbacks for model-less objects arrive during Create, right after their placeholder is
	/// added, and async ones arrive later. Either way the existing slot is overwritten with the
	/// controller.
	/// </summary>
	void on_create_placesable_field_object( int _placeable_field_object_id, PlaceableFieldObjectController _placeable_field_object_controller )
	{
		if( null == _placeable_field_object_controller )
		{
			return;
		}

		// Id zero is stored only when Create registered it as pending; otherwise it is never
		// released by this manager.
		if( 0 == _placeable_field_object_id && false == dict_placeable_field_object.ContainsKey( 0 ) )
		{
			return;
		}
		
		if( false == dict_placeable_field_object.ContainsKey( _placeable_field_object_id ) )
		{
			dict_placeable_field_object.Add( _placeable_field_object_id, _placeable_field_object_controller );
		}
		else
		{
			dict_placeable_field_object[ _placeable_field_object_id ] = _placeable_field_object_controller;
		}
		
		// Parents the object under the field manager, the same parent the controller's Awake
		// assigns.
		_placeable_field_object_controller.transform.parent = SingletonDeletableMonoBehaviour<FieldManager>.Instance.gameObject.transform;
	}
}
