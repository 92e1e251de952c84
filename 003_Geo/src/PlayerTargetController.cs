/*
 * Keeps one target ID for players and one for enemies, plus which of the two was targeted last.
 * SetTargetObjectId updates the slot for the given type, and SetCurrentTargetType chooses which
 * slot lastTargetObjectId reports, so both calls are needed to make a new target the last one.
 */
using UnityEngine;
using Geo.Common;

public class PlayerTargetController : IPlayerOperationUnit, IPlayerTargetController
{

    /// <summary>
    /// 最後に対象にしたプレイヤーのタイプ
    /// </summary>
    private FieldObjectType last_target_type;


    public PlayerTargetController()
    {
    }




    //----------------------------------------------
    // IPlayerOperationUnit 継承
    //----------------------------------------------
    /// <summary>
    /// 操作ユニットの種類
    /// </summary>
    public OperationUnitType OperationUnitType
    {
        get { return OperationUnitType.TargetController; }
    }

    /// <summary>
    /// 外部オブジェクトへの公開の可否
    /// </summary>
    public bool IsPublic
    {
        get { return true; }
    }

    /// <summary>
    /// 操作権を獲得後、他クラスへの参照etc。初期化処理
    /// </summary>
    public void SetReferences()
    {
    }


    /// <summary>
    /// ターゲットID
    /// </summary>
    public FieldObjectId targetPlayerObjectId { get; private set; }

    /// <summary>
    /// ターゲットID(誰を狙っていようが持っておくべきなので。)
    /// </summary>
    public FieldObjectId targetEnemyObjectId { get; private set; }

    /// <summary>
    /// 最後に対象にしたオブジェクトのID
    /// </summary>
    public FieldObjectId lastTargetObjectId
    {
        get
        {
            // Any type other than PLAYER or ENEMY, including the field's initial value if it is
            // neither, yields InvalidFieldObjectId.
            switch (last_target_type)
            {
                case FieldObjectType.PLAYER:
                    return targetPlayerObjectId;
                case FieldObjectType.ENEMY:
                    return targetEnemyObjectId;
                default:
                    return FieldObjectId.InvalidFieldObjectId;
            }
        }
    }

    /// <summary>
    /// ターゲットIDをセットする
    /// </summary>
    /// <param name="_target"></param>
    public void SetTargetObjectId(FieldObjectId _target, FieldObjectType _object_type)
    {
        // Types other than PLAYER and ENEMY are ignored, and setting one slot never touches the
        // other slot or last_target_type.
        switch (_object_type)
        {
			case FieldObjectType.PLAYER:
				// IDs are compared by Value; a match leaves the stored ID in place.
				if (targetPlayerObjectId.Value == _target.Value)
				{
					break;
				}
				else
				{
					targetPlayerObjectId = _target;
				}
				break;

			case FieldObjectType.ENEMY:
				if (targetEnemyObjectId.Value == _target.Value)
				{
					break;
				}
				else
				{
					targetEnemyObjectId = _target;
				}
				break;
        }


    }

    /// <summary>
    /// 最後に対象にしたオブジェクトを記憶する
    /// </summary>
    /// <param name="_target_type"></param>
    public void SetCurrentTargetType(FieldObjectType _target_type)
    {
        last_target_type = _target_type;
    }



}
