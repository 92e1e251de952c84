/*
 * Plays a sine-wave shake on a UI element. ShakeData carries the direction, amplitude, offset,
 * length, period, cycle count and starting phase. SetData loads that data into the controller, and
 * Update writes the resulting offset to the RectTransform each frame until the cycles are done,
 * then resets the offset to zero.
 */
using UnityEngine;

public class ShakeData
{
    //========================================= enum

    public enum StartSinCurve
    {
        Top     = 0,
        Center  = 1,
        Bottom  = 2,
    }

    //========================================= method

    public ShakeData(Vector2 _direction, float _sin_pow, float _sin_add ,float _length, float _time, int _num_of_round, StartSinCurve _curve_start )
    {
        shakeDirection  = _direction;
        sinPow          = _sin_pow;
        sinAdd          = _sin_add;
        shakeLength     = _length;
        roundTripTime   = _time;
        numOfRound      = _num_of_round;
        curveStart      = _curve_start;
    }


    /// <summary>揺れの方向</summary>
    public Vector2 shakeDirection { get; set; }

    /// <summary>揺れの幅</summary>
    public float sinPow { get; set; }

    /// <summary>揺れのオフセット</summary>
    public float sinAdd { get; set; }

    /// <summary>揺れの長さ</summary>
    public float shakeLength    { get; set; }

    /// <summary>往復させる時間</summary>
    public float roundTripTime  { get; set; }

    /// <summary>行わせる往復揺れの回数</summary>
    public int   numOfRound     { get; set; }

    /// <summary>揺れの開始時点が sin カーブのどこから始まるか</summary>
    public StartSinCurve curveStart { get; set; }
}

/// <summary>揺れシェイクUIに設定するコントローラー</summary>
public class StoryPartShakeController : MonoBehaviour
{
    //========================================= value
    /// <summary>円周率の2倍:360°</summary>
    private const float pi_double = 6.28318548202515625f;

    /// <summary>揺れ開始地点 : Top</summary>
    private const float start_time_top      =  0.25f;
    /// <summary>揺れ開始地点 : Center</summary>
    private const float start_time_center   =  0.0f;
    /// <summary>揺れ開始地点 : Bottom</summary>
    private const float start_time_bottom   = -0.25f;

    /// <summary>サインカーブの周期</summary>
    private const float curve_loop_time = 1.0f;


    /// <summary>揺れ用のパラメータ</summary>
    private ShakeData use_shake_data = null;
    /// <summary>経過した揺れの時間</summary>
    private float    elapsed_shake_time  = 0.0f;
    /// <summary>経過時間を進める倍率(揺れの往復時間で割った数値が入る)</summary>
    private float    elapsed_pow         = 0.0f;
    /// <summary>経過した往復数</summary>
    private int      elapsed_roud_trip_num = 0;
    /// <summary>座標をずらす対象のトランスフォーム</summary>
    private RectTransform rect_transform;
    /// <summary>揺れ時間</summary>
    private float max_shake_time = 0.0f;

    //========================================= method

    private void Awake()
    {
        // Update writes to this cached transform, so the object must have a RectTransform.
        rect_transform = this.gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 初期化関数
    /// </summary>
	void Start ()
    {
    }

    /// <summary>
    /// 更新関数
    /// </summary>
	void Update ()
    {
        if ( null == use_shake_data ) { return; }

        // The offset is direction × ((sin(2π·t) × sinPow + sinAdd) × shakeLength). With direction
        // (1, 0), sinPow 1, sinAdd 0, length 20 and a Top start, the first frame puts x at 20.
        float shake_time = Mathf.Sin(elapsed_shake_time * pi_double) * use_shake_data.sinPow + use_shake_data.sinAdd;
        
        Vector2 shake_value = use_shake_data.shakeDirection * ( shake_time * use_shake_data.shakeLength );
        
        // Time is measured in cycles: deltaTime divided by roundTripTime is added, so one full
        // sine period takes roundTripTime seconds.
        elapsed_shake_time    += Time.deltaTime * elapsed_pow;

        //==== 1往復したら揺れた回数に加算
        if ( elapsed_shake_time >= max_shake_time ) {
            elapsed_roud_trip_num ++;
            // Subtracting one cycle instead of resetting to zero keeps the leftover fraction, so
            // the phase continues smoothly.
            elapsed_shake_time --;
        }

        //==== 設定された回数を揺らしたら実行を終了する
        if ( elapsed_roud_trip_num >= use_shake_data.numOfRound ) {
            // After numOfRound cycles the data is dropped and the element returns to anchored
            // position zero, and later frames return at the top. A count of zero or less stops on
            // the first frame.
            use_shake_data = null;
            shake_value = Vector2.zero;
        }

        // The offset replaces the anchored position instead of adding to it, so the element shakes
        // around zero.
        rect_transform.anchoredPosition = shake_value;
    }


    public void SetData( ShakeData _data )
    {
        use_shake_data = _data;
        // For example, a roundTripTime of 0.5 gives a rate of 2 cycles per second, so 3 rounds
        // last about 1.5 seconds.
        elapsed_pow = 1.0f / use_shake_data.roundTripTime;

        switch ( use_shake_data.curveStart )
        {
            // The start phases are in cycles: 0.25 starts at the sine peak, 0 at the middle while
            // rising, and -0.25 at the trough.
            case ShakeData.StartSinCurve.Top:    elapsed_shake_time = start_time_top;     break;
            case ShakeData.StartSinCurve.Center: elapsed_shake_time = start_time_center;  break;
            case ShakeData.StartSinCurve.Bottom: elapsed_shake_time = start_time_bottom;  break;
        }

        // One cycle after the starting phase counts as one round trip.
        max_shake_time = elapsed_shake_time + curve_loop_time;
        // Resetting the count lets SetData restart a shake that is already in progress.
        elapsed_roud_trip_num = 0;
    }
}
