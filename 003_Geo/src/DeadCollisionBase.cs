/*
 * Declares a callback type that receives the EnemyController an eat collision hit.
 */
using UnityEngine;

public delegate void OnEatCollisionHit( EnemyController _enemy_controller );
