/*
 * Fades a CanvasGroup's alpha from transparent to opaque, or the reverse, over one of a few preset
 * durations. RunFade sets the start and goal alpha, picks the duration, resets the clock and
 * clears the done flag. Each Update then adds the frame time, writes the interpolated alpha, and
 * snaps to the goal once the duration is reached. Callers can poll isEndFade to learn when the
 * fade has finished.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasFadeController : MonoBehaviour
{
    //!< フェードさせる時間クラス
    public enum FadeTime
    {
        Slow,       //!< 遅さ
        Normal,     //!< 通常
        Fast,       //!< 速さ
        Moment,     //!< 即座に
        Invalid,    //!< 無効値
    }


    //!< フェードのタイプ
    public enum FadeType
    {
        Show,       //!< 表示
        Hide,       //!< 非表示
    }


    const float alpha_min = 0.0f;
    const float alpha_max = 1.0f;

    /// <summary>
    /// 時間群
    /// </summary>
    float[] a_time = new float[]
    {
       1.2f,       //!< 遅さ
       0.8f,     //!< 通常
       0.4f,     //!< 速さ
       0.0f,     //!< 即座に
    };


    //!< フェードし終わったらtrueになる
    bool is_end_fade = true;


    public bool isEndFade{ get { return is_end_fade; } }


    /// <summary>
    /// フェードする時間
    /// </summary>
    float fade_time_max;


    /// <summary>
    /// 現在のフェードしてる時間
    /// </summary>
    float fade_time_current;


    float use_alpha_start;  //!< フェード開始時のα値


    float use_alpha_goal;  //!< フェードし終わった時のα値


    CanvasGroup canvas_group;


	void Awake () 
    {
        canvas_group = gameObject.GetComponent<CanvasGroup>();
	}
	

	void Start () 
    {
	
	}


    void Update () 
    {
        if( is_end_fade )
            return;
       
        if (null == canvas_group)
            return;


        fade_time_current += Time.deltaTime;

        float alpha = Interpolator.Interpolation( use_alpha_start, use_alpha_goal, fade_time_current, fade_time_max, InterpolationType.Boost );
        
        canvas_group.alpha = alpha;

        // A Moment fade has a duration of 0, so the first Update after RunFade finishes it.
        // Setting the goal here leaves no interpolation remainder in the final alpha.
        if( fade_time_current >= fade_time_max )
        {
            is_end_fade = true;
            canvas_group.alpha = use_alpha_goal;
        }
	}


    /// <summary>
    /// フェードさせる
    /// </summary>
    /// <param name="_time">フェードさせる時間</param>
    /// <param name="_type">フェードの種類</param>
    public void RunFade( FadeTime _time, FadeType _type )
    {
        if( null == canvas_group )
            return;

        // use_time indexes a_time, whose entries follow the enum order: Slow 1.2 s, Normal 0.8 s,
        // Fast 0.4 s, Moment 0. Invalid has no entry, so the check below rejects it along with any
        // out-of-range cast value.
        int use_time = (int)_time;
        if( use_time < 0 || use_time >= (int)FadeTime.Invalid )
            return;


        switch( _type )
        {
            case FadeType.Show:	//表示状態に切り替える
                use_alpha_start = alpha_min;
                use_alpha_goal = alpha_max;
                break;

            case FadeType.Hide:	//非表示状態に切り替える
                use_alpha_start = alpha_max;
                use_alpha_goal = alpha_min;
                break;

            default:
                return;
        }


        // Nothing blocks a call during a running fade, so a new call restarts from the new start
        // alpha.
        is_end_fade = false;

        fade_time_max = a_time[ use_time ];
        fade_time_current = 0.0f;

        // For Moment the goal is shown at once, so no frame shows the start alpha.
        canvas_group.alpha = ( ( _time != FadeTime.Moment ) ? use_alpha_start : use_alpha_goal );
    }
}
