using UnityEngine;

// パーティモデルをくるくると回転させるクラス
public class ModelRotationController : MonoBehaviour {

	// 1秒あたりの回転度数（内部変数）
	const float ROTATE_ONE_SEC = 120f;

	// 回転度数（内部変数）
	private float degree_y = 0f;

	// コンストラクタ
	public ModelRotationController() {}

	// オブジェクトをアクティブにした時に呼ぶ処理
	private void Awake() {
	}

	// Use this for initialization
	private void Start () {
	}

	// Update is called once per frame
	private void Update () {
		// 回転度数の更新
		degree_y -= ROTATE_ONE_SEC * Time.deltaTime;
		// Since the angle only decreases, the upper wrap is a guard; the lower wrap keeps degree_y
		// in (0, 360].
		if (degree_y >= 360 ) {
			degree_y -= 360;
		}
		if (degree_y <= 0) {
			// At 120 degrees per second, one full turn takes 3 seconds.
			degree_y += 360;
		}

		// 回転度数の反映
		transform.rotation = Quaternion.Euler(0, degree_y, 0);
	}

	// 回転の初期化
	public void Init() {
		// 回転度数の初期化
		transform.rotation = Quaternion.Euler(0, 0f, 0);
		// Resetting both the transform and the counter keeps the next Update from jumping back to
		// the old angle.
		degree_y = 0;
	}
}
