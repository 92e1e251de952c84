/*
 * Moves the player with a virtual stick in the bottom-left corner of the screen. Pressing there
 * starts a drag, and while it lasts the player moves in the drag direction as seen from the
 * camera. During the drag it turns off LoadTestCameraMove's rotation, so the same press does not
 * also orbit the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadTestPlayerMove : MonoBehaviour {
	[SerializeField]
	private Transform player = null;
	[SerializeField]
	private Camera player_camera = null;
	[SerializeField]
	private LoadTestCameraMove camera_move = null;

	private bool is_move_started = false;
	private Vector3 input_pos_begin = Vector3.zero;
	[SerializeField]
	private float move_speed = 5f;

	private Vector2 screen_size = Vector2.zero;

	private void Awake()
	{
		if (null == player || null == player_camera || null == camera_move) {
			Destroy (this);
			return;
		}
		screen_size = new Vector2 (Screen.width, Screen.height);
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown (0)) {
			if (screen_size.x * 0.3f > Input.mousePosition.x) {
				// This is the bottom-left 30% by 30% of the screen: on 1920x1080, x below 576 and
				// y below 324.
				if (screen_size.y * 0.3f > Input.mousePosition.y) {
					on_button_down ();
				}
			}
		}

		// Releasing anywhere on the screen ends the drag.
		if (Input.GetMouseButtonUp (0)) {
			if(true == is_move_started){
				on_button_up ();
			}
		}

		if (false == is_move_started) {
			return;
		}
		Vector3 current_input_pos = Input.mousePosition;
		Vector3 delta_pos = current_input_pos - input_pos_begin;
		// Screen x and y become x and z in camera space. After flattening and normalizing only the
		// direction counts, so the player moves move_speed units per frame however long the drag
		// is, and does not move while the pointer stays on the start point.
		Vector3 delta_vec = new Vector3 (delta_pos.x, 0f, delta_pos.y);
		Vector3 delta_vec_player = player_camera.transform.rotation * delta_vec;
		Vector3 delta_vec_projected = new Vector3 (delta_vec_player.x, 0f, delta_vec_player.z).normalized;
		player.position += move_speed * delta_vec_projected;
	}

	private void on_button_down()
	{
		is_move_started = true;
		input_pos_begin = Input.mousePosition;
		camera_move.EnableCameraRotate(false);
	}

	private void on_button_up()
	{
		is_move_started = false;
		camera_move.EnableCameraRotate(true);
	}
}
