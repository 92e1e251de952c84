/*
 * Test scene driver for an EffectManager. Start loads every EffectHandle under the Resources
 * effects folder into effect_list, records the camera's offset from target and creates four named
 * trails. Update moves target with WASD and orbits the camera around it with right-drag and the
 * scroll wheel. OnGUI draws buttons at the screen's bottom right that choose an entry in
 * effect_list through target_xft_index, spawn billboards whose IDs collect in id_list for Play and
 * Stop, and select or toggle a trail. Of the public references, only target is checked for null.
 */
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;

public class EffectTest : MonoBehaviour
{
  private const float      ROTATE_ANGLE_H    = 1.0f;
  private const float      MOVE_SPEED        = 10.0f;
  private const float      RANDOM_RANGE	    = 250.0f;
  private const string     PATH_EFFECTS      = "AssetBundleResources/Effects/";
  private const float      DEGREE_CAM_MOVE   = 0.1f;
  private const float      BUTTON_W          = 300;
  private const float      BUTTON_H          = 50.0f;
  private const float      BUTTON_OPT_W      = 100f;
  private const float      BUTTON_OPT_H      = 50f;

  public enum TRAIL_TYPE
  {
    Trail,
    SmoothTrail,
    SmokeTrail,
    SmokePlume,
  }
  
  public EffectManager     manager;
  private List<int>        id_list;
  private List<EffectHandle>   effect_list;
  private List<int>        id_list_trail;
  private int              target_xft_index;
  private int              target_trail_index;
  public Transform         target;
  public Transform         trailParent;
  public TRAIL_TYPE        trailType;
  public Camera            efCamera;
  private int              gen_cnt_index;
  /// <summary>
  /// How many effects one Generate press spawns, chosen by gen_cnt_index and cycled by the Gen
  /// Count button.
  /// </summary>
  private int[]            gen_count_list    = new int[] { 1, 5, 10, 50 };
  private bool             trail_emit;
  private bool             pos_random;
  private Vector3          prev_pos;
  private Vector3          dire_cam;
  private float            dist_cam;
  /// <summary>
  /// Multiplier on the initial camera distance, kept in 0..3 by the scroll wheel; at 0 the camera
  /// sits on the target.
  /// </summary>
  private float            dist_rate = 1.0f;

  public List<TRAIL_TYPE> te_list = new List<TRAIL_TYPE>(){
    TRAIL_TYPE.Trail,
    TRAIL_TYPE.SmoothTrail,
    TRAIL_TYPE.SmokeTrail,
    TRAIL_TYPE.SmokePlume,
  };
  
  private string filter;
  private bool   enable_filter;

  public EffectTest()
  {
    this.id_list         = new List<int>();
    this.effect_list     = new List<EffectHandle>();
    this.id_list_trail   = new List<int>();
    this.filter          = string.Empty;
  }

  void Start()
  {
    EffectHandle[] effs = Resources.LoadAll<EffectHandle>(PATH_EFFECTS);

    foreach (EffectHandle go in effs) {
      this.effect_list.Add(go);
    }

    // Without a target the component removes itself before the camera setup below reads
    // target.position; effect_list is already filled by then.
    if (this.target == null) {
      Object.Destroy(this);
      return;
    }

    // The starting camera-to-target vector fixes the orbit direction and base distance, so a
    // camera that starts 20 units away stays 20 × dist_rate away.
    var v = this.efCamera.transform.position - this.target.position;
    this.dire_cam = v.normalized;
    this.dist_cam = v.magnitude;

    // target_trail_index is still 0 here, so trailType starts as te_list[0].
    this.trailType = this.te_list[this.target_trail_index];

    this.manager.SetCamera(this.efCamera);

    // Trail IDs are added in this order, and button_select_trail cycles its index over their
    // count.
    this.GenerateTrailEffect("ef_trailsample");
    this.GenerateTrailEffect("ef_hammertrail");
    this.GenerateTrailEffect("ef_smoketrail");
    this.GenerateTrailEffect("ef_smokeplume");
  }

