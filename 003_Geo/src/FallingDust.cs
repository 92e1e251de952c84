/*
 * Runs one dust particle for the title screen. Initialize parks it hidden with the first
 * direction, speed and interval entries. Activate places it at a random point with a random scale
 * and shows it. Update then drifts it down and sideways, re-rolling its direction every second and
 * its speed, spin and next re-roll delay on a randomly chosen timer. The particle's place is kept
 * in the position field and written to the transform each frame; it is never read back from the
 * transform. When the tracked y drops below 10, the particle hides itself, and a hidden particle
 * is what the manager treats as free.
 */
using UnityEngine;


/// <summary>
/// タイトルページの粉を降らせるクラス
/// </summary>
public class FallingDust : FallingObject
{
    #region オーバーライドメソッド

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize()
    {
        // The zero position is only a parking value; Activate overwrites it before the particle is
        // shown.
        this.position = new Vector3 (0.0f, 0.0f, 0.0f);

        // Starting from the first table entry gives Update a valid vector before the first
        // direction re-roll.
        this.direction = new Vector3 (DIRECTION [0].x, DIRECTION [0].y, 0.0f);

        this.speed_x = SPEED_AND_ANGLE [0, 0];
        this.angle = SPEED_AND_ANGLE [0, 1];

        // The counters start at zero here, and Activate does not reset them, so a reused particle
        // keeps its timers from its previous fall.
        this.counter_interval_direction = 0.0f;
        this.counter_interval_speed_and_angle = 0.0f;
        this.interval_speed_and_angle = INTERVAL_SPEED_AND_ANGLE [0];

        // obj_transform is assigned in Create, so Create has to run before Initialize.
        this.obj_transform.position = position;
        this.obj_transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

        // Hidden until Activate; the manager only activates particles that are hidden.
        this.SetActive (false);
    }

    /// <summary>
    /// 発動
    /// </summary>
    public override void Activate()
    {
        RectTransform rect_transform = this.falling_object.GetComponent<RectTransform> ();

        // CreateRandom(n) returns 0..n-1, so x lands in -1920..-961 and y in 360..1439.
        int tmp_x = this.CreateRandom (960) - 1920;
        int tmp_y = this.CreateRandom (1080) + 360;
        if (tmp_x > 0 && tmp_y < 1080) {
            tmp_y += 540;
        }
        this.position.Set (tmp_x, tmp_y, 0.0f);
        rect_transform.position = this.position;

        // Chooses one of the three width/height pairs, so particles differ in shape as well as
        // size.
        int scale_index = this.CreateRandom (this.SCALE.GetLength (0));
        float scale_x = this.SCALE [scale_index].x;
        float scale_y = this.SCALE [scale_index].y;
        rect_transform.localScale = new Vector3 (scale_x, scale_y, 1.0f);
        
        this.SetActive (true);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        // Hidden particles do nothing beyond this check.
        if (this.GetActive () == false) {
            return;
        }

        // Hiding the particle once it falls past y 10 is what hands it back to the pool.
        if (this.position.y < 10.0f) {
            this.SetActive (false);
            return;
        }

        this.counter_interval_direction += Time.deltaTime;
        // The counter resets to zero instead of subtracting the overshoot, so each direction
        // period runs slightly over one second.
        if (this.counter_interval_direction > INTERVAL_DIRECTION) {
            int direction_index = this.CreateRandom (this.DIRECTION.GetLength (0));
            this.direction.Set (DIRECTION [direction_index].x, DIRECTION [direction_index].y, 0.0f);
            this.counter_interval_direction = 0.0f;
        }

        this.counter_interval_speed_and_angle += Time.deltaTime;
        // The speed/spin row and the delay before the next re-roll are drawn separately. For
        // example, row 4 gives speed 4.5 and 180 degrees per second, and the next change may come
        // after 0.2, 0.3, 0.5 or 0.7 seconds.
        if (this.counter_interval_speed_and_angle > this.interval_speed_and_angle) {
            int speed_and_angle_index_x = this.CreateRandom (this.SPEED_AND_ANGLE.GetLength (0));
            this.speed_x = SPEED_AND_ANGLE [speed_and_angle_index_x, 0];
            this.angle = SPEED_AND_ANGLE [speed_and_angle_index_x, 1];

            int speed_and_angle_index_y = this.CreateRandom (this.INTERVAL_SPEED_AND_ANGLE.Length);
            this.interval_speed_and_angle = INTERVAL_SPEED_AND_ANGLE [speed_and_angle_index_y];

            this.counter_interval_speed_and_angle = 0.0f;
        }

        // The factor deltaTime * 60 makes the step frame-rate independent, in units per 60 fps
        // frame. With the middle direction (sin ≈ 0.866, cos = 0.5) and speed 3.5, x grows by
        // about 6.06 and y drops by 1.0 per such frame. speed_x scales only the sideways motion,
        // so the fall rate depends on the direction alone.
        this.position.x += this.direction.x * 2.0f * this.speed_x * Time.deltaTime * 60.0f;
        this.position.y -= this.direction.y * 2.0f * Time.deltaTime * 60.0f;
        this.obj_transform.position = position;

        // Spins about the local z axis at angle degrees per second; the check skips only zero or
        // negative values.
        if (this.angle > 0.0f) {
            this.obj_transform.Rotate (new Vector3 (0.0f, 0.0f, 1.0f), this.angle * Time.deltaTime);
        }
    }

