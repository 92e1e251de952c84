/*
 * Tracks the client's entry into a field as a small state machine. StartEntrant or RetryEntrant
 * sends an entry request through FieldAccessManager and moves to Entering.
 * OnReceiveFieldEntrantResponse then moves to Entered or Disconnected. Update polls the
 * communication layer and forces Disconnected if the connection drops during any active state.
 * Spawn position and rotation come either from the server response (SetSpawnDefaultData) or from
 * local field data (SetLocalEntrantSpawnData).
 */
using UnityEngine;
using Geo.Client.Comm;
using Geo;
using Geo.Common;

/// <summary>
/// Update and OnReceiveFieldEntrantResponse are not part of this interface, so they must be called
/// on the concrete class.
/// </summary>
public interface IFieldEntrantController
{
	FieldId fieldId { get; }
	FieldPlayerSpawnID spawnId { get; }

	Vector3 spawnDefaultPosition { get; }
	Quaternion spawnDefaultRotation { get; }

	bool isEntered { get; }
	bool error { get; }

	bool isAlreadyEntered { get; }
	bool isFilledField { get; }
	bool isEntrantFromField { get; }

	void ResetState();
	void StartEntrant(FieldId _field_id, FieldPlayerSpawnID _field_player_spawn_id, GameParameter.ArmsModeType _arms_mode_type, bool _is_entrant_from_field);
	void ExitFieldEntrant();
	bool RetryEntrant(FieldId _field_id, GameParameter.ArmsModeType _arms_mode);

	void SetSpawnDefaultData(Geo.Common.Packet.FieldEntrantRes _field_entrant_res);
	void SetLocalEntrantSpawnData(FieldPlayerSpawnID _spawn_id);
}


public class FieldEntrantController : IFieldEntrantController
{
	public FieldEntrantController()
	{
		ResetState();
	}

	private State state = State.NotEntered;

	private FieldId field_id = FieldId.InvalidFieldId;
	public FieldId fieldId
	{
		get { return field_id; }
	}

	private FieldPlayerSpawnID spawn_id = FieldPlayerSpawnID.Invalid;
	public FieldPlayerSpawnID spawnId
	{
		get { return spawn_id; }
	}

	private class SpawnDefaultData
	{
		public Vector3 Position;
		public float Rotation;
	}

	private SpawnDefaultData spawn_default_data = new SpawnDefaultData();

	public Vector3 spawnDefaultPosition
	{
		get { return spawn_default_data.Position; }
	}

	public Quaternion spawnDefaultRotation
	{
		// Only yaw is stored, so the rotation has zero pitch and roll.
		get { return Quaternion.Euler( 0, spawn_default_data.Rotation, 0 ); }
	}

	public bool isEntered
	{
		get { return state == State.Entered; }
	}

	public bool error
	{
		get { return state == State.Disconnected; }
	}

	public bool isAlreadyEntered
	{
		// Depends on field_id, not on state. It stays true after StartEntrant stores an ID, even
		// if the send failed or the state is Disconnected, until ResetState or ExitFieldEntrant
		// clears it.
		get { return field_id != FieldId.InvalidFieldId; }
	}

	public bool isFilledField
	{
		get;
		private set;
	}

	public bool isEntrantFromField
	{
		get;
		private set;
	}

	public void ResetState()
	{
		// isFilledField, isEntrantFromField and the spawn defaults are left unchanged.
		state = State.NotEntered;
		field_id = FieldId.InvalidFieldId;
		spawn_id = FieldPlayerSpawnID.Invalid;
	}

	public void Update()
	{
		update_check_disconnect();

		switch (state)
		{
			case State.NotEntered:
				break;

			case State.Entering:
				break;

			case State.Entered:
				break;

			case State.Exiting:
				break;

			case State.Disconnected:
				break;
		}
	}

