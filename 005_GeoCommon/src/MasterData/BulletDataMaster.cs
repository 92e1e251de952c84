using Geo.Common.GameParameter;
using System;
using System.Xml.Serialization;

namespace Geo.Common.MasterData
{
    #region 分かりやすい型の宣言

    /// <summary>
    /// 被ダメ設定取得用
    /// </summary>
    [Flags]
    public enum BulletHitRegion : byte
    {
        /// <summary>
        /// プレイヤー
        /// </summary>
        Player = ( 1 << 0 ),
        /// <summary>
        /// エネミー
        /// </summary>
        Enemy = ( 1 << 1 ),
    }

    #endregion 分かりやすい型の宣言

    /// <summary>
    /// 弾丸マスターのインタフェース
    /// </summary>
    public interface IBulletDataMaster
    {
        /// <summary>
        /// 弾丸Id
        /// </summary>
        Int32 BulletId { get; }
        /// <summary>
        /// 弾道ID
        /// </summary>
        Int32 BallisticId { get; }
        /// <summary>
        /// 弾丸速度
        /// </summary>
        Single BulletSpeed { get; }
        /// <summary>
        /// 弾丸生存時間
        /// </summary>
        Single BulletLifeTime { get; }
        /// <summary>
        /// 判定の大きさを得ます
        /// </summary>
        Single BulletRadius { get; }
        /// <summary>
        /// 弾丸エフェクト
        /// </summary>
        String BulletEffectName { get; }
        /// <summary>
        /// 着弾エフェクト
        /// </summary>
        String HitEffectName { get; }

        /// <summary>
        /// 打撃力
        /// </summary>
        Int32 BreakPower { get; }
        /// <summary>
        /// 貫通力
        /// </summary>
        Int32 PiercePower { get; }

        /// <summary>
        /// 火属性
        /// </summary>
        Int32 FirePower { get; }
        /// <summary>
        /// 氷属性
        /// </summary>
        Int32 IcePower { get; }
        /// <summary>
        /// 雷属性
        /// </summary>
        Int32 ThunderPower { get; }
        /// <summary>
        /// 神属性
        /// </summary>
        Int32 GodPower { get; }

        /// <summary>
        /// 異常1のID
        /// </summary>
        Int32 AilmentId1 { get; }
        /// <summary>
        /// 異常1のPower
        /// </summary>
        Int32 AilmentPower1 { get; }
        /// <summary>
        /// 異常2のID
        /// </summary>
        Int32 AilmentId2 { get; }
        /// <summary>
        /// 異常2のPower
        /// </summary>
        Int32 AilmentPower2 { get; }

        /// <summary>
        /// 回復量
        /// </summary>
        Int32 RecoveryPower { get; }
        /// <summary>
        /// 使用OP
        /// </summary>
        Int32 UseOP { get; }

        /// <summary>
        /// 弾丸の貫通性
        /// </summary>
        Boolean IsPierce { get; }

        /// <summary>
        /// 対アラガミ攻撃力
        /// </summary>
        Int32 ArmsDamage { get; }

        /// <summary>
        /// リアクションＩＤ
        /// </summary>
        Int32 playerReactionId { get; }

        /// <summary>
        /// エネミー被ダメ設定取得
        /// </summary>
        IEnemyAttackParameter EnemyAttackParameter { get; }

        /// <summary>
        /// 判定箇所
        /// </summary>
        BulletHitRegion HitRegion { get; }
    }

    /// <summary>
    /// 属性状態データインターフェース
    /// </summary>
    public interface IEnemyAttackParameter : IAttributeStatusData
    {
        /// <summary>
        /// エネミーID
        /// </summary>
        Int32 EnemyId { get; }
        /// <summary>
        /// パラメーターID
        /// </summary>
        Int32 ParameterId { get; }
        /// <summary>
        /// ダメージレベル
        /// </summary>
        DamageLevel DamageLevel { get; }
        /// <summary>
        /// クリティカル率
        /// </summary>
        Int32 CriticalRate { get; }
        /// <summary>
        /// 斬属性威力
        /// </summary>
        Int32 Sunder { get; }
        /// <summary>
        /// 刺属性威力
        /// </summary>
        Int32 Pierce { get; }
        /// <summary>
        /// 打属性威力
        /// </summary>
        Int32 Crush { get; }
        /// <summary>
        /// 汚染威力
        /// </summary>
        Int32 Venom { get; }
        /// <summary>
        /// 猛毒威力
        /// </summary>
        Int32 DeadlyVenom { get; }
        /// <summary>
        /// 特異な汚染威力
        /// </summary>
        Int32 Leak { get; }
        /// <summary>
        /// 極めて致命的な汚染威力
        /// </summary>
        Int32 FatalLeak { get; }
        /// <summary>
        /// 麻痺威力
        /// </summary>
        Int32 Jamming { get; }
        /// <summary>
        /// 気絶威力
        /// </summary>
        Int32 Stun { get; }
        /// <summary>
        /// 回復
        /// </summary>
        Int32 Heal { get; }
    }
}
