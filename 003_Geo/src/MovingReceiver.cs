/*
 * Measures how far a moving parent carries this object. Initialize and
 * DecidePlayerPositionThisFrame snap it to the player's pose and record that pose, and SetMoving
 * hands it to another transform. UpdateDeltaParam then reports the change in position and Y
 * rotation since the last recorded pose.
 */
using UnityEngine;

public class MovingReceiver : MonoBehaviour {

	private PlayerController player_controller;

	private Vector3 old_pos;
	public Vector3 moveDeltaPos {
		get;
		private set;
	}

	private Quaternion old_rot;

	public float rotDeltaAxisY {
		get;
		private set;
	}

	public void Initialize(PlayerController _player) {
		player_controller = _player;

		transform.SetParent( _player.transform );
		old_pos = transform.position = _player.transform.position;
		old_rot = transform.rotation = _player.transform.rotation;
	}

	public void UpdateDeltaParam() {

		moveDeltaPos = transform.position - old_pos;
		// This is a plain subtraction of Euler angles, so turning from 359° to 1° gives −358, not
		// 2.
		rotDeltaAxisY = transform.rotation.eulerAngles.y - old_rot.eulerAngles.y;

	}

	public void DecidePlayerPositionThisFrame() {

		old_pos = transform.position = player_controller.transform.position;
		old_rot = transform.rotation = player_controller.transform.rotation;

	}

	public void SetMoving( Transform _move_transform ) {

		transform.SetParent( _move_transform );

	}

	public void RemoveMoving() {

		transform.SetParent( player_controller.transform );

	}

}
