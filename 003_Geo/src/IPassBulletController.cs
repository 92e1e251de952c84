using UnityEngine;
using Geo.Common;

/// <summary>
/// Reserves a pass bullet aimed at a target.
/// </summary>
public interface IPassBulletController : IPlayerOperationUnit
{
    /// <summary>
    /// パス弾が予約されているかどうかを取得
    /// </summary>
    /// <returns>予約中かどうか</returns>
    bool isReserved { get; }

    /// <summary>
    /// 予約されているパス弾の ID を取得（マスターデータの Aragami ID が返る）
    /// </summary>
    /// <returns>マスターデータの Enemy_ID2 の値</returns>
    int reserveAragamiBulletId { get; }

    /// <summary>
    /// ターゲットの object id
    /// </summary>
    FieldObjectId targetObjectId { get; }

    /// <summary>
    /// パス弾を予約する
    /// </summary>
    /// <param name="_reserve_aragami_bullet_id">Reserve aragami bullet identifier.</param>
    /// <param name="_target_object_id">Target object identifier.</param>
    void Reserve(int _reserve_aragami_bullet_id, FieldObjectId _target_object_id);

    /// <summary>
    /// 弾の予約を解除する
    /// </summary>
    void InitializeReserve();

    /// <summary>
    /// 弾発射エフェクト
    /// </summary>
    void PlayShotEffect();

}
