/*
 * Fades an emoticon object out over 0.3 seconds once asked and then destroys it. StartFadeOut only
 * sets a flag, and Update changes the alpha each frame through a CanvasGroup fetched in Awake.
 */
using UnityEngine;

public class StoryPartEmoticon : MonoBehaviour
{
    //========================================= value

    /// <summary>フェードにかける時間</summary>
    private const float fade_duration_time = 0.3f;
    /// <summary>アルファの最大値</summary>
    private const float max_alpha = 1.0f;
    /// <summary>アルファの最小値</summary>
    private const float min_alpha = 0.0f;

    /// <summary>フェードアウトを開始するか</summary>
    private bool is_start_fade_out = false;
    /// <summary>CanvasGroup</summary>
    private CanvasGroup canvas_group = null;
    /// <summary>経過時間</summary>
    private float elapsed_fade_time = 0.0f;

    //========================================= method

    /// <summary>
    /// フェードアウトを開始する
    /// </summary>
    public void StartFadeOut()
    {
        // Repeat calls do nothing, so a fade already running keeps its elapsed time.
        if ( is_start_fade_out ) { return; }

        is_start_fade_out = true;
    }

    /// <summary>
    /// 生成時に呼ばれる処理
    /// </summary>
    void Awake()
    {
        canvas_group = gameObject.GetComponentWithAdd<CanvasGroup>();
    }


    /// <summary>
    /// 最初のフレームの前に呼ばれる
    /// </summary>
    void Start()
    {
        
    }

    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    void Update()
    {
        if ( false == is_start_fade_out ) { return; }

        // Alpha is computed before the elapsed time advances, so the first fading frame still
        // shows full opacity.
        float alpha = Interpolator.Interpolation(max_alpha, min_alpha, elapsed_fade_time, fade_duration_time, InterpolationType.LINEAR);

        canvas_group.alpha = alpha;

        elapsed_fade_time += Time.deltaTime;

        // Once 0.3 seconds have passed, alpha is pinned to 0 and the whole game object is
        // destroyed, which ends these updates.
        if ( elapsed_fade_time >= fade_duration_time ) 
        {
            canvas_group.alpha = min_alpha;
            Destroy( gameObject );
        }
    }
}
