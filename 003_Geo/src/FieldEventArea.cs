/*
 * Defines event areas that work like FieldChanger zones but have no label and keep no memory
 * between calls. HitCheck returns the area ID on every call in which the object horizontally
 * overlaps any zone while facing within 100 degrees of that zone's centre. CollisionFieldEventArea
 * does the per-zone circle and facing tests.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldEventArea
{
	// エリアID
	private FieldEventAreaID field_event_area_id;

	// エリアの座標系
	List<CollisionFieldEventArea> list_collision_field_event_area = new List<CollisionFieldEventArea>();

	// 初期化
	public void Init( FieldEventAreaID _id )
	{
		field_event_area_id = _id;
	}

	// 円範囲の当たり判定を得るので入力は中心と半径とする
	public void AddPoint(Vector3 _position, float _size)
	{
		list_collision_field_event_area.Add( new CollisionFieldEventArea( _position, _size ) );
	}

	// 判定した場合にIDを返す
	public FieldEventAreaID HitCheck( GameObject _target_object, float _target_radius )
	{
		if ( null == _target_object )
		{
			return ( FieldEventAreaID.Invalid );
		}

		// Returns on the first matching zone. Because no state is kept, an object standing in a
		// zone and facing it triggers on each call.
		for ( int i = 0; i < list_collision_field_event_area.Count; i++ )
		{
			if ( list_collision_field_event_area[ i ].IsHit( _target_object.transform.position, _target_radius ) &&
						list_collision_field_event_area[ i ].IsEnterWithFront( _target_object ) )
			{
        return ( field_event_area_id );
      }
		}

    return ( FieldEventAreaID.Invalid );
  }

	// エリア削除
	public void Clear()
	{
		list_collision_field_event_area.Clear();
	}
}

class CollisionFieldEventArea
{
	// 進行方向によって起動するかどうか
	private const float allow_entry_angle = 100f;

	//コンストラクタ
	public CollisionFieldEventArea( Vector3 _position, float _radius )
	{
		position = _position;
		radius = _radius;
	}

	// 目印
	public Vector3 position
	{
		get;
		private set;
	}

	// 半径
	private float radius;

	//衝突判定
	public bool IsHit( Vector3 _target_position, float _target_radius )
	{
		// 座標系を合わせておく 横だけで判定させるので
		var position1 = position;
		// Both heights are zeroed so only horizontal distance counts.
		position1.y = 0f;
		_target_position.y = 0f;

		// 有効距離
		float length = Vector3.Magnitude( _target_position - position1);

		// 移動対象モデルの判定エリアはここでは円で扱っている
		if ( ( radius +_target_radius ) >= length )
		{
			return ( true );
		}

		return ( false );
	}

	public bool IsEnterWithFront( GameObject _entry_object )
	{
		if( null == _entry_object )
		{
			return ( false );
		}

		// Unlike the distance test, this direction keeps its height component, so a height
		// difference widens the angle.
		Vector3 entry_vec = ( this.position - _entry_object.transform.position ).normalized;

		float dot = Mathf.Clamp( Vector3.Dot( entry_vec, _entry_object.gameObject.transform.forward ), -1.0f, 1.0f );

		// Angle in degrees between the object's forward and the direction to the centre; the clamp
		// keeps Acos within its domain.
		float angle = (Mathf.Acos( dot ) * 180.0f) / (Mathf.PI);

    if(angle <= allow_entry_angle)
    {
      return ( true );
    }

		return ( false );
	}
}
