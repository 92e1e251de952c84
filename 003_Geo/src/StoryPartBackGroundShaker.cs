/*
 * Moves a UI element up and down on a sine wave while shaking is enabled. StartShake sets the
 * amplitude and restarts the phase at zero. Update recomputes the vertical offset every frame.
 * StopShake halts the motion and puts the element back at the origin. Awake must run first,
 * because the other methods use the RectTransform it fetches.
 */
using UnityEngine;

public class StoryPartBackGroundShaker : MonoBehaviour {

	// --------------------------------------------------------- //
	/// 外部設定用変数
	// --------------------------------------------------------- //
	private const float NUM_SHAKE_PER_SEC = 25f;

	// --------------------------------------------------------- //
	/// データ格納用変数
	// --------------------------------------------------------- //
	private RectTransform rect_transform;

	private bool is_enable_shake;

	private float shake_length;

	private float elapsed_time_sec;

	//=========================================================
	/// <summary>
	/// 開始時
	/// </summary>
	//=========================================================
	void Awake() {
		rect_transform = gameObject.GetComponentWithAdd<RectTransform>();
	}

	//=========================================================
	/// <summary>
	/// フレーム処理 毎フレーム呼ばれます
	/// </summary>
	//=========================================================
	void Update() {
		if( is_enable_shake == false ) {
			return;
		}

		// One phase unit is one full sine cycle, and x is pinned to 0. With a length of 10 the
		// element swings between y=-10 and y=10.
		float y = Mathf.Sin( elapsed_time_sec * Mathf.PI * 2 ) * shake_length;
		rect_transform.anchoredPosition = new Vector2( 0 , y );
		// The phase grows by 25 units per second, so the element makes 25 full swings per second
		// whatever the frame rate.
		elapsed_time_sec += Time.deltaTime * NUM_SHAKE_PER_SEC;
	}

	public void StartShake( float _shake_length ) {
		is_enable_shake = true;
		shake_length = _shake_length;
		elapsed_time_sec = 0;
	}

	public void StopShake() {
		is_enable_shake = false;
		rect_transform.anchoredPosition = Vector2.zero;
	}
}
