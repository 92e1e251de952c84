using Geo.Common;

/// <summary>
/// Lock-on targets, kept separately for players and enemies.
/// </summary>
internal interface IPlayerTargetController : IPlayerOperationUnit {
    /// <summary>
    /// Target player.
    /// </summary>
    FieldObjectId targetPlayerObjectId { get; }
    /// <summary>
    /// Target enemy.
    /// </summary>
    FieldObjectId targetEnemyObjectId { get; }
    /// <summary>
    /// The last target that was locked on.
    /// </summary>
    FieldObjectId lastTargetObjectId { get; }

    /// <summary>
    /// ロックオンしているターゲットを変更する
    /// </summary>
    /// <param name="_target">objectId ターゲット</param>
    /// <param name="_object_type">種別</param>
    void SetTargetObjectId(FieldObjectId _target, FieldObjectType _object_type);

    /// <summary>
    /// 現在のターゲットを変更する
    /// </summary>
    void SetCurrentTargetType(FieldObjectType _target_type);
}
