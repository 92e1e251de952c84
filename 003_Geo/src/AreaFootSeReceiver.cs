/*
 * Picks footstep sound IDs from the ground under the object. Each Update casts a ray straight down
 * from the object's position against the Ground_FootSe layer. Only when the hit collider changes
 * does _hit_changed rewrite the two entries in dict_replace_se_list, taking the IDs from a
 * GroundEffectCollision on that collider. Callers pass a default left or right ID to
 * GetReplacedSeId and get back the current replacement. SetupAreaFootSeSettings reuses or adds the
 * component, seeds both entries and clears the remembered collider.
 */
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [配置物制作者向け情報]
/// このスクリプトは他の（足跡効果を持つ）配置物に配置しないで下さい
/// この仕組みのスクリプトは他にもあり、誤って配置すると
/// プレイヤーの足跡が2回転送されてしまうバグが発生してしまいます。
/// </summary>
internal class AreaFootSeReceiver : UnityEngine.MonoBehaviour
{
  public const int DEFAULT_LEFT_FOOT_SE_ID = 10001;
  public const int DEFAULT_RIGHT_FOOT_SE_ID = 10002;

  public static void SetupAreaFootSeSettings( UnityEngine.GameObject _gameObject, int _default_left_foot_se_id, int _default_right_foot_se_id )
  {
    AreaFootSeReceiver result = _gameObject.GetComponent<AreaFootSeReceiver>();
    if ( result == null )
    {
      result = _gameObject.AddComponent<AreaFootSeReceiver>();
    }

    result.set_replaced_se_id( DEFAULT_LEFT_FOOT_SE_ID , _default_left_foot_se_id );
    result.set_replaced_se_id( DEFAULT_RIGHT_FOOT_SE_ID, _default_right_foot_se_id );

    // Clearing the remembered collider makes the next Update treat any ground hit as a change,
    // which overwrites the seeded IDs. If the ray hits nothing, null equals null and the seeded
    // IDs stay.
    result.current_area_foot_se_collider = null;
  }

  [UnityEngine.SerializeField]
  private UnityEngine.Collider current_area_foot_se_collider;

  private Dictionary<int, int> dict_replace_se_list = new Dictionary<int, int>();

  private const Layer.Type layer_type = Layer.Type.Ground_FootSe;

  /// <summary>
  /// IDs with no entry pass through unchanged. After setup with 20001 and 20002 and before any hit
  /// change, 10001 returns 20001 and 5 returns 5.
  /// </summary>
  public int GetReplacedSeId( int _se_id )
  {
    if ( this.dict_replace_se_list.ContainsKey( _se_id ) )
    {
      _se_id = this.dict_replace_se_list[ _se_id ];
    }

    return _se_id;
  }

  private void set_replaced_se_id( int _se_id, int _replaced_se_id )
  {
    this.dict_replace_se_list[ _se_id ] = _replaced_se_id;
  }

  private void Update()
  {
    var area_collider = this._find_current_area_foot_se_collider();
    if ( this.current_area_foot_se_collider != area_collider )
    {
      this.current_area_foot_se_collider = area_collider;
      this._hit_changed( this.current_area_foot_se_collider );
    }
  }

  private Collider _find_current_area_foot_se_collider()
  {
    var msk = Layer.MaskFromType( layer_type );
    var ray = new Ray( transform.position, UnityEngine.Vector3.down );

    RaycastHit hit;
    if ( !UnityEngine.Physics.Raycast( ray, out hit, 1000, msk ) )
    {
      return null;
    }

    return hit.collider;
  }

  private void _hit_changed( UnityEngine.Collider _collider )
  {
    int left_se_id  = AreaFootSeReceiver.DEFAULT_LEFT_FOOT_SE_ID;
    int right_se_id = AreaFootSeReceiver.DEFAULT_RIGHT_FOOT_SE_ID;

    // With no hit, or with a collider that has no GroundEffectCollision, both keys map back to
    // themselves, so GetReplacedSeId returns the default IDs as given.
    if ( null == _collider )
    {
      // Nop :: 何もヒットしていない時はデフォルトのSE
    }
    else
    {
      var area = _collider.gameObject.GetComponent<GroundEffectCollision>();
      if ( null != area )
      {
        left_se_id  = area.LeftFootSe;
        right_se_id = area.RightFootSe;
      }
    }

    this.set_replaced_se_id( AreaFootSeReceiver.DEFAULT_LEFT_FOOT_SE_ID, left_se_id );
    this.set_replaced_se_id( AreaFootSeReceiver.DEFAULT_RIGHT_FOOT_SE_ID, right_se_id );
  }
}
