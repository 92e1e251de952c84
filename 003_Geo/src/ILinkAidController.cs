using UnityEngine;
using Geo.Common;

/// <summary>
/// Link aid, which is how one player revives a downed ally.
/// </summary>
public interface ILinkAidController : IPlayerOperationUnit
{
    /// <summary>
    /// リンクエイドによるプレイヤーの回復率
    /// </summary>
    float RecoveryHpPar { get; }

    /// <summary>
    /// ボタンの入力を受け付け可能な状態かどうか
    /// </summary>
    bool isLinkAidButtonEnable { get; }

    /// <summary>
    /// リンクエイド行動を実行中かどうか
    /// </summary>
    bool isStartLinkAid { get; }

    /// <summary>
    /// リンクエイドの対象になっている介抱対象者の id
    /// </summary>
    FieldObjectId targetObjectId { get; }

    /// <summary>
    /// メモリーを解放する
    /// </summary>
    void Release();

    /// <summary>
    /// 更新
    /// </summary>
    void Update();

    /// <summary>
    /// ボタンが押されたら介抱の試行を実行する
    /// </summary>
    bool LinkAidInvoke();

    /// <summary>
    /// リンクエイド開始
    /// </summary>
    /// <param name="_target_object_id">Target object identifier.</param>
    /// <param name="_max_link_aid_sec">Max link aid sec.</param>
    /// <returns><c>true</c> if this instance is link aid start; otherwise, <c>false</c>.</returns>
    bool LinkAidStart(FieldObjectId _target_object_id, Vector3 _target_pos, float _max_link_aid_sec);

    /// <summary>
    /// リンクエイド終了
    /// </summary>
    bool LinkAidEnd();

    /// <summary>
    /// 被ダメージによって終了させる
    /// </summary>
    bool LinkAidEndForDamage();

    /// <summary>
    /// リンクエイドをキャンセル
    /// </summary>
    /// <param name="_target_object_id">Target object identifier.</param>
    bool LinkAidCancel(FieldObjectId _target_object_id);
}
