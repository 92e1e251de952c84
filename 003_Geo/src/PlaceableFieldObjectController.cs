/*
 * Component on a placed field object. SetPlaceableFieldObjectData applies the master data's
 * position, scale, rotation, ambient tint and sound settings. Each frame a looping sound effect is
 * then started or stopped as the player comes within or leaves max_distance. Release disposes the
 * held model resource, stops the sound and unloads it. Awake parents the object under the field
 * manager.
 */
using UnityEngine;

public class PlaceableFieldObjectController : MonoBehaviour
{
	private const string PROPERTY_NAME_AMBIENT = "_Ambient";

	ResourceHolder			loaded_resource;
	
	int						se_id;
	float					min_distance;
	float					max_distance;
	SePlayOperation			save_operation;


	void Awake()
	{
		gameObject.transform.parent = SingletonDeletableMonoBehaviour<FieldManager>.Instance.gameObject.transform;
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		update_environment_se();
	}

	/// <summary>
	/// Does nothing while se_id is zero. A non-null save_operation marks the loop as playing: it is
	/// started inside range and stopped and cleared outside it, so at most one play is outstanding
	/// at a time.
	/// </summary>
	void update_environment_se()
	{
		if( 0 == se_id )
		{
			return;
		}

		if( null == save_operation )
		{
			if( is_play_environment_se_area() )
			{
				save_operation = SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( se_id, true, transform.position, AudioRolloffMode.Linear, min_distance, max_distance );
			}
		}
		else
		{
			if( false == is_play_environment_se_area() )
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StopSE( save_operation );
				save_operation = null;
			}
		}
	}

	public void Release()
	{
		if( null != loaded_resource )
		{
			loaded_resource.Dispose();
			loaded_resource = null;
		}

		if( null != save_operation )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopSE( save_operation );
		}

		if( IsLoadedSe() )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe( se_id );
		}
	}

	public void SetPlaceableFieldObjectData( Geo.MasterData.PlaceableFieldObjectData _data )
	{
		if( null == _data )
		{
			return;
		}

		transform.position = new Vector3( _data.PositionX, _data.PositionY, _data.PositionZ );
		transform.localScale = new Vector3( _data.ScaleX, _data.ScaleY, _data.ScaleZ );
		transform.rotation = Quaternion.AngleAxis( _data.RotationAngle, new Vector3( _data.AxisX, _data.AxisY, _data.AxisZ ) );

		// Each channel is divided by 255 into Unity's 0 to 1 color range, so 255 gives 1.0.
		Color ambient = new Color( _data.AmbientLightR / 255.0f, _data.AmbientLightG / 255.0f, _data.AmbientLightB / 255.0f );
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach( Renderer renderer in renderers )
		{
			// renderer.material gives each renderer its own material instance. Only materials
			// whose shader has _Ambient are tinted.
			if( renderer.material.HasProperty( PROPERTY_NAME_AMBIENT ) )
			{
				renderer.material.SetColor( PROPERTY_NAME_AMBIENT, ambient );
			}
		}

		se_id = _data.SeId;		//	0 の場合は毎フレーム処理をする必要ないので内部で保持する。
		min_distance = _data.SeMinDistance;
		max_distance = _data.SeMaxDistance;
	}

	/// <summary>
	/// Returns true for se_id zero, so objects without a sound never hold back the manager's
	/// IsEndCreate.
	/// </summary>
	public bool IsLoadedSe()
	{
		if( 0 == se_id )
		{
			return true;
		}
		
		return SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded( SoundManager.SoundType.SE, se_id );
	}

	public void SetResource( ResourceHolder _loaded_resource )
	{
		loaded_resource = _loaded_resource;
	}

	bool is_play_environment_se_area()
	{
		// Outside an idle scene or before the field is entered, the player counts as out of range,
		// which stops a playing loop.
		if( false == SingletonMonoBehaviour<SceneManager>.Instance.isIdle || false == FieldManager.IsFieldEnterd )
		{
			return false;
		}
		
		GameObject player = SingletonMonoBehaviour<GameManager>.Instance.player;
		if( null == player )
		{
			return false;
		}

		float sqr = get_sqr_magnitude( player );
		// Squared values are compared: a max_distance of 10 means strictly within 100 squared
		// units.
		return ( ( max_distance * max_distance ) > sqr );
	}

	float get_sqr_magnitude( GameObject _target_object )
	{
		Vector3 myself = transform.position;
		Vector3 other = _target_object.transform.position;
		return Vector3.SqrMagnitude( other - myself );
	}
}
