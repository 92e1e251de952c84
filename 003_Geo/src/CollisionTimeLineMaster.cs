/*
 * Read-only form of one exported timeline entry, built from CollisionTimeLineExportData and
 * implementing IAttackCollisionEmitParam. CollisionTimeLine uses its time, enable flag, attribute
 * and bone name to schedule it. AttackCollision.SetActive reads its offset, rotation, radius and
 * height to place the capsule on the bone.
 */
using UnityEngine;

//================================================================================
//	タイムラインデータ (外部参照用)
//================================================================================
public class CollisionTimeLineMaster : IAttackCollisionEmitParam
{
	public CollisionTimeLineMaster( CollisionTimeLineExportData _export_data )
    {
        // NULLチェック
        if ( null == _export_data )
        {
            // A null source leaves every property at its default, for example eventTime 0 and a
            // null bone name.
            return;
        }

        // キックデータを生成する

        // キックデータ
        this.eventTime = _export_data.eventTime;
        this.eventEnable = _export_data.eventEnable;
        this.eventAttribute = _export_data.eventAttribute;

        this.targetBoneName = _export_data.targetBoneName;

        // 発生座標
        this.offsetPosition = new Vector3( _export_data.offsetX, _export_data.offsetY, _export_data.offsetZ );
        // Values stay in degrees; AttackCollision converts them with Quaternion.Euler.
        this.rotateAngle = new Vector3( _export_data.rotateDegreeX, _export_data.rotateDegreeY, _export_data.rotateDegreeZ );

        // コリジョンタイプ
        this.radius = _export_data.colliderRadius;
        // Radius and height become the CapsuleCollider's size in the bone's local space.
        this.height = _export_data.colliderHeight;

        // ループ時残留
        this.isKeepAtTheLoop = _export_data.isKeepAtTheLoop;

        // 接触パラメータ
        this.attackCollisionInfo = new AttackCollisionInfo( _export_data.collisionId, _export_data.groupId, _export_data.attackParamId );
    }


    /// <summary>
    /// 判定のスポーンタイミング
    /// </summary>
    public float eventTime { get; private set; }
    /// <summary>
    /// 行動のON/OFFタイミング
    /// </summary>
    public CollisionTimelineEnable eventEnable { get; private set; }
    /// <summary>
    /// 行動の種類
    /// </summary>
    public CollisionTimelineEventAttribute eventAttribute { get; private set; }

    /// <summary>
    /// 判定生成時に、親にするボーンの名前
    /// </summary>
    public string targetBoneName { get; private set; }

    /// <summary>
    /// 生成座標のオフセット座標
    /// </summary>
    public Vector3 offsetPosition { get; private set; }
    /// <summary>
    /// 生成角度のオフセット回転
    /// </summary>
    public Vector3 rotateAngle { get; private set; }

    /// <summary>
    /// 攻撃判定コリジョンの半径
    /// </summary>
    public float radius { get; private set; }
    /// <summary>
    /// 攻撃判定コリジョンの高さ
    /// </summary>
    public float height { get; private set; }

    /// <summary>
    /// ループによるグループリセットの無視
    /// </summary>
    /// <remarks>
    /// もしヒット履歴をループで残留させたいときはtrue
    /// </remarks>
    public bool isKeepAtTheLoop { get; private set; }

    /// <summary>
    /// 接触パラメータ
    /// </summary>
    public AttackCollisionInfo attackCollisionInfo { get; private set; }
}
