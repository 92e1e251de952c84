// プロジェクタイル表現型
public interface IProjectileMaster {

    //! プロジェクタイル ID
    int ID { get; }

    //! エフェクト名
    string EffectName { get; }

    //! オートロックオン用SE id
    int SeId { get; }

    //! 当たり判定
    ProjectileColliderShape ColliderShape { get; }

    //! 当たり判定、プロジェクタイル幅（矩形当たり判定の左右）
    float Width { get; }

    //! 当たり判定、プロジェクタイル高さ（矩形当たり判定の上下）
    float Height { get; }

    //! 当たり判定、プロジェクタイル奥行（矩形当たり判定の前後）
    float Depth { get; }

    //! プロジェクタイルライフタイム（弾ライフタイム）
    float LifeTimeSec { get; }

    //! プロジェクタイル多段ヒット防止の秒数
    float HitDurantionTime { get; }

    //! 射出タイプ
    BallisticType BallisticType { get; }

    //! プロジェクタイルの移動速度　cm / Sec
    float SpeedCmPerSec { get; }

    //! プレイヤーに当たる
    bool IsEnableHitPlayer { get; }

    //! 敵に当たる
    bool IsEnableHitEnemy { get; }

    //! プレイヤーに当たると消滅
    bool IsDissapearHitPlayer { get; }

    //! 敵に当たると消滅
    bool IsDissapearHitEnemy { get; }

    //! フィールドオブジェクトに当たると消滅
    bool IsDissapearHitField { get; }
}
