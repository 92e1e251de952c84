/*
 * Blends the shadow color of every Renderer under this object toward the color of the area below
 * it. Update counts down a timer, and once per interval (1 s by default) casts a ray down from 100
 * units above the object against the Ground_Shadow layer. A change of hit collider starts a new
 * blend target, which is white when nothing is hit or the hit has no AreaShadowCollision. Each
 * frame of an unfinished blend writes now_color into every renderer's property block and forwards
 * it to the attached IAreaShadowUser.
 */
using UnityEngine;

/// <summary>
/// [配置物制作者向け情報]
/// このスクリプトは他の（影を変える効果を持つ）配置物に配置しないで下さい
/// この仕組みのスクリプトは他にもあり、誤って配置すると
/// プレイヤーの影は動き続けてしまいます。
/// </summary>
public class AreaShadowReceiver : UnityEngine.MonoBehaviour
{
  public static AreaShadowReceiver SetupAreaShadowSettings( UnityEngine.GameObject _gameObject )
  {
    var result = _gameObject.GetComponentWithAdd<AreaShadowReceiver>();

    result.RenderInit();

    return result;
  }

  private static readonly int SHADER_PROPERTY_ID = Shader.PropertyToID( "_ShadowColor" );
  private const float BLEND_TIME_SECOND = 1.0f;

  private const Layer.Type LAYER_TYPE = Layer.Type.Ground_Shadow;
  private const float SHADOW_RECEIVE_LENGTH = 5000.0f;
  private const float SHADOW_ORIGIN_ADD_HIGHT = 100.0f;

  private const float DEFAULT_FREQUECNY_RAYCAST_TIME = 1.0f;

  private float update_raycast_time;

  private Color now_color;
  private Color target_color;
  private float par;

  private Collider currnt_area_shadow_collider;
  private Renderer[] all_renderer;
  private Ray ray = new Ray();

  private MaterialPropertyBlock property_block = new MaterialPropertyBlock();

  private IAreaShadowUser user;

  private float frequency_raycast_time = DEFAULT_FREQUECNY_RAYCAST_TIME;


  /// <summary>
  /// The current color is pushed at once, so the user matches the renderers without waiting for the
  /// next blend.
  /// </summary>
  public void AttachUser( IAreaShadowUser _user )
  {
    this.user = _user;
    if ( this.user != null ) { this.user.OnChangeShadowColor( SHADER_PROPERTY_ID, this.now_color ); }
  }

  /// <summary>
  /// The new interval takes effect only when the running countdown next reaches zero; a value of
  /// zero or less makes it raycast every frame.
  /// </summary>
  public void OverrideUpdateFrequency( float _time_sec )
  {
    this.frequency_raycast_time = _time_sec;
  }

  public void RenderInit()
  {
    all_renderer = this.gameObject.GetComponentsInChildren<UnityEngine.Renderer>();
    // With no renderers the method returns before resetting the colors and blend state, and Update
    // then does nothing.
    if ( all_renderer == null || all_renderer.Length == 0 )
    {
      return;
    }

    this.currnt_area_shadow_collider = null;
    this.now_color = Color.white;
    this.target_color = Color.white;

    // par at 1 marks the blend as finished, so nothing is written until a hit change sets it back
    // to 0.
    par = 1;
  }

  private void Update()
  {
    if ( all_renderer == null || all_renderer.Length == 0 )
    {
      return;
    }

    this.update_raycast_time -= Time.deltaTime;

    // update_raycast_time starts at 0, so the first Update raycasts at once.
    if ( this.update_raycast_time <= 0 )
    {
      this.update_raycast_time = this.frequency_raycast_time;

      var target_collider = this._find_current_shadow_area_collider();

      if ( this.currnt_area_shadow_collider != target_collider )
      {
        this.currnt_area_shadow_collider = target_collider;

        this._hit_changed( this.currnt_area_shadow_collider );
      }
    }

    _update_shadow_color_animation();
  }

  /// <summary>
  /// 現在対象としている影を変える区域を取得する。
  /// </summary>
  private Collider _find_current_shadow_area_collider()
  {
    var pos = this.transform.position;
    pos.y += SHADOW_ORIGIN_ADD_HIGHT;

    ray.origin = pos;
    ray.direction = Vector3.down;
    var target_layer_msk = Layer.MaskFromType( LAYER_TYPE );
    RaycastHit hit;
    if ( !Physics.Raycast( this.ray, out hit, SHADOW_RECEIVE_LENGTH, target_layer_msk ) )
    {
      return null;
    }

    return hit.collider;
  }

  /// <summary>
  /// 対象の変わったUnity標準のColliderを対象に色を変える
  /// </summary>
  private void _hit_changed( Collider _collider )
  {
    if ( null == _collider )
    {
      this._begin_shadow_color_animation( Color.white );
      return;
    }

    var component = _collider.gameObject.GetComponent<AreaShadowCollision>();
    if ( null == component )
    {
      this._begin_shadow_color_animation( Color.white );
      return;
    }
    else
    {
      var color = component.ShadowColor;
      // Forcing alpha to 1 keeps the area's color opaque whatever alpha the AreaShadowCollision
      // holds.
      color.a = 1.0f;
      this._begin_shadow_color_animation( color );
    }
  }

  private void _begin_shadow_color_animation( Color _color )
  {
    par = 0;
    target_color = _color;
  }
  private void _update_shadow_color_animation()
  {
    // Each frame par grows by the frame time and now_color moves that fraction of the remaining
    // gap, so the blend eases in and lands exactly on target_color when par reaches 1, about one
    // second after it began. At 60 fps the first step covers roughly 1.7% of the gap.
    if ( par >= 1.0f ) { return; }

    par += Time.deltaTime;

    par = Mathf.Clamp( par, 0, 1.0f );
    this.now_color = Color.Lerp( this.now_color, this.target_color, par );

    for ( int i = 0, max = all_renderer.Length; i < max; ++i )
    {
      Renderer render = all_renderer[ i ];
      if ( null == render ) { continue; }
      property_block.Clear();
      render.GetPropertyBlock( property_block );
      property_block.SetColor( SHADER_PROPERTY_ID, now_color );
      render.SetPropertyBlock( property_block );
    }

    if ( user != null )
    {
      user.OnChangeShadowColor( SHADER_PROPERTY_ID, now_color );
    }
  }
}
