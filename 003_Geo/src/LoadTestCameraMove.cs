/*
 * Orbits a camera around a target transform for load tests: dragging with the left mouse button
 * turns the view, and the scroll wheel zooms. Start records the camera's starting direction and
 * distance from the target, and each Update rebuilds the camera position from them.
 * LoadTestPlayerMove turns rotation off while the player is being dragged.
 */
using UnityEngine;

public class LoadTestCameraMove : MonoBehaviour {
	private const float ROTATE_ANGLE_H = 1f;
	private const float MOVE_SPEED = 10f;
	private const float DEGREE_CAM_MOVE = 0.1f;

	public Transform target = null;
	public Camera efCamera = null;
	public Vector3 cameraOffset = Vector3.zero;

	private Vector3 prev_pos = Vector3.zero;
	private Vector3 dire_cam = Vector3.zero;
	private float dist_cam = 0f;

	private float dist_rate = 1f;

	private bool can_camera_rotate = true;

	private void Start() 
	{
		if (null == target) {
			Destroy (this);
			return;
		}
		Vector3 tmp = (efCamera.transform.position - target.position);
		dire_cam = tmp.normalized;

		dist_cam = tmp.magnitude;
	}

	private void Update()
	{
		Vector3 pos = Vector3.zero;

		float scroll = Input.GetAxis ("Mouse ScrollWheel");
		float d = DEGREE_CAM_MOVE;
		// Each frame with any scroll moves the zoom factor by 0.1, and scrolling up moves closer.
		// The factor stays between 0 and 3; at 0 the camera sits at target plus offset.
		dist_rate += (scroll > 0 ? -d : scroll < 0 ? d : 0);
		if (0f > dist_rate) {
			dist_rate = 0f;
		}
		if (3 < dist_rate) {
			dist_rate = 3f;
		}

		if (pos != Vector3.zero) {
			target.localPosition += MOVE_SPEED * pos.normalized;
		}
		if (true == can_camera_rotate) {
			bool is_rotable = Input.GetKey (KeyCode.Mouse0);
			Vector3 current_pos = Input.mousePosition;
			if (is_rotable) {
				Vector3 result = current_pos - prev_pos;
				Vector3 tmp_vec = dire_cam;
				// Mouse deltas are used as degrees: moving 5 pixels up tilts the view 5 degrees
				// about the camera's left axis.
				dire_cam = Quaternion.AngleAxis(result.y, -efCamera.transform.right) * dire_cam;
				float angle_w = Vector3.Angle (Vector3.up, dire_cam);
				// A tilt that would bring the view within 30 degrees of straight up or straight
				// down is undone, which keeps the camera off the poles.
				if (30f > angle_w || 150f < angle_w) {

					dire_cam = tmp_vec;

				}

				dire_cam = Quaternion.AngleAxis (result.x, target.up) * dire_cam;
			}
			// Updated every frame while rotation is on, so each delta covers one frame.
			prev_pos = current_pos;
		}
		// The distance is the starting distance scaled by the zoom factor: 10 units at factor 1.5
		// puts the camera 15 units out, looking back at the target.
		efCamera.transform.position = target.position + cameraOffset + dist_cam * dist_rate * dire_cam;
		efCamera.transform.rotation = Quaternion.LookRotation (- dire_cam);
	}

	public void EnableCameraRotate(bool _state)
	{
		can_camera_rotate = _state;
	}
}
