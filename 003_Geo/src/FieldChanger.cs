/*
 * Represents one field-change point: a set of circular trigger zones and a floating, animated
 * label that shows the destination field's name. InitChangePoint stores the destination spawn ID
 * and asks FieldTextManager to create the label, and AddPoint adds zones. HitCheck is called
 * repeatedly with a moving object and returns the spawn ID when the object overlaps a zone while
 * facing into it and was not already recorded as overlapping on the previous call. hited_obj holds
 * that record, so staying inside a zone does not re-trigger, and it is cleared once a check finds
 * no overlap.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldChanger
{
	public FieldChanger()
	{
		fieldPlayerSpawnID = FieldPlayerSpawnID.Invalid;
	}

	public const int MaxChangePoint = 5;

	// 有効な長さ
	private const float active_length = 3000f;

	// テキストのフォントサイズ
	private const int font_size = 22;

	//--------------------//
	//	アニメーション関連.
	//--------------------//

	private const float animation_time = 0.32f;

	//	大きさ.
	private const float anim_max_size = 1f;
	private const float anim_min_size = 0f;

	//  色.
	private UnityEngine.Color anim_color_max = new UnityEngine.Color( 0.376f, 1.0f, 0.970f, 1.0f );
	private UnityEngine.Color anim_color_min = new UnityEngine.Color( 0.0f, 0.0f, 0.0f, 0.0f );

	//  アウトラインの色.
	private UnityEngine.Color color_outline = new UnityEngine.Color( 0f, 0.42f, 1f, 1f );

	/// <summary>
	/// Holds Invalid from the constructor until InitChangePoint sets it; HitCheck hands this value
	/// back on a trigger.
	/// </summary>
	public FieldPlayerSpawnID fieldPlayerSpawnID	{
		get;
		private set;
	}

	public MinimapAreaIconPosId minimapIconPosID
	{
		get;
		private set;
	}

	// エリアの座標系
	List<FieldChangeCollision> list_coll = new List<FieldChangeCollision>();

	// 衝突時に対応する object
	private GameObject hited_obj = null;

	// 表示オブジェクトのアタマ上
	private FieldText field_text = null;

	//イベントエリア初期化
	public void InitChangePoint( FieldPlayerSpawnID _id )
	{
		fieldPlayerSpawnID = _id;

		ParamFieldText param = new ParamFieldText();

		// The label text is the field name looked up from the spawn ID, so GetText returns the
		// same string.
		param.SetParameter( Singleton<FieldDataManager>.Instance.GetFieldName( fieldPlayerSpawnID ), active_length, font_size );
		param.SetAnimationTime( animation_time, animation_time );
		param.SetScaleAnimation( 0.0f, 1.0f );
		param.SetColorAnimation( anim_color_min, anim_color_max );

		field_text = SingletonDeletableMonoBehaviour< FieldTextManager >.Instance.CreateText( param, FieldText.TextType.Automatic, FieldTextManager.ViewPriority.FieldName );
		// CreateText may return null, and every later use of field_text checks for it: the
		// position calls then do nothing and GetTextMeshPosition yields Vector3.zero.
		if( null != field_text )
		{
			//	アウトラインの色の指定.
			field_text.SetEffect( anim_color_max, color_outline );
		}
	}

	public void SetMinimapPosID( MinimapAreaIconPosId _icon_pos_id )
	{
		minimapIconPosID = _icon_pos_id;
	}

	//ポイント追加
	public void AddPoint( Vector3 _position, float _size )
	{
		list_coll.Add( new FieldChangeCollision( _position, _size ) );
	}

	// 対応するオブジェクトの位置更新
	public void SetTextMeshPosition( Vector3 _pos )
	{
		if( null != field_text )
		{
			field_text.UpdateTargetPosition( _pos );
		}
	}

	// 対応するオブジェクトの位置取得
	public Vector3 GetTextMeshPosition()
	{
		if( null == field_text )
		{
			return Vector3.zero;
		}

		return field_text.worldPosition;
	}

	// 表示されるテキスト取得
	public string GetText()
	{
		return Singleton<FieldDataManager>.Instance.GetFieldName(fieldPlayerSpawnID);
	}

	// 衝突判定
	public  FieldPlayerSpawnID HitCheck( GameObject _obj, float _size )
	{
		// ない場合はリターン
		if ( null == _obj )
		{
			return ( FieldPlayerSpawnID.Invalid );
		}

		// Records that some zone overlaps without triggering, so the recorded object is kept
		// rather than reset at the end.
		bool is_hit = false;

		// エリアのすべてで判定
		for( int i = 0; i < list_coll.Count; i++ )
		{
			// 衝突判定
			if( list_coll[ i ].CalcCircleHit( _obj.transform.position, _size ) )
			{
				// A trigger needs the object to differ from the recorded one and to face the zone
				// within 100 degrees. For example, if it overlaps while facing away at 150
				// degrees, it is recorded and Invalid is returned. If it then turns to 30 degrees,
				// Invalid is still returned because it is already recorded, so it must leave every
				// zone before it can trigger.
				if( ( hited_obj != _obj ) && list_coll[ i ].IsEnterWithFront( _obj ) )
				{
					// このエリアが選択されました.
					hited_obj = _obj;
					return ( fieldPlayerSpawnID );
				}
				else
				{
					// 既に入っていたら、入力を受け付けない判定あり
					hited_obj = _obj;
					is_hit = true;
				}
			}
		}

		// No zone overlapped, so the record is dropped and the next overlap can trigger again.
		if( false == is_hit )
		{
			hited_obj = null;
		}

		//データがみつからないなら何も返さない
		return ( FieldPlayerSpawnID.Invalid );
	}

	// エリア全消去
	public void ClearAll()
	{
		// Only the zones are removed; the label, the spawn ID and the recorded object stay.
		list_coll.Clear();
	}

	// 衝突判定用クラス
	private class FieldChangeCollision
	{
		// 進行方向によって起動するかどうか
		private const float allow_entry_angle = 100f;

		private FieldChangeCollision()
		{
		}

		public FieldChangeCollision( Vector3 _pos, float _size )
		{
			position = _pos;
			size_length = _size;
		}

		public Vector3 position
		{
			get;
			private set;
		}

		private float size_length = 0.0f;

		/// <summary>
		/// Compares horizontal distance against the sum of both radii. Example: a zone of radius 2
		/// at (0,5,0) and an object of radius 1 at (3,0,0) are 3 apart after y is dropped, and 3
		/// &gt;= 3 counts as a hit.
		/// </summary>
		public bool CalcCircleHit( Vector3 _pos, float _size )
		{
			// 衝突判定用座標系
			Vector3 pos = this.position;
			pos.y = 0.0f;
			_pos.y = 0.0f;

			// 距離計算
			float dist = Vector3.Magnitude( _pos - pos );

			if( (size_length + _size) >= dist )
			{
				return (true);
			}

			//距離外ならfalse
			return (false);
		}

		public bool IsEnterWithFront( GameObject _entry_obj )
		{
			if( null == _entry_obj )
			{
				return( false );
			}

			//エリアの位置と調査対象の２点を結んだベクトルを作る.
			Vector3 enty_vec = ( this.position - _entry_obj.transform.position ).normalized;

			//調査対象の進行方向とベクトルの内積を求める.
			float dot = Mathf.Clamp( Vector3.Dot( enty_vec, _entry_obj.gameObject.transform.forward ), -1.0f, 1.0f );

			// Converts the angle between the object's forward and the direction to the zone centre
			// into degrees; the clamp keeps Acos in range. If the object stands exactly on the
			// centre, the normalized vector is zero, dot is 0, the angle is 90 and entry is
			// allowed.
			float angle = ( Mathf.Acos( dot ) * 180.0f ) / ( Mathf.PI );

			//角度が許容角度以内の場合はエリアに入っていいと判断する.
			if( angle <= allow_entry_angle )
			{
				return ( true );
			}

			return ( false );
		}
	}
}
