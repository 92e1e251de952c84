/*
 * Shows the average frame rate, refreshed about once a second, in an assigned UI Text; without a
 * Text the component removes itself.
 */
using UnityEngine;

public class DisplayFPS : MonoBehaviour {
	[SerializeField]
	private UnityEngine.UI.Text text_disp_fps;
	private float frame_rate;
	private float frame_rate_time;
	private int frame_rate_count;

	private void Awake() {
		if (text_disp_fps == null) {
			Object.Destroy(this);
			return;
		}
	}

	private void Update() {
		float delta_time = Time.deltaTime;
		frame_rate_time += delta_time;
		frame_rate_count++;
		// e.g. 58 frames over 1.01 s gives 57.43, shown with two decimals, and both counters
		// restart.
		if (1f <= frame_rate_time) {
			frame_rate = frame_rate_count / frame_rate_time;
			frame_rate_time = 0f;
			frame_rate_count = 0;
			text_disp_fps.text = frame_rate.ToString("F2");
		}
	}
}
