/*
 * Places a large sphere on the HitVolume layer and notifies the local player when something enters
 * or leaves it. EmitCollision stores the two callbacks and the owning player id, then adds a
 * kinematic Rigidbody and the sphere at the given position. The trigger handlers fire the
 * callbacks only when that id matches the local player controller's id, and RefleshCollision
 * re-arms detection.
 */
using UnityEngine;



public class OrderReadyCollision : MonoBehaviour
{

    /// <summary>
    /// 直径
    /// </summary>
    private const float DIAMETER = 400.0f;


    /// <summary>
    /// 当たり判定検出時に呼ばれる関数。
    /// </summary>
    private System.Action callback_hit;
    /// <summary>
    /// 当たり判定離時に呼ばれる関数。
    /// </summary>
    private System.Action callback_exit;


    /// <summary>
    /// 自分用のコライダー
    /// </summary>
    private Collider own_collider;

    /// <summary>
    /// 自分用のリジッドボディ
    /// </summary>
    private Rigidbody rigid_body;


    /// <summary>
    /// 対象プレイヤーのＩＤ。
    /// </summary>
    private int player_id;



    /// <summary>
    /// 当たり判定の発生開始
    /// </summary>
    public void EmitCollision(Vector3 _base_pos, int _player_id ,System.Action _hit_callback, System.Action _exit_callback)
    {
        callback_hit = _hit_callback;
        callback_exit = _exit_callback;
        player_id = _player_id;

        // レイヤー設定。
        Layer.SetToGameObject(this.gameObject, Layer.Type.HitVolume);

        // リジッドボディ付ける。
        rigid_body = gameObject.AddComponent<Rigidbody>();
        rigid_body.isKinematic = true;

        SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
        // The constant is used as the radius, so the sphere is 800 units across.
        sphere.radius = DIAMETER;
        this.transform.position = _base_pos;
        this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        own_collider = sphere;
    }


    /// <summary>
    /// 当たり判定リフレッシュ
    /// 
    /// OnTriggerEnter は１回しか呼ばれないので
    /// 複数回アタック判定を出現させるには、
    /// コライダーを有効、無効を繰り返すのがよいとのこと。
    /// 
    /// </summary>
    public void RefleshCollision()
    {
        if (null == own_collider || null == rigid_body)
        {
            return;
        }

        own_collider.enabled = false;
        own_collider.enabled = true;
        rigid_body.WakeUp();
    }


    /// <summary>
    /// 当たり判定検出時に呼ばれる関数。
    /// </summary>
    private void OnTriggerEnter(Collider _collider)
    {
        // The entering collider itself is not examined; any contact fires the callback as long as
        // this object belongs to the local player.
        if (null != callback_hit && player_id == GameManager.Instance.playerController.PlayerId)
        {
            callback_hit();
        }
    }


    /// <summary>
    /// 当たり判定離脱時に呼ばれる関数。
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        // Uses the same id test as entry, so enter and exit callbacks fire for the same player.
        if (null != callback_exit && player_id == GameManager.Instance.playerController.PlayerId)
        {
            callback_exit();
        }
    }

}
