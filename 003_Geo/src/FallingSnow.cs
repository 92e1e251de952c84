/*
 * Moves one falling snowflake object. Initialize resets the drift state and hides the object.
 * Activate places it at a random point with a random scale and shows it. While active, Update
 * moves it down and sideways each frame until it is below y 10, then hides it. The position field
 * is shared, so Update continues from the spawn point Activate chose. Drift direction is redrawn
 * about once a second, and horizontal speed on a separate, randomly chosen interval.
 */
using UnityEngine;

public class FallingSnow : FallingObject {
  private const float INTERVAL_DIRECTION = 1f;
  private Vector3 position;
  private Vector3 direction;
  /// <summary>
  /// Unit vectors tilted 12, 15 and 17 degrees from straight down; x = sin is the sideways part and
  /// y = cos the falling part, e.g. PI/12 gives (0.259, 0.966).
  /// </summary>
  private Vector2[] DIRECTION = {
    new Vector2(Mathf.Sin((float)(Mathf.PI/15)), Mathf.Cos((float)(Mathf.PI/15))),
    new Vector2(Mathf.Sin((float)(Mathf.PI/12)), Mathf.Cos((float)(Mathf.PI/12))),
    new Vector2(Mathf.Sin((float)(Mathf.PI*17/180)), Mathf.Cos((float)(Mathf.PI*17/180))),
  };
  private float[] SCALE = { 0.3f, 0.32f, 0.34f };
  private float   speed_x;
  /// <summary>
  /// Scales only the horizontal drift; 1f fills two of the five slots.
  /// </summary>
  private float[] SPEED = { 1f, 1f, 0.8f, 1.3f, 1.5f };
  // Changing Direction Interval
  private float   counter_interval_direction;
  // SpeedChange Counter
  private float   counter_interval_speed;
  // SpeedChange interval
  private float   interval_speed;
  /// <summary>
  /// Seconds to keep one speed before a new speed and a new interval are both drawn.
  /// </summary>
  private float[] INTERVAL_SPEED = { 0.2f, 0.3f, 0.5f, 0.7f };

  public FallingSnow() : base() {
  }
  // 初期設定
  public override void Initialize() {
    position = new Vector3();
    //--------------------------------------------------
    // Initial direction
    //--------------------------------------------------
    direction = new Vector3(DIRECTION[0].x, DIRECTION[0].y, 0);
    //--------------------------------------------
    // Initial velocity
    //--------------------------------------------
    speed_x = SPEED[0];
    //--------------------------------------------------
    // Initialize interval tracking
    //--------------------------------------------------
    counter_interval_direction = 0f;
    counter_interval_speed  = 0f;
    //--------------------------------------------
    // Initial velocity change interval
    //--------------------------------------------
    interval_speed = INTERVAL_SPEED[0];
    //--------------------------------------------------
    // Set initial position and scale
    //-------------------------------------------------
    obj_transform.position   = position;
    obj_transform.localScale = new Vector3(1, 1, 1);
    //------------------------------
    // Hide object first
    //-----------------------------
    SetActive(false);
  }
  // activate
  public override void Activate() {
    RectTransform falling_snow_transform = falling_object.GetComponent<RectTransform>();
    //----------------------------------
    // Decide start position randomly
    //----------------------------------
    int x = CreateRandom(1920) - 480;
    int y = CreateRandom(1080) + 540;
    // A start with positive x and y under 1080 is lifted another 540, e.g. (100, 800) becomes
    // (100, 1340); a start with x of 0 or less keeps its y.
    if (0 < x && y < 1080) {
      y += 540;
    }
    position.Set( x , y , 0 );
    falling_snow_transform.position	= position;
    //--------------------------------------------------
    // Decide scale randomly
    //--------------------------------------------------
    int scale_index = CreateRandom(SCALE.Length);
    // The scale is fixed in the X and Y directions
    float scale = SCALE[scale_index];
    // X and Y share one scale; Z stays at 1.
    falling_snow_transform.localScale = new Vector3(scale, scale, 1.0f);
    //--------------------------------------------------
    // active
    //--------------------------------------------------
    SetActive(true);
  }
  // update frame
  public override void Update() {
    //--------------------------------
    // Return if not active
    //--------------------------------
    if (!GetActive()) {
      return;
    }
    //--------------------------------
    // Deactivate if the screen reaches the bottom
    //---------------------------------
    if (position.y < 10f) {
      // The check comes before the move, so a flake that drops below 10 is moved once more and
      // hidden on the next Update.
      SetActive(false);
      return ;
    }
    //----------------------------------
    // If the interval has been exceeded, we will choose a random direction again.
    //----------------------------
    counter_interval_direction += Time.deltaTime;
    // Must be strictly over 1 second; the counter is zeroed rather than reduced, so time past the
    // second is dropped.
    if (counter_interval_direction > INTERVAL_DIRECTION) {
      int index = CreateRandom(DIRECTION.GetLength(0));
      direction.Set(DIRECTION[index].x, DIRECTION[index].y, 0);
      counter_interval_direction = 0f;
    }
    //--------------------------------
    // Change speed
    //------------------------------
    counter_interval_speed += Time.deltaTime;
    if (counter_interval_speed > interval_speed) {
      int index = CreateRandom(SPEED.Length);
      speed_x = SPEED[index];
      int index_duration = CreateRandom(INTERVAL_SPEED.Length);
      interval_speed = INTERVAL_SPEED[index_duration];
      counter_interval_speed = 0f;
    }
    //--------------------------------
    // Update position
    //-----------------------
    position.x += direction.x * 2 * speed_x * Time.deltaTime * 60;
    // Vertical speed ignores speed_x, e.g. 0.966*2*60 = 116 units down per second at 15 degrees,
    // so speed changes only alter sideways drift.
    position.y -= direction.y * 2* Time.deltaTime * 60;
    obj_transform.position = position;
  }
}