  void Update()
  {
    Vector3 v = Vector3.zero;

    // Each key overwrites v rather than adding to it, so with W and D both held the later D wins.
    // W and S drop the vertical part so the movement stays level.
    if (Input.GetKey(KeyCode.W)) {
      v = this.efCamera.transform.forward;
      v[1] = 0;
    }
    if (Input.GetKey(KeyCode.S)) {
      v = -this.efCamera.transform.forward;
      v[1] = 0;
    }
    if (Input.GetKey(KeyCode.D)) {
      v = this.efCamera.transform.right;
    }
    if (Input.GetKey(KeyCode.A)) {
      v = -this.efCamera.transform.right;
    }

    float zoom = Input.GetAxis("Mouse ScrollWheel");
    float deg = DEGREE_CAM_MOVE;
    // Each frame with scroll input moves dist_rate by 0.1: scrolling up brings the camera closer
    // and scrolling down moves it away.
    this.dist_rate += (zoom > 0f ? -deg: zoom < 0f ? deg: 0f);

    if (this.dist_rate < 0f) {
      this.dist_rate = 0f;
    }
    if (this.dist_rate > 3f) {
      this.dist_rate = 3f;
    }

    if (v != Vector3.zero) {
      // The target moves 10 units per frame, so its speed follows the frame rate.
      this.target.localPosition += MOVE_SPEED * v.normalized;
    }

    // カメラ視点
    bool press  = Input.GetKey(KeyCode.Mouse1);
    Vector3 pos = Input.mousePosition;

    if (press) {
      var d = (pos - this.prev_pos);

      var prev = this.dire_cam;

      // Pitch is applied first and undone if the view would come within 30 degrees of straight up
      // or straight down. Yaw around target.up is always applied.
      this.dire_cam = Quaternion.AngleAxis(d.y, - this.efCamera.transform.right) * this.dire_cam;
      var ang = Vector3.Angle(Vector3.up, this.dire_cam);
      if (ang < 30 || 150 < ang) {
        this.dire_cam = prev;
      }

      this.dire_cam = Quaternion.AngleAxis(d.x, this.target.up) * this.dire_cam;
    }

    this.efCamera.transform.position = this.target.position + this.dist_cam * this.dist_rate * this.dire_cam;
    this.efCamera.transform.rotation = Quaternion.LookRotation(-this.dire_cam);

    // prev_pos is updated every frame, pressed or not, so the first dragged frame measures only
    // that frame's mouse movement.
    this.prev_pos = pos;
  }

  public void Play()
  {
    foreach (int id in this.id_list) {
      this.manager.Play(id);
    }
  }

  public void Stop()
  {
    foreach (int id in this.id_list) {
      this.manager.Stop(id);
    }
  }

  public void Generate()
  {
    Vector3 pos = Vector3.zero;

    if (this.pos_random) {
      pos.x = Random.Range(-RANDOM_RANGE, RANDOM_RANGE);
      pos.y = 50f;
      pos.z = Random.Range(-RANDOM_RANGE, RANDOM_RANGE);
    }

    // The integer overload of Random.Range gives a whole angle from 0 to 359.
    float rot = Random.Range(0, 360);

    string name = this.effect_list[this.target_xft_index].name;
    int id = this.manager.GenerateBillBoard(name, null, pos, rot);
    this.id_list.Add(id);
  }

  /// <summary>
  /// The ContextMenu entry lets this be run from the component's menu in the inspector.
  /// </summary>
  [ContextMenu("Remove(All)")]
  public void RemoveAll()
  {
    this.manager.RemoveAll();
  }

  public void EnableTrail()
  {
    this.manager.Play(this.target_trail_index);
  }

  public void DisableTrail()
  {
    this.manager.Stop(this.target_trail_index);
  }

  public void GenerateTrailEffect(string _name)
  {
    var pos = new Vector3(0, 0, 100);
    int i = this.manager.GenerateTrail(_name, pos, trailParent);
    this.id_list_trail.Add(i);
  }

  private void OnGUI()
  {
    // Every button reads effect_list[target_xft_index], so nothing is drawn until at least one
    // effect has loaded.
    if (this.effect_list.Count == 0)
    {
      return;
    }

    this.button_generate_effect();
    this.button_play_effect();
    this.button_switch_generate_position();
    this.button_list_next();
    this.button_list_prev();
    this.button_remove_effect();
    this.button_set_generate_amount();
    this.input_field_list_filter();
    this.button_enable_filter();
    this.button_select_trail();
    this.button_switch_trail_emit();
  }

  private void button_generate_effect()
  {
    Rect rect = new Rect(Screen.width - BUTTON_W, Screen.height - BUTTON_H * 3, BUTTON_W, BUTTON_H);
    
    string text = "Generate :\n" + effect_list[this.target_xft_index].name;
    if (GUI.Button(rect, text))
    {
      // Spawns 1, 5, 10 or 50 effects, depending on gen_cnt_index.
      for (int i = 0; i < this.gen_count_list[this.gen_cnt_index]; ++i)
      {
        Generate();
      }
    }
  }

