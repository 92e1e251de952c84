using UnityEngine;
using Geo.Common;
using Geo.Common.Player;

/// <summary>
/// Controls the apparent-death state, which link aid can reverse, and limits how often link aid can
/// be received.
/// </summary>
public interface IDeadStateController : IPlayerOperationUnit
{
    /// <summary>
    /// 現在のリンクエードの受付制限状態を取得する
    /// </summary>
    bool isLinkAidBlocking { get; }

    /// <summary>
    /// 瀕死と判定される下限値を取得する
    /// </summary>
    float VergeOfDeathLimit { get; }

    /// <summary>
    /// 仮死と判定される下限値を取得する
    /// </summary>
    float ApparentDeathLimit { get; }

    /// <summary>
    /// 外部から即死用の仮死状態を開始する（通常の死亡演出は再生しない）
    /// </summary>
    void Start();

    /// <summary>
    /// 仮死状態が外部から、リンクエイド可能時間を指定して開始する
    /// </summary>
    /// <param name="_remain_link_aid_sec">リンクエイドが可能な時間（秒指定）</param>
    void Start(float _remain_link_aid_sec);

    /// <summary>
    /// 蘇生リンクエイドを受けた時の処理を呼び出す
    /// </summary>
    /// <param name="_link_aid_field_object_id">蘇生を実行してくれたプレイヤーの field object id</param>
    void OnRecvLinkAid(FieldObjectId _link_aid_field_object_id);

    /// <summary>
    /// 全回復
    /// </summary>
    /// <param name="_recovery_type">Type of the _recovery_type.</param>
    void Recovery(Geo.Common.GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y);

    /// <summary>
    /// 更新
    /// </summary>
    void Update();

    /// <summary>
    /// リンクエイド受付回数の制限を満たしているかどうか
    /// </summary>
    bool CanRecvLinkAidLimit(FieldObjectId _own_object_id);

    /// <summary>
    /// プレイヤーのリンクエイド受付状態を外部からの影響で変化させる
    /// </summary>
    void SetLinkAidBlock(LinkAidBlockType _block_type);
}
