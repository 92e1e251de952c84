/*
 * Wraps an EnemyController and exposes the values used for sling collision checks as read-only
 * properties. Each getter reads the controller again on every access, so the values stay current
 * as the enemy moves or takes damage.
 */
using UnityEngine;

// Sling時の当たり判定のための情報
// ちょっとコリジョン管理が煩雑なので、Enemyのあたり判定パラメータを渡せるクラスを追加しました
// 以前から使ってあったメソッドを置き換えるわけじゃないです
public class EnemyCollisionParameter {
    public int popId
    {
        get { return enemy_controller.popId; }
    }
    public Vector3 Position
    {
        get { return enemy_controller.transform.position; }
    }
    public Vector3 dirForward
    {
        get { return enemy_controller.transform.forward; }
    }
    public Vector3 lockonPosition
    {
        get { return enemy_controller.lockonPosition; }
    }
    public float hpRate
    {
        get { return enemy_controller.hpRate; }
    }
    public bool isDead
    {
        // The enemy counts as dead once hpRate is 0 or below.
        get { return (0 >= hpRate) ? true : false; }
    }

    EnemyController enemy_controller;

    public EnemyCollisionParameter(EnemyController _enemy_controller)
    {
        enemy_controller = _enemy_controller;
    }
}