  private void button_play_effect()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W * 2, Screen.height - BUTTON_OPT_H, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = "Play";
    if (GUI.Button(rect, text))
    {
      this.Play();
    }
  }

  private void button_switch_generate_position()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W * 2, Screen.height - BUTTON_OPT_W, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = "Pos : " + (this.pos_random ? "Random" : "Fixed");
    if (GUI.Button(rect, text))
    {
      this.pos_random ^= true;
    }
  }

  private void button_list_next()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W, Screen.height - BUTTON_OPT_W, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = " > ";
    if (GUI.Button(rect, text))
    {
      // With the filter on, the search starts after the current entry and wraps, and the first
      // name containing filter wins. If no other entry matches, the loop comes back to the start
      // index and the selection stays. An empty filter matches every name. Example: 5 entries,
      // index 3, only entry 1 matching: it checks 4, then 0, then picks 1.
      if (this.enable_filter) {
        int i = this.target_xft_index;
        do {
          ++i;
          if (this.effect_list.Count <= i) {
            i = 0;
          }

          if (this.effect_list[i].name.Contains(this.filter)) {
            this.target_xft_index = i;
            break;
          }
        } while (i != this.target_xft_index);
      } else {
        ++this.target_xft_index;
        if (this.effect_list.Count <= this.target_xft_index)
        {
          this.target_xft_index = 0;
        }
      }
    }
  }

  private void button_list_prev()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W * 3, Screen.height - BUTTON_OPT_W, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = " < ";
    if (GUI.Button(rect, text))
    {
      // Same search as the forward one, but it steps down and wraps from 0 to the last entry.
      if (this.enable_filter) {
        int i = this.target_xft_index;
        do {
          --i;
          if (i < 0) {
            i = this.effect_list.Count - 1;
          }

          if (this.effect_list[i].name.Contains(this.filter)) {
            this.target_xft_index = i;
            break;
          }
        } while (i != this.target_xft_index);
      } else {
        --this.target_xft_index;
        if (this.target_xft_index < 0)
        {
          this.target_xft_index = this.effect_list.Count - 1;
        }
      }
    }

    // The Stop button is drawn here as well, below the < button.
    rect = new Rect(Screen.width - BUTTON_OPT_W * 3, Screen.height - BUTTON_OPT_H, BUTTON_OPT_W, BUTTON_OPT_H);

    text = "Stop";
    if (GUI.Button(rect, text))
    {
      this.Stop();
    }
  }

  private void button_remove_effect()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W, Screen.height - BUTTON_OPT_H, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = "Remove All";
    if (GUI.Button(rect, text))
    {
      this.RemoveAll();
    }
  }

  private void button_set_generate_amount()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W * 3, Screen.height - BUTTON_H * 4, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = "Gen Count : " + this.gen_count_list[this.gen_cnt_index];
    if (GUI.Button(rect, text))
    {
      // Cycles the index 0, 1, 2, 3 and back to 0.
      this.gen_cnt_index = (this.gen_cnt_index + 1) % this.gen_count_list.Length;
    }
  }

  private void input_field_list_filter()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W * 2, Screen.height - BUTTON_H * 4, BUTTON_OPT_W, BUTTON_OPT_H);
    this.filter = GUI.TextField(rect, this.filter);
  }

  private void button_enable_filter()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W, Screen.height - BUTTON_H * 4, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = "Filter : " + this.enable_filter.ToString();
    if (GUI.Button(rect, text))
    {
      this.enable_filter ^= true;
    }
  }

  private void button_select_trail()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W * 5, Screen.height - BUTTON_OPT_W, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = te_list[this.target_trail_index].ToString();
    if (GUI.Button(rect, text))
    {
      // The current trail is stopped and emit is cleared before the index moves, so the new
      // selection starts off. The index wraps by the trail count, so index 3 becomes 4 % 4 = 0.
      this.DisableTrail();
      this.trail_emit = false;
      this.target_trail_index = ++this.target_trail_index % this.id_list_trail.Count;
      this.trailType = te_list[this.target_trail_index];
    }
  }

  private void button_switch_trail_emit()
  {
    Rect rect = new Rect(Screen.width - BUTTON_OPT_W * 5, Screen.height - BUTTON_OPT_H, BUTTON_OPT_W, BUTTON_OPT_H);

    string text = "Trail : " + (this.trail_emit ? "ON" : "OFF");
    if (GUI.Button(rect, text))
    {
      // Toggling emit plays or stops through manager using target_trail_index.
      this.trail_emit ^= true;

      if (trail_emit)
      {
        this.EnableTrail();
      }
      else
      {
        this.DisableTrail();
      }
    }
  }
}
