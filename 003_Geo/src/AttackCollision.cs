/*
 * A single attack hit volume: a trigger capsule that is attached to a bone while active and
 * reports each collider it enters. Awake builds the disabled trigger capsule and a kinematic
 * rigidbody. SetActive takes size, offset and rotation from an IAttackCollisionEmitParam and
 * parents the object to the given bone, and SetDeactive turns the capsule off again. While active,
 * OnTriggerEnter passes the touched collider, an approximate contact point and the stored
 * AttackCollisionInfo to the callback set with SetCallback. The same object can be activated again
 * with new parameters, so the owner can reuse it.
 */
using UnityEngine;

//================================================================================
//	発生するアタック判定の単体ボディ
//================================================================================
public class AttackCollision : MonoBehaviour
{
    /// <summary>
    /// The second argument is a point on the entered collider's bounds nearest to this capsule's
    /// origin.
    /// </summary>
    public delegate void OnHitAttackCollision( Collider _collider, Vector3 _neer_point, AttackCollisionInfo _attack_info );

    //================================================================================
    //	メンバ変数
    //================================================================================
    //***** コールバック *****
    private OnHitAttackCollision on_hit_callback = null;

    //***** キャッシュ *****
    private CapsuleCollider capsule_collider;

    //***** 状態 *****
    private IAttackCollisionEmitParam emit_param = null;
    /// <summary>
    /// True from a successful SetActive until SetDeactive; the owner uses it to find reusable
    /// objects.
    /// </summary>
    private bool is_active = false;


    //================================================================================
    //	メンバ公開関数
    //================================================================================
    
    /// <summary>
    /// コリジョンが発動中か
    /// </summary>
    public bool isActive { get { return this.is_active; } }
    /// <summary>
    /// コリジョンID
    /// </summary>
    public int collisionId
    {
        get
        {
            // Returns -1 until the first SetActive. After that it keeps the last collision ID even
            // after SetDeactive, because emit_param is not cleared.
            return this.emit_param == null ? -1 : this.emit_param.attackCollisionInfo.collisionId;
        }
    }

    //----------------

    // 生成時の初期化
    void Awake()
    {
        // レイヤーを設定
        Layer.SetToGameObject( this.gameObject, Layer.Type.AttackCollision );

        // コンポーネント追加
        this.capsule_collider = this.gameObject.AddComponent<CapsuleCollider>();
        this.capsule_collider.isTrigger = true;
        // Starts disabled so nothing is detected before SetActive supplies size and position.
        this.capsule_collider.enabled = false;

        // 親に自身を渡してもらうように設定
        Rigidbody _rigidbody = this.gameObject.AddComponent<Rigidbody>();
        // Unity raises trigger events only when one of the two colliders has a Rigidbody.
        // Kinematic keeps physics from moving the object, so it just follows its parent bone.
        _rigidbody.isKinematic = true;
    }

    // コールバックを設定
    public void SetCallback( AttackCollision.OnHitAttackCollision _hit_callback )
    {
        this.on_hit_callback = _hit_callback;
    }
    // 発動する
    public void SetActive( IAttackCollisionEmitParam _emit_param, Transform _target_bone )
    {
        // NULLチェック
        if ( null == this.capsule_collider )
        {
            return;
        }
        if ( null == _target_bone )
        {
            return;
        }

        // 状態を保存
        this.is_active = true;
        this.emit_param = _emit_param;

        // 半径や高さを設定してコライダーを有効
        this.capsule_collider.radius = _emit_param.radius;
        this.capsule_collider.height = _emit_param.height;
        this.transform.SetParent( _target_bone );
        // Resetting local scale leaves the capsule scaled only by the bone chain above it.
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = _emit_param.offsetPosition;
        // rotateAngle holds Euler angles in degrees, which is what Quaternion.Euler expects.
        this.transform.localRotation = Quaternion.Euler( _emit_param.rotateAngle );
        this.capsule_collider.enabled = true;
    }
    // 発動を止める
    public void SetDeactive()
    {
        // NULLチェック
        if ( null == this.capsule_collider )
        {
            return;
        }

        if ( !this.is_active )
        {
            return;
        }

        // 使用中フラグをOFFにしてコライダーを無効
        this.is_active = false;
        this.capsule_collider.enabled = false;
    }

    //----------------
    //	メンバ非公開関数
    //----------------

    // 衝突判定
    void OnTriggerEnter( Collider _collision )
    {
        // NULLチェック
        if ( null == this.on_hit_callback )
        {
            return;
        }

        // ClosestPointOnBounds uses the other collider's bounding box, so the point is
        // approximate. If this object's origin lies inside those bounds, the origin itself is
        // returned.
        Vector3 _near_point = _collision.ClosestPointOnBounds( this.transform.position );
        this.on_hit_callback( _collision, _near_point, this.emit_param.attackCollisionInfo );
    }
}

/// <summary>
/// アタックコリジョンに渡すパラメータ群
/// </summary>
public struct AttackCollisionInfo
{
    /// <summary>
    /// Calling this() first gives every auto-property its default, which a struct constructor needs
    /// before it assigns through the properties.
    /// </summary>
    public AttackCollisionInfo( int _collision_id, int _group_id, int _attack_param_id ) : this()
    {
        this.collisionId = _collision_id;
        this.groupId = _group_id;
        this.attackParamId = _attack_param_id;
    }

    /// <summary>
    /// コリジョンID
    /// </summary>
    public int collisionId { get; private set; }
    /// <summary>
    /// グループID
    /// </summary>
    public int groupId { get; private set; }
    /// <summary>
    /// ダメージP.ID
    /// </summary>
    public int attackParamId { get; private set; }
}