    #endregion


    #region プライベートメンバ変数

    /// <summary>
    /// 方向の転換間隔
    /// </summary>
    private const float INTERVAL_DIRECTION = 1.0f;

    /// <summary>
    /// 方向
    /// </summary>
    private Vector2[] DIRECTION = {
        new Vector2 (Mathf.Sin(1.012291f), Mathf.Cos(1.012291f)),
        new Vector2 (Mathf.Sin(1.047197551f), Mathf.Cos(1.047197551f)),
        new Vector2 (Mathf.Sin(1.0821041f), Mathf.Cos(1.0821041f))
    };
    /// <summary>
    /// スケール
    /// </summary>
    private Vector2[] SCALE = {
        new Vector2 (0.08f, 0.2f),
        new Vector2 (0.32f, 0.1f),
        new Vector2 (0.07f, 0.12f)
    };
    /// <summary>
    /// 速度と角度
    /// </summary>
    private float[,] SPEED_AND_ANGLE = {
        { 3.5f,  60.0f},
        { 3.5f,  90.0f},
        { 4.0f, 120.0f},
        { 4.0f, 150.0f},
        { 4.5f, 180.0f},
        { 4.5f, 210.0f},
        { 5.0f, 240.0f},
        { 5.0f, 270.0f},
        { 5.5f, 300.0f},
        { 5.5f, 330.0f}
    };
    /// <summary>
    /// 速度と角度の更新間隔
    /// </summary>
    private float[] INTERVAL_SPEED_AND_ANGLE = {
        0.2f, 0.3f, 0.5f, 0.7f
    };

    /// <summary>
    /// 位置
    /// </summary>
    private Vector3 position;
    /// <summary>
    /// 方向
    /// </summary>
    private Vector3 direction;

    /// <summary>
    /// X軸方向の速度
    /// </summary>
    private float speed_x;
    /// <summary>
    /// 表示角度
    /// </summary>
    private float angle;

    /// <summary>
    /// 方向の更新用カウンター
    /// </summary>
    private float counter_interval_direction;
    /// <summary>
    /// 速度と角度の更新用カウンター
    /// </summary>
    private float counter_interval_speed_and_angle;
    /// <summary>
    /// 次の速度と角度の更新までの時間
    /// </summary>
    private float interval_speed_and_angle;

    #endregion
}
