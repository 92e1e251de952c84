/*
 * Turns this GameObject into a trigger hit area and reports what touches it. EmitCollision sets
 * the attack layer, adds a kinematic Rigidbody and one collider shaped by the parameter, and
 * places the object. OnTriggerEnter then passes each entering collider to the stored callback, and
 * RefleshCollision re-arms detection so the same colliders can be reported again.
 */
using UnityEngine;



public class LocationCollision : MonoBehaviour
{
    public delegate void OnHitLocationCollision( Collider _collider , Vector3 _collision_pos );



    /// <summary>
    /// 当たり判定検出時のコールバック
    /// </summary>
    private OnHitLocationCollision		callback_hit;


    /// <summary>
    /// 自分用のコライダー
    /// </summary>
    private Collider				own_collider;

    /// <summary>
    /// 自分用のリジッドボディ
    /// </summary>
    private Rigidbody				rigid_body;



    /// <summary>
    /// 当たり判定の発生開始
    /// </summary>
    /// <param name="_hit_callback">当たったときのコールバック</param>
    /// <param name="_parameter">当たり判定のパラメータ</param>
    /// <param name="_base_pos">当たり判定の基準座標</param>
    /// <param name="_rotate">当たり判定の向き</param>
    public void	EmitCollision( OnHitLocationCollision _hit_callback , LocationCollisionParameter _parameter , Vector3 _base_pos , Quaternion _rotate )
    {
        // A null parameter leaves the object untouched, with no callback, Rigidbody or collider.
        if ( _parameter == null ) {
            return;
        }

        callback_hit	= _hit_callback;

        // レイヤー設定。
        Layer.SetToGameObject( this.gameObject, Layer.Type.AttackCollision );

        // リジッドボディ付ける。
        rigid_body = gameObject.AddComponent<Rigidbody>();
        rigid_body.isKinematic = true;

        // An unknown collider type adds no collider and leaves the transform where it was, though
        // the Rigidbody is already attached; RefleshCollision then returns early.
        switch ( _parameter.colliderType )
        {
            case LocationColliderType.Sphere:
                SphereCollider	sphere = gameObject.AddComponent<SphereCollider>();
                sphere.radius		= _parameter.Width;
                this.transform.position		= _base_pos;
                this.transform.rotation		= _rotate;
                own_collider		= sphere;
            break;

            case LocationColliderType.Line:
                BoxCollider		box = gameObject.AddComponent<BoxCollider>();
                box.size			= new Vector3( _parameter.Width , _parameter.Height , _parameter.Depth );
                // Offset by half the height and depth so the box starts at the base point and
                // extends up and forward. For example, Height 2 and Depth 10 span local y 0 to 2
                // and z 0 to 10.
                box.center			= new Vector3( 0.0f , _parameter.Height * 0.5f , _parameter.Depth * 0.5f );
                this.transform.position		= _base_pos;
                this.transform.rotation		= _rotate;
                own_collider		= box;
            break;

            case LocationColliderType.Capsule:
                CapsuleCollider		capsule;
                capsule				= gameObject.AddComponent<CapsuleCollider>();
                // Direction 2 is the Z axis. Unity's capsule height includes both end caps, so a
                // centre at Height/2 runs the capsule forward from the base point to z = Height.
                capsule.direction	= 2;
                capsule.radius		= _parameter.Width;
                capsule.height		= _parameter.Height;
                capsule.center		= new Vector3( 0.0f , 0.0f , _parameter.Height * 0.5f );
                this.transform.position		= _base_pos;
                this.transform.rotation		= _rotate;
                own_collider		= capsule;
            break;

            case LocationColliderType.Pillar:
                CapsuleCollider		capsuleP;
                capsuleP			= gameObject.AddComponent<CapsuleCollider>();
                capsuleP.direction	= 1;
                capsuleP.radius		= _parameter.Width;
                // Direction 1 is the Y axis, and the height adds both caps so the straight part
                // equals Height. For example, Width 1 and Height 4 give height 6 centred at y 2,
                // spanning y -1 to 5.
                capsuleP.height		= _parameter.Height + _parameter.Width * 2.0f;
                capsuleP.center		= new Vector3( 0.0f , _parameter.Height * 0.5f , 0.0f );
                this.transform.position		= _base_pos;
                this.transform.rotation		= _rotate;
                own_collider		= capsuleP;
            break;

        }

        if ( own_collider != null ) {
            // Marked as a trigger so overlaps raise OnTriggerEnter instead of physical collisions.
            own_collider.isTrigger = true;
        }
    }


    /// <summary>
    /// 当たり判定リフレッシュ
    /// 
    /// OnTriggerEnter は１回しか呼ばれないので
    /// 複数回アタック判定を出現させるには、
    /// コライダーを有効、無効を繰り返すのがよいとのこと。
    /// 
    /// </summary>
    public void  RefleshCollision()
    {
        if ( null == own_collider || null == rigid_body ) {
            return;
        }

        own_collider.enabled	= false;
        own_collider.enabled	= true;
        rigid_body.WakeUp();
    }


    /// <summary>
    /// 当たり判定検出時に呼ばれる関数
    /// </summary>
    /// <param name="_collider">衝突したコライダー</param>
    private void OnTriggerEnter( Collider _collider )
    {
        if ( callback_hit != null )
        {
            // Reports this object's own position, not the point of contact.
            callback_hit( _collider , transform.position );
        }
    }
}
