/*
 * Keeps the live area-of-effect controllers keyed by AOE id, creating them on Pop, ticking them
 * each frame and dropping those that report isEnd. Remove and Release call FinalizeAOE so
 * collisions and effects are torn down before a controller is forgotten.
 */
using Geo.Common;
using UnityEngine;
using System.Collections.Generic;


public class AreaOfEffectManager
{
	Dictionary<int, AreaOfEffectController> area_of_effect_dictionary = new Dictionary<int, AreaOfEffectController>();
	List<int> list_temp_remove_id = new List<int>();

	public AreaOfEffectManager()
	{
	}

	public bool Pop( int _aoe_id, int _master_id, Vector3 _v1, Vector3 _v2, int _time_from_activated_milli_sec, int _user_object_id )
	{
		// A duplicate id is rejected and the existing controller is kept.
		if( area_of_effect_dictionary.ContainsKey( _aoe_id ) )
			return false;

		// A controller is stored even when its master data is missing; it starts ended and is
		// dropped on the next Update.
		AreaOfEffectController aoec = new AreaOfEffectController( _aoe_id, _master_id, _v1, _v2, _time_from_activated_milli_sec, _user_object_id );
		
		area_of_effect_dictionary.Add( _aoe_id, aoec );

		return true;
	}

	public bool Remove( int _aoe_id )
	{
		if( !area_of_effect_dictionary.ContainsKey( _aoe_id ) )
			return false;
		
		//あらかじめ登録されていたコリジョンを破棄する
		var aoec = area_of_effect_dictionary[ _aoe_id ];
		aoec.FinalizeAOE();

		area_of_effect_dictionary.Remove( _aoe_id );
		return true;
	}

	public void Update()
	{
		list_temp_remove_id.Clear();

		foreach( var it in area_of_effect_dictionary )
		{
			it.Value.Update();

			if( it.Value.isEnd )
				list_temp_remove_id.Add( it.Value.AOEId );
		}

		//ステートが終了になっているものを削除
		if( list_temp_remove_id.Count <= 0 )
			return;

		// Removal waits until enumeration has finished because the dictionary cannot be changed
		// while it is being iterated.
		for( int remove_index = 0;remove_index < list_temp_remove_id.Count; remove_index++ )
		{
			area_of_effect_dictionary.Remove( list_temp_remove_id[ remove_index ] );
		}
	}

	/// <summary>
	/// フィールド終了時に呼ぶこと
	/// </summary>
	public void Release()
	{
		foreach( AreaOfEffectController each_aoe in area_of_effect_dictionary.Values )
			each_aoe.FinalizeAOE();
		
		area_of_effect_dictionary.Clear();
	}
}
