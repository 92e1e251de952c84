/// <summary>
/// ジャミングのラベルのアニメーション
/// </summary>

using UnityEngine;

/// <summary>
/// Makes the jamming label blink by fading alpha linearly between 1 and 0.
/// </summary>
public class JammingLabelAnimation : MonoBehaviour {

    // アニメーションの時間
    private const float fade_speed = 0.6f;

    // キャンバスグループ
    [SerializeField]
    private CanvasGroup canvas_group;

    // 暗くするか
    private bool to_dark = true;

    // 有効にした時
    private void OnEnable() {

        // With no CanvasGroup assigned, the label does not animate.
        if( null == canvas_group ) {
            return;
        }

        // 透明度を初期化
        canvas_group.alpha = 1.0f;

        // 暗くするように設定
        to_dark = true;
    }
	
    // 更新
	private void Update () {

        if( null == canvas_group ) {
            return;
        }

        float cur = canvas_group.alpha;

        // 消していく処理
        if( to_dark ) {
            cur -= fade_speed * Time.deltaTime;

            // Clamping at each end turns the direction around, so the alpha never leaves the 0 to
            // 1 range.
            if( cur <= 0.0f ) {
                cur = 0.0f;
                to_dark = false;
            }
        }

        // 追加していく処理
        else {
            cur += fade_speed * Time.deltaTime;

            if( cur >= 1.0f ) {
                cur = 1.0f;
                to_dark = true;
            }
        }

        canvas_group.alpha = cur;
	}
}