	public void StartEntrant(FieldId _field_id, FieldPlayerSpawnID _field_player_spawn_id, GameParameter.ArmsModeType _arms_mode_type, bool _is_entrant_from_field)
	{
		// Ignored unless NotEntered, so after a Disconnected result ResetState must run first.
		if (state != State.NotEntered) { return; }

		if (!_field_id.IsOnField) { return; }

		//フィールド入場時は入場スロットIDを受けとる.
		//もし間違っていたらサーバーが弾いてくれる

		field_id = _field_id;
		spawn_id = _field_player_spawn_id;
		isEntrantFromField = _is_entrant_from_field;

		bool is_send_request =
			SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.SendRequestFieldEntrant(field_id, spawn_id, _arms_mode_type);

		// On send failure the state returns to NotEntered, but field_id and spawn_id keep the new
		// values.
		if (!is_send_request)
		{
			state = State.NotEntered;
			return;
		}

		state = State.Entering;
	}

	public void ExitFieldEntrant()
	{
		state = State.NotEntered;
		// spawn_id is kept, but RetryEntrant only reuses it while a field ID is remembered, so
		// after this call a retry asks for the Invalid slot.
		field_id = FieldId.InvalidFieldId;
	}

	public bool RetryEntrant(FieldId _field_id, GameParameter.ArmsModeType _arms_mode)
	{
		bool is_send_request;

		// Picks one of three requests. If a field is remembered and the scene is idle, it asks for
		// the last field. If a field is remembered but the scene is not idle, it asks for the same
		// slot. Otherwise it asks with no slot. It does not check the current state or store
		// _field_id.
		if(isAlreadyEntered)
		{
			//   前と同じｽﾛｯﾄがとれるならとる
			if( SingletonMonoBehaviour<SceneManager>.Instance.isIdle )
			{
				is_send_request = SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.SendRequestLastFieldEntrant(_arms_mode );
			}
			else
			{
				is_send_request = SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.SendRequestFieldEntrant( _field_id, this.spawn_id, _arms_mode );
			}
		}
		else
		{
			is_send_request = SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.SendRequestFieldEntrant( _field_id, FieldPlayerSpawnID.Invalid, _arms_mode );
		}

		if (!is_send_request)
		{
			state = State.NotEntered;
		}
		else
		{
			state = State.Entering;
		}

		return is_send_request;
	}

	public void OnReceiveFieldEntrantResponse(bool _is_succeeded, bool _is_filled_field = false)
	{
		if (_is_succeeded)
		{
			state = State.Entered;
			isFilledField = false;
		}
		else
		{
			// A refused entry also reports through error; isFilledField is only set from the
			// response here.
			state = State.Disconnected;
			isFilledField = _is_filled_field;
		}
	}

	private void update_check_disconnect()
	{
		// No request is outstanding in these states, so a dropped connection is not re-flagged.
		if (state == State.NotEntered || state == State.Disconnected) { return; }

		if (Singleton<CommunicationBehaviour>.Instance.isDisconnected)
		{
			state = State.Disconnected;
		}
	}

	public void SetSpawnDefaultData( Geo.Common.Packet.FieldEntrantRes _field_entrant_res )
	{
		// Set changes the Position field in place because spawn_default_data is a class instance
		// holding the struct field.
		spawn_default_data.Position.Set( _field_entrant_res.PositionX, _field_entrant_res.PositionY, _field_entrant_res.PositionZ ); 
		spawn_default_data.Rotation = _field_entrant_res.Rotation;
	}
	
	public void SetLocalEntrantSpawnData( FieldPlayerSpawnID _spawn_id )
	{
		spawn_default_data.Position = Singleton<FieldDataManager>.Instance.GetPlayerSpawnPosition( _spawn_id );
		spawn_default_data.Rotation = Singleton<FieldDataManager>.Instance.GetPlayerSpawnQuaternion( _spawn_id ).eulerAngles.y;
		spawn_id = _spawn_id; //フィールドからフィールド入場時は入場スロットIDがとられるのでそれでIDが変わっていることがあるので反映.
	}
		
	private enum State
	{
		NotEntered,
		Entering,
		Entered,
		Exiting,
		Disconnected,
	}
}
