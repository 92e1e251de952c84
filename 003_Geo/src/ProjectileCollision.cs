/*
 * Gives a projectile its hit shape and reports what it touches. SetParameter builds one or two
 * trigger colliders from the projectile master scaled by a factor, records how far the shape
 * reaches ahead of the origin, and adds a kinematic, gravity-free Rigidbody. SetTransform then
 * moves the object each step, ResetHit re-arms the colliders so already touched objects can be hit
 * again, and OnTriggerEnter hands each entering collider to the callback.
 */
using UnityEngine;
using System;


public class ProjectileCollision : MonoBehaviour
{

    /// <summary>
    /// 判定リジッドボディ。
    /// </summary>
    private Rigidbody own_rigidbody;

    /// <summary>
    /// 判定となるコライダー。
    /// </summary>
    private Collider own_collider;

    /// <summary>
    /// 判定となるコライダー(子オブジェクトに付与)。
    /// </summary>
    private Collider child_collider;

    /// <summary>
    /// 判定ヒット時に呼ばれる関数。
    /// </summary>
    private Action<Collider> hit_callback;

    /// <summary>
    /// 最初の移動処理かどうか。
    /// </summary>
    private bool is_first_move = true;



    //--------- - - - - - - - -              - - - - - - - - ---------//
    #region property



    /// <summary>
    /// どれだけ前方部分に厚みがあるか？（コライダーのある部分で、子供のコライダーは考慮外）。
    /// </summary>
    public float frontThickness { get; private set; }


    #endregion //property





