using UnityEngine;

/// <summary>
/// 敵データ死亡に進む際のコールバック用デリゲート
/// </summary>
/// <param name="_dead_state">死亡メッセージ</param>
/// <param name="_ctrl">対象クラス</param>
public delegate void LocalDamageModeDeadCallback( EnemyManager.DeadState _dead_state, EnemyController _ctrl );
