/*
 * Handles hits on the player: callbacks are registered, the unit attaches to or leaves a manager,
 * and melee and area hits arrive with a position while projectile hits arrive with a direction.
 */
using UnityEngine;

public interface IPlayerHitCollisionController : IPlayerOperationUnit
{
    void RegisterCallbackMethods();
    void AttachToManager();
    void RemoveFromManager();
    void ReceiveHitMelee(short _action_unique_id, int _enemy_full_id, int _enemy_object_id, AttackCollisionInfo _attack_info, UnityEngine.Vector3 _hit_pos);
    void ReceiveHitAOE(int _enemy_server_id, int _object_id, int _aoe_master_id, UnityEngine.Vector3 _aoe_pos);
    void ReceiveHitProjectile(short _action_unique_id, int _enemy_full_id, int _pop_id, int _bullet_id, UnityEngine.Vector3 _direction);
}