    /// <summary>
    /// 弾データのマスターから当たり判定用パラメータを指定する。
    /// </summary>
    /// <param name="_master">弾マスター</param>
    /// <param name="_hit_callback">当たった際に呼ばれる関数。</param>
    /// <param name="_scale">倍率</param>
    public void SetParameter(IProjectileMaster _master, Action<Collider> _hit_callback, float _scale)
    {
        // A null master leaves the object without colliders or a callback, and SetTransform then
        // always moves the Transform.
        if (null == _master)
        {
            return;
        }

        Layer.SetToGameObject(gameObject, Layer.Type.AttackCollision);

        hit_callback = _hit_callback;
        // Cleared first so that only the shape built in this call decides whether a Rigidbody and
        // trigger flags are set up below.
        own_collider = null;
        child_collider = null;

        switch (_master.ColliderShape)
        {
            case ProjectileColliderShape.Sphere:
                {
                    SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
                    sphere.radius = _master.Width * _scale;
                    own_collider = sphere;

                    // A sphere centred on the origin reaches one radius ahead.
                    this.frontThickness = sphere.radius;
                }
                break;

            case ProjectileColliderShape.BoxZ:
                {
                    BoxCollider box = gameObject.AddComponent<BoxCollider>();
                    box.size = new Vector3(_master.Width, _master.Height, _master.Depth) * _scale;
                    // The centre at half depth puts the whole box in front of the origin. For
                    // example, Width 1, Height 1 and Depth 4 at scale 2 span z 0 to 8, so
                    // frontThickness is 8.
                    box.center = new Vector3(0.0f, 0.0f, _master.Depth * 0.5f) * _scale;
                    own_collider = box;

                    this.frontThickness = box.size.z;
                }
                break;

            case ProjectileColliderShape.Sylinder:
                {
                    CapsuleCollider capsule = gameObject.AddComponent<CapsuleCollider>();
                    float radius = _master.Width * _scale;
                    float height = _master.Height * _scale;

                    capsule.radius = radius;
                    // An upright capsule along Y whose straight part equals the scaled height. For
                    // example, Width 1 and Height 3 at scale 1 give radius 1 and height 5, centred
                    // at y 1.5 and spanning y -1 to 4.
                    capsule.height = height + radius * 2.0f;
                    capsule.center = new Vector3(0.0f, height * 0.5f, 0.0f);
                    capsule.direction = 1;

                    own_collider = capsule;

                    this.frontThickness = capsule.radius;
                }
                break;

            case ProjectileColliderShape.CapsuleZ:
                {
                    CapsuleCollider capsule = gameObject.AddComponent<CapsuleCollider>();
                    capsule.radius = _master.Width * _scale;
                    capsule.height = _master.Height * _scale;
                    // Here the height already includes the caps, and the centre at half height
                    // runs the capsule forward from the origin to z = Height × scale, which
                    // becomes its front thickness.
                    capsule.center = new Vector3(0.0f, 0.0f, _master.Height * 0.5f * _scale);
                    capsule.direction = 2;

                    own_collider = capsule;

                    this.frontThickness = capsule.height;
                }
                break;

            case ProjectileColliderShape.Box:
                {
                    BoxCollider box = gameObject.AddComponent<BoxCollider>();
                    box.size = new Vector3(_master.Width, _master.Height, _master.Depth) * _scale;
                    // A centred box, so only half its depth lies in front.
                    box.center = Vector3.zero;
                    own_collider = box;

                    this.frontThickness = box.size.z * 0.5f;
                }
                break;

            case ProjectileColliderShape.Octagram:
                {
                    {
                        BoxCollider box = gameObject.AddComponent<BoxCollider>();
                        box.size = new Vector3(_master.Width, _master.Height, _master.Depth) * _scale;
                        box.center = Vector3.zero;
                        this.own_collider = box;
                    }

                    // A second box on a child rotated 45 degrees about Y overlaps the first to
                    // form an eight-pointed footprint.
                    GameObject child = new GameObject();
                    child.transform.SetParent(this.transform);
                    child.transform.localPosition = Vector3.zero;
                    child.transform.localScale = Vector3.one;
                    child.transform.localRotation = Quaternion.Euler(0f, 45f, 0f);
                    // The child is new, so its layer is set here; it did not exist when this
                    // object's layer was set.
                    Layer.SetToGameObject(child, Layer.Type.AttackCollision);

                    BoxCollider cBox = child.AddComponent<BoxCollider>();
                    cBox.size = new Vector3(_master.Width, _master.Height, _master.Depth) * _scale;
                    cBox.center = Vector3.zero;

                    this.child_collider = cBox;

                    // Half the diagonal of the unscaled width and depth. For example, Width 3 and
                    // Depth 4 give 2.5 whatever the scale.
                    this.frontThickness = Mathf.Sqrt(_master.Width * _master.Width + _master.Depth * _master.Depth) * 0.5f;
                }
                break;

            // Unknown shapes add no collider, so no Rigidbody is set up and frontThickness keeps
            // its previous value.
            default:
                break;
        }


        // 当たり判定が存在したときの追加処理。
        if (null != own_collider)
        {
            own_rigidbody = gameObject.GetComponentWithAdd<Rigidbody>();
            // Kinematic and without gravity, so only SetTransform moves the body.
            own_rigidbody.isKinematic = true;
            own_rigidbody.useGravity = false;
            own_rigidbody.WakeUp();

            own_collider.isTrigger = true;
        }

        if (null != child_collider)
        {
            child_collider.isTrigger = true;
        }
    }


    /// <summary>
    /// 移動データをもとに、自分の座標セットをする。
    /// </summary>
    public void SetTransform(BulletMoveResult _move_data)
    {
        // The first call, and every call when no Rigidbody exists, sets the Transform directly;
        // later calls write the Rigidbody's position and rotation instead.
        if (null == own_rigidbody || is_first_move)
        {
            transform.position = _move_data.position;
            transform.rotation = _move_data.rotation;

            // 最初はリジッドボディになんもしない。
            is_first_move = false;
        }
        else
        {
            own_rigidbody.position = _move_data.position;
            own_rigidbody.rotation = _move_data.rotation;
        }
    }


    /// <summary>
    /// 当たり判定を更新して、当たり判定をリセットする。
    /// </summary>
    public void ResetHit()
    {
        // Needs both the Rigidbody and the main collider; the child collider is toggled only when
        // the Octagram shape created it.
        if (null == own_rigidbody || null == own_collider)
        {
            return;
        }

        own_collider.enabled = false;
        own_collider.enabled = true;

        if (null != child_collider)
        {
            child_collider.enabled = false;
            child_collider.enabled = true;
        }

        own_rigidbody.WakeUp();
    }


    /// <summary>
    /// 当たり判定に入った瞬間。
    /// </summary>
    private void OnTriggerEnter(Collider _collider)
    {
        // 検知時に登録されたデリゲートを呼ぶ。
        if (null != hit_callback)
        {
            hit_callback(_collider);
        }
    }



}
