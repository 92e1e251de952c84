/*
 * Measures the average frame rate over a time window. StartCheck stores the window length and
 * callback and resets the counters. Each Update while checking counts one frame and adds
 * Time.deltaTime, and once the total reaches the window it divides frames by elapsed time, calls
 * the callback once and stops. EndCheck stops the measurement without calling back.
 */
using UnityEngine;
using Geo.Common;

/** @file   FpsChecker.cs
 *  @brief  fps検査を行う
  */

/// <summary> fps検査機 </summary>
public class FpsChecker : SingletonDeletableMonoBehaviour<FpsChecker>
{
    /// <summary>
    /// A one-second window that callers can pass to StartCheck.
    /// </summary>
    public const float MeasurementTimeSecondDefault = 1.0f;

    /// 計測終了後に呼ばれるコールバック
    /// 
    /// @param float _result_frame_rate
    /// 計測したフレームレート
    public delegate void CallbackFinishFpsChecker(float _result_frame_rate);

    private float measurement_time_second;
    private bool check_flag = false;
    private bool start_flag = false;
    private int frame_count = 0;
    private float total_time = 0.0f;

    private CallbackFinishFpsChecker callback_touch_slide_bar;
    /// <summary> コンストラクタ </summary>
    private FpsChecker()
    {

    }


    // 初期化処理
    void Awake()
    {
        this.SetParent("VisibleResrictionManager");
    }

    /// 初期化時の処理
    void Start()
    {
        check_flag = false;
        start_flag = false;
        frame_count = 0;
        total_time = 0.0f;
    }

    /// 計測開始
    public void StartCheck(float _measurement_time_second, CallbackFinishFpsChecker _callback_touch_slide_bar)
    {
        // Calling this again during a measurement restarts it and replaces the callback.
        measurement_time_second = _measurement_time_second;
        callback_touch_slide_bar = _callback_touch_slide_bar;
        check_flag = true;
        start_flag = false;
        frame_count = 0;
        total_time = 0.0f;
    }

    /// 計測終了
    public void EndCheck()
    {
        check_flag = false;
    }

    /// 指定した時間が経過した状態での処理
    private void check_finish(float _result_frame_rate)
    {
        // A null callback is allowed; the measurement still ends.
        if (callback_touch_slide_bar != null)
        {
            callback_touch_slide_bar(_result_frame_rate);
        }
        check_flag = false;
    }

    /// 計算
    void Update()
    {
        if (!check_flag)
        {
            return;
        }

        if(start_flag == false)
        {
            start_flag = true;
        }

        ++frame_count;
        float dt = Time.deltaTime;
        total_time = total_time + dt;

        if (total_time >= measurement_time_second)
        {
            // The frame that crosses the window is counted, and the actual elapsed time is used:
            // 58 frames over 1.01 s gives about 57.4.
            float f_frame = (float)frame_count / total_time;
            // check_finish clears check_flag, so counting stops after this frame.
            check_finish(f_frame);
        }
    }

    /// 判定中
    public bool IsCheck()
    {
        return check_flag;
    }
};
